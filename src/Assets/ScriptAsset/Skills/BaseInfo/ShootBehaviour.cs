/*
 * Runs one combat character's shooting cycle in a Unity scene. Init wires it to its parent's
 * MoveBehaviour and Operation, loads properties from the JSON HeroInfo table, builds hero, skin,
 * skill, bullet and talents, fills ammo and picks the side's HP bar. OnStart must come after Init,
 * because it reads hero, playerProperty, aimAction and haemalStrand to find child transforms, the
 * aim line and the UI display. Aiming maps an aim value centered on 50 to a z rotation. Fire
 * snapshots angle and position, ShootBullet and CreateBullet spend ammo and spawn pooled objects,
 * and FireEnd goes to idle or reload. Two counters stack the hero-change lock and silence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Subclasses supply the slider handlers and OnTakeDamage. The public TakeDamage overload with
/// flags hands the hit to the hero object, while the single-argument overload subtracts HP
/// directly.
/// </summary>
public abstract class ShootBehaviour : MonoBehaviour, Health
{

    protected AimType aimType = AimType.Manual;

    /// <summary>
    /// 记录角色此时状态
    /// </summary>
    protected PlayerState currentPlayerState;

    /// <summary>
    /// 角色是否被震慑
    /// </summary>
    private bool isDaze;

    /// <summary>
    /// 角色动画组件
    /// </summary>
    [HideInInspector]
    public Animator animator;

    #region 角色基本攻击数据
    /// <summary>
    /// 角色每次发射的子弹数
    /// </summary>
    public int batter;

    /// <summary>
    /// 开火位置（子弹的方向跟这个位置有关）
    /// </summary>
    public Transform firePoint;
    /// <summary>
    /// World position of firePoint, captured in Fire. CreateBullet moves it vertically by however
    /// far the character has moved since then.
    /// </summary>
    [HideInInspector]
    public Vector3 FirePoint;
    /// <summary>
    /// Z-rotation from GetFireAngle, captured in Fire and turned into bullet and effect rotations
    /// by operation in CreateBullet.
    /// </summary>
    [HideInInspector]
    public Vector3 FireAngle;

    /// <summary>
    /// 角色瞄准速度
    /// </summary>
    public float aimSpeed;

    /// <summary>
    /// 瞄准指示线
    /// </summary>
    public GameObject aimLine;

    /// <summary>
    /// 自动上下瞄准指示线的父对象
    /// </summary>
    public Transform aimParent;

    /// <summary>
    /// 开火的向量值（像firePoint.up）
    /// </summary>
    [HideInInspector]
    public float? fireAngle;

    /// <summary>
    /// 瞄准的值
    /// </summary>
    public float aimValue;

    /// <summary>
    /// 上滑的最后时间点
    /// </summary>
    public DateTime LastSlidePost;

    /// <summary>
    /// 是否开火
    /// </summary>
    public bool isFire;

    /// <summary>
    /// 自瞄滚动条
    /// </summary>
    public Slider aimSlider;
    /// <summary>
    /// Image on the slider handle, fetched in SetAimSlider. It stays null when there is no slider.
    /// </summary>
    protected Image handleRectImage;

    /// <summary>
    /// 记录滚动条的位置
    /// </summary>
    public float sliderDownValue = -1f;

    /// <summary>
    /// 滚动条当前值
    /// </summary>
    public float currentSliderValue;

    /// <summary>
    /// 自瞄系数
    /// </summary>
    public float currentNormal;

    /// <summary>
    /// 开火基础伤害
    /// </summary>
    [HideInInspector]
    public float damage;

    /// <summary>
    /// 子弹总数
    /// </summary>
    [HideInInspector]
    public int bulletCapacity;

    /// <summary>
    /// 当前子弹数
    /// </summary>
    public int currentBulletNum_;

    /// <summary>
    /// 上下瞄瞄准角度
    /// </summary>
    protected float fireUpAngleOffect;
    /// <summary>
    /// Degrees per aim unit below the center value 50. OnStart sets it to DownAngle / 50, so an aim
    /// value of 100 reaches the full DownAngle. A DownAngle of 30 gives 0.6 degrees per unit.
    /// </summary>
    protected float fireDownAngleOffect;

    /// <summary>
    /// 是否可以攻击
    /// </summary>
    public bool isFireEnd = true;

    /// <summary>
    /// 是否可以瞄准
    /// </summary>
    public bool isAim = true;

    /// <summary>
    /// 是否可以操作
    /// </summary>
    public bool isEnable;

    /// <summary>
    /// 是否可以上下移动
    /// </summary>
    [NonSerialized, HideInInspector]
    public bool canNotAim = true;

    /// <summary>
    /// 是否可以被攻击
    /// </summary>
    [HideInInspector]
    public bool canNotTakeDamage = true;

    /// <summary>
    /// 是否可以被攻击
    /// </summary>
    [HideInInspector]
    public bool canNotHit = true;

    /// <summary>
    /// 是否攻击了
    /// </summary>
    [HideInInspector]
    public bool isShoot;

    /// <summary>
    /// 是否死亡
    /// </summary>
    [HideInInspector]
    public bool isDie;

    /// <summary>
    /// 是否被击中
    /// </summary>
    [HideInInspector]
    public bool isHit;

    /// <summary>
    /// 是否爆头了
    /// </summary>
    [HideInInspector]
    public bool isHead;

    /// <summary>
    /// 记录禁止更换英雄的数量
    /// </summary>
    [HideInInspector]
    private int exChangeEnable;

    /// <summary>
    /// 记录沉默的数量
    /// </summary>
    [HideInInspector]
    public int silentList;

    /// <summary>
    /// Set by PrepareReload and cleared by ReloadFinish, Close, ReStart and Resurgence. While it is
    /// true, InIdle leaves isFireEnd false, so the character cannot fire in the middle of a reload.
    /// </summary>
    [HideInInspector]
    public bool isReload;
    #endregion

    #region 表现数据
    /// <summary>
    /// 显示板
    /// </summary>
    public UiDisplay uiDisplay;

    /// <summary>
    /// The left or right HP bar from UiController, chosen by operation.isLeft in Init.
    /// </summary>
    protected HaemalStrand haemalStrand;

    /// <summary>
    /// 换人时间
    /// </summary>
    public float changeHeroTime;

    /// <summary>
    /// 血量
    /// </summary>
    public float hp { get; set; }

    /// <summary>
    /// 血量当前值
    /// </summary>
    public float currnetHp { get; set; }

    /// <summary>
    /// 滚动条数值
    /// </summary>
    public int slider { get; protected set; }

    /// <summary>
    /// 当前子弹数
    /// </summary>
    public int currentBulletNum
    {
        // While connected, the count comes from the server battle info and the local field is
        // ignored. A nonzero server count also removes any reload effect still showing.
        get
        {
            if (GameController.connected)
            {
                if (operation.battleInfo.Current.Bullet != 0)
                {
                    RemoveReloadEffect();
                }
                return operation.battleInfo.Current.Bullet;
            }
            return currentBulletNum_;
        }
        set
        {
            // Only the local field is written. While connected the getter does not read it, so
            // assigning here does not change what the getter returns.
            currentBulletNum_ = value;
        }
    }

    /// <summary>
    /// 存储换弹时效果
    /// </summary>
    protected Effect reloadEffect;
    #endregion

    /// <summary>
    /// 对方move对象
    /// </summary>
    public MoveBehaviour Eps;

    /// <summary>
    /// Added in OnStart. Die uses the opponent's instance to play its kill dialog.
    /// </summary>
    public Dialog DLG;
    /// <summary>
    /// Assigned first in Init, because almost every later step reads operation.isLeft to pick the
    /// side.
    /// </summary>
    public Operation operation;

    #region 角色特有的属性

    /// <summary>
    /// Set in GetHero. Damage, aim value, fire data and restart are delegated to it.
    /// </summary>
    public IHeroType hero;

    /// <summary>
    /// 角色的皮肤
    /// </summary>
    public HeroSkin heroSkin;

    /// <summary>
    /// 角色的技能
    /// </summary>
    public HeroSkill heroSkill;

    /// <summary>
    /// 角色的特性
    /// </summary>
    public HeroCharacter heroCharacter;

    /// <summary>
    /// 子弹类型
    /// </summary>
    public Bullet bullet;

    /// <summary>
    /// 子弹皮肤
    /// </summary>
    public BulletSkin bulletSkin;

    /// <summary>
    /// Copied from the hero in GetHero. NoAction selects the mode where aimParent is rotated
    /// directly to follow the aim value.
    /// </summary>
    protected AimAction aimAction;

    /// <summary>
    /// The MoveBehaviour on the parent passed to Init. State changes, movement and the skill button
    /// all go through it.
    /// </summary>
    public MoveBehaviour moveBehaviour;

    /// <summary>
    /// 碰撞器（死亡的时候设置成false）
    /// </summary>
    protected BoxCollider[] colliders;

    /// <summary>
    /// 血条的位置
    /// </summary>
    public Transform hpPos;

    /// <summary>
    /// 技能的位置
    /// </summary>
    [HideInInspector]
    public Transform skillPos;

    /// <summary>
    /// 上半身
    /// </summary>
    [HideInInspector]
    public Transform headSpine;

    /// <summary>
    /// 下半身
    /// </summary>
    [HideInInspector]
    public Transform bodySpine;

    /// <summary>
    /// 男女盒子的循环
    /// </summary>
    [HideInInspector]
    public float playerNormal;

    /// <summary>
    /// Fire stores the world y here. CreateBullet turns it into the vertical displacement since
    /// Fire, then stores the current y again.
    /// </summary>
    protected float playerHeight = 0;

    /// <summary>
    /// 场景塔地基信息
    /// </summary>
    public TowerInfo tower;

    /// <summary>
    /// 角色天赋列表
    /// </summary>
    public List<TalentBase> talentList;

    /// <summary>
    /// 记录当前天赋
    /// </summary>
    List<TalentBase> outOfTalentList = new List<TalentBase>();

    /// <summary>
    /// 标记血量位置
    /// </summary>
    Vector3 lastHpPos = Vector3.zero;

    /// <summary>
    /// 角色的属性
    /// </summary>
    public PlayerProperty playerProperty;

    /// <summary>
    /// 角色动态属性
    /// </summary>
    public ExtraAttributes extraAttributes;

    /// <summary>
    /// UI控制器
    /// </summary>
    protected UiController uiController;

    /// <summary>
    /// 记录最后一次强制开火时间
    /// </summary>
    public DateTime LastForceShoot;

    public float lastpost = 0;
    #endregion

    /// <summary>
    /// 判断是否开过火
    /// </summary>
    public bool fireEnd;

    /// <summary>
    /// Looks only at animator layer 0. It returns false when there is no Animator.
    /// </summary>
    public bool IsAnimatorAimming()
    {
        if (animator == null)
        {
            return false;
        }
        return animator.GetCurrentAnimatorStateInfo(0).IsName("AimBlend Tree 0");
    }

    /// <summary>
    /// Only the left-side player can report moving. The right side always gets false.
    /// </summary>
    public bool IsMoving()//移动中
    {
        if (operation.isLeft && operation.battleInfo.tower.State==SMoveState.Move)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Input.anyKey is true while any key or mouse button is held, so this is true only when
    /// nothing is pressed.
    /// </summary>
    public bool IsAwayFromScreen()//不操作屏幕
    {
        return !Input.anyKey;
    }

    /// <summary>
    /// Only the left side checks its on-screen move button. The right side always returns false.
    /// </summary>
    public bool IsAwayFromMoveButton()//不操作移动按键
    {
        if (operation.isLeft)
        {
            if (!uiController.leftMoveButton.isButtonDown)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Registered as the slider's onValueChanged handler in SetAimSlider.
    /// </summary>
    public abstract void GetAimSliderValue(float value);

    public abstract void OnSliderDown();

    public abstract void OnSliderUp();

    public abstract void OnTakeDamage(float damage, bool ishit, bool ishead, Define.ServerFire fire, bool igonre);

    /// <summary>
    /// The defaults give a plain body hit with no server fire data. All damage rules are left to
    /// hero.TakeDamage.
    /// </summary>
    public void TakeDamage(float damage, bool ishit, bool ishead = false, Define.ServerFire fire = null,bool igonre = false)
    {
        hero.TakeDamage(this, damage, ishit, ishead, fire,igonre);
    }

    /// <summary>
    /// Ammo count saved when a daze starts. RemoveDaze uses it to decide whether the reload
    /// animation speed was frozen.
    /// </summary>
    private int onDazeBulletNum;

    public virtual void TakeDamageFromDeBuff(float damage,int numberoftimes)
    {
        StartCoroutine(HpGradient(damage, numberoftimes));
    }

    /// <summary>
    /// Splits the damage evenly into ticks spaced 1/numberoftimes seconds apart, so all ticks fit
    /// in about one second. For damage 30 and 3 ticks, each tick takes 10 HP and the ticks are
    /// about 0.33 s apart. With 0 ticks the loop never runs, and reaching zero HP calls Die and
    /// stops further ticks.
    /// </summary>
    protected virtual IEnumerator HpGradient(float damage,float numberoftimes)
    {
        float temp = damage / numberoftimes;

        float interval = 1 / numberoftimes;

        for (int i = 0; i < numberoftimes; i++)
        {
            currnetHp -= temp;
            haemalStrand.ReduceHaemal(currnetHp, hp);
            UiController.Instance.DisplayDataShow(operation.isLeft, headSpine.position, "-" + temp.ToString(), 0.6f);
            if (currnetHp <= 0)
            {
                Die();
                break;
            }
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// Skips the hero's damage rules. HP is not clamped at zero, and Die is called whenever the
    /// result is zero or below.
    /// </summary>
    public virtual void TakeDamage(float damage)
    {
        currnetHp -= damage;
        haemalStrand.ReduceHaemal(currnetHp, hp);
        if (currnetHp <= 0)
        {
            Die();
        }
    }

    /// <summary>
    /// Depends on Init having set hero, playerProperty, aimAction, operation and haemalStrand.
    /// </summary>
    protected virtual void OnStart()
    {
        isEnable = true;
        if (GameController.Instance.rightPlayer != null)
        {
            // Takes as opponent whichever of the two players is not this character's own
            // MoveBehaviour. This happens only once a right player exists, so Eps can stay null.
            Eps = GameController.Instance.leftPlayer != moveBehaviour ? GameController.Instance.leftPlayer : GameController.Instance.rightPlayer;
        }

        // Child transforms named "Hp" and "Skill" must exist. Otherwise Find returns null and
        // reading .transform throws.
        hpPos = transform.Find("Hp").transform;
        skillPos = transform.Find("Skill").transform;
        colliders = GetComponentsInChildren<BoxCollider>();
        // In NoAction mode the AimParent child is used and the aim line's grandparent gets unit
        // scale. In the other mode only the aim line's parent is reset.
        if (aimAction == AimAction.NoAction)
        {
            aimParent = (GetComponentInChildren<AimParent>()).transform;
            aimLine.transform.parent.parent.localScale = Vector3.one;//Auto
        }
        else
        {
            aimLine.transform.parent.localScale = Vector3.one;//Manual
        }

        // Moves the fire point to the hero's configured local offset. Bullets start from this
        // point.
        firePoint = (GetComponentInChildren<FirePoint>()).transform;
        firePoint.transform.localPosition = hero.GetHero().FirePoint;
        aimLine.SetActive(false);
        headSpine = (GetComponentInChildren<HeadSpine>()).transform;
        bodySpine = (GetComponentInChildren<BodySpine>()).transform;
        // Dividing by 50 works because the aim value spans 50 units on each side of center. An
        // UpAngle of 40 gives 0.8 degrees per unit, so aim value 0 means a 40 degree tilt.
        fireUpAngleOffect = (playerProperty.UpAngle / 50f);
        fireDownAngleOffect = (playerProperty.DownAngle / 50f);
        DLG=gameObject.AddComponent<Dialog>();
        DLG.heroType = hero;
        // A fresh UiDisplay from Resources is placed under the UI's HP parent for each character.
        uiDisplay = Instantiate<UiDisplay>(Resources.Load<UiDisplay>("UiDisplay"), UiController.Instance.HpParent);
        uiDisplay.Init(this);
        // Uses the HP values that InitHp already set during Init.
        haemalStrand.Init(operation.isLeft, hero.GetHero().HeroType, currnetHp, hp, true);
        tower = operation.isLeft ? TowerManager.Instance.LeftTower : TowerManager.Instance.RightTower;
    }

    /// <summary>
    /// 设置滚动条事件
    /// </summary>
    public void SetAimSlider()
    {
        // Without a slider nothing is registered and handleRectImage stays null.
        if (aimSlider == null)
        {
            return;
        }
        handleRectImage = aimSlider.handleRect.GetComponent<Image>();
        // Reset calls this method each time the character returns. Clearing listeners first keeps
        // handlers from piling up on the slider's value event.
        aimSlider.onValueChanged.RemoveAllListeners();
        aimSlider.onValueChanged.AddListener(GetAimSliderValue);
        aimSlider.GetComponent<RepeatButton>().AddDownListen(OnSliderDown, true, true);
        aimSlider.GetComponent<RepeatButton>().AddExitListen(OnSliderUp, true);
    }

    /// <summary>
    /// 移除换弹效果
    /// </summary>
    public void RemoveReloadEffect()
    {
        // Unity's object truth test is false both for null and for a destroyed effect.
        if (reloadEffect)
        {
            reloadEffect.Destroy();
            reloadEffect = null;
        }
    }

    /// <summary>
    /// Moves the HP display only when the anchor has moved more than 0.08 vertically since the last
    /// move. Horizontal motion alone never triggers it.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (Mathf.Abs(hpPos.position.y - lastHpPos.y) > 0.08f)
        {
            lastHpPos = hpPos.position;
            uiDisplay.SetHaemalPosition(hpPos.position);
        }
        // Spawns the reload effect at most once: the null check blocks duplicates until
        // RemoveReloadEffect clears the field. It also forces the Idle trigger.
        if (moveBehaviour.operation.move == 1 && isReload && reloadEffect == null)
        {

            animator.SetTrigger("Idle");
            reloadEffect = GenericityPool<Effect>.GetGameObject("Effect/Skills", "Skill_Reloading", skillPos.position + new Vector3(0, 0.4f, 1), Quaternion.identity);//换弹技能
            reloadEffect.PlayAndDontDestroy(skillPos);
        }
    }

    /// <summary>
    /// The character trait and the skill are applied every frame when they exist.
    /// </summary>
    protected virtual void Update()
    {
        if (heroCharacter != null)
        {
            heroCharacter.ApplyCharacter();
        }
        if (heroSkill != null)
        {
            heroSkill.ApplySkill();
        }
    }

    /// <summary>
    /// The order matters. operation must be set before anything reads isLeft, and extraAttributes
    /// must exist before LoadPlayerProperty writes reloadSpeed. Initialize talents run after
    /// properties and hero are loaded, and InitHp runs after them, so current HP copies hp as it
    /// stands then.
    /// </summary>
    public virtual void Init(Transform parent, IHeroType hero,Operation operation,int Index, params Talent[] talents)
    {
        this.operation = operation;
        transform.parent = parent;
        // Fixed placement under the parent: 8.8 units up and turned -90 degrees about y.
        transform.localPosition = new Vector3(0, 8.8f, 0);
        transform.localEulerAngles = new Vector3(0, -90, 0);
        transform.localScale = Vector3.one;
        uiController = UiController.Instance;
        // +1 on the positive x side (and at exactly 0), -1 on the negative side. Aim and fire
        // angles are multiplied by it to mirror the two sides.
        playerNormal = Mathf.Sign(transform.position.x);
        moveBehaviour = parent.GetComponent<MoveBehaviour>();
        // An AimLine component must exist among the children, or this throws.
        aimLine = GetComponentInChildren<AimLine>().gameObject;
        AddTalent(talents);

        extraAttributes = new ExtraAttributes();
        LoadPlayerProperty(hero, Index);
        GetHero(hero);
        heroSkin.SkinPropertyApply();

        aimValue = 50;
        animator = GetComponent<Animator>();

        ExecuteTalent(TalentType.Initialize);
        Preload();

        InitHp(operation.isLeft);

        // Every character starts with a full magazine.
        currentBulletNum = bulletCapacity;
        // Assigned after InitHp and before OnStart, which initialises this bar.
        haemalStrand = operation.isLeft ? uiController.LeftHp : uiController.RightHp;
        exChangeEnable = 0;
        silentList = 0;
        Destroy(GetComponent<NullFunc>());//使得heromodel的脚本加载
    }

    /// <summary>
    /// 初始化血量
    /// </summary>
    /// <param name="isleft"></param>
    protected virtual void InitHp(bool isleft)
    {
        // Starts at full health. The side argument is not used in this base version.
        currnetHp = hp;
    }

    /// <summary>
    /// 预加载子弹
    /// </summary>
    void Preload()
    {
        // Fills the pools ahead of time: PreloadNum fire effects (if the skin has one) and
        // bullets, then one of each hit effect. Tower and head hit effects are skipped when they
        // are the same effect as screen and body hit, so nothing is pooled twice.
        for (int i = 0; i < hero.GetHero().PreloadNum; i++)
        {
            if (bulletSkin.FireEffect != null)
            {
                GenericityPool<Effect>.SaveGameObject(GenericityPool<Effect>.Instantiate(bullet.BulletUrl, bulletSkin.FireEffect, Vector3.zero, Quaternion.identity));
            }

            GenericityPool<Bullet>.SaveGameObject(GenericityPool<Bullet>.Instantiate(bullet.BulletUrl, bulletSkin.BulletSKIN, Vector3.zero, Quaternion.identity));
        }
        GenericityPool<Effect>.SaveGameObject(GenericityPool<Effect>.Instantiate(bullet.BulletUrl, bulletSkin.ScreenHit, Vector3.zero, Quaternion.identity));

        if (bulletSkin.ScreenHit != bulletSkin.TowerHit)
        {
            GenericityPool<Effect>.SaveGameObject(GenericityPool<Effect>.Instantiate(bullet.BulletUrl,bulletSkin.TowerHit,Vector3.zero,Quaternion.identity));
        }
        GenericityPool<Effect>.SaveGameObject(GenericityPool<Effect>.Instantiate(bullet.BulletUrl,bulletSkin.BodyHit,Vector3.zero,Quaternion.identity));
        if (bulletSkin.BodyHit != bulletSkin.HeadHit)
        {
            GenericityPool<Effect>.SaveGameObject(GenericityPool<Effect>.Instantiate(bullet.BulletUrl, bulletSkin.HeadHit, Vector3.zero, Quaternion.identity));
        }
        GenericityPool<Effect>.SaveGameObject(GenericityPool<Effect>.Instantiate(bullet.BulletUrl, bulletSkin.BulletHit, Vector3.zero, Quaternion.identity));
    }

    /// <summary>
    /// The skill comes from the skin, not straight from the hero. Bullet and bullet skin both come
    /// from the hero's bullet property.
    /// </summary>
    void GetHero(IHeroType hero)
    {
        this.hero = hero;
        hero.AddComponent(gameObject);
        heroSkin = hero.GetHeroSkin(this);
        heroCharacter = hero.GetHeroCharacter(this);
        heroSkill = heroSkin.GetHeroSkill();
        IBulletType bt = hero.GetBulletProperty();
        bullet = bt.GetBullet();
        bulletSkin = bt.GetBulletSkin();
        aimAction = hero.aimAction;
        aimSpeed = hero.GetHero().AimSpeed;
    }

    /// <summary>
    /// Fills playerProperty from the HeroInfo table row whose RoleName equals the hero type's name.
    /// The hero then receives the property set.
    /// </summary>
    void LoadPlayerProperty(IHeroType hero, int index)
    {
        playerProperty = new PlayerProperty();

        Singleton<JsonDateManager>.Instance.GetInfo(ref playerProperty, Singleton<JsonDateManager>.Instance.HeroInfo, "RoleName", hero.GetHero().HeroType.ToString());
        hero.SetHeroProperty(playerProperty);
        Hero temp = hero.GetHero();
        hp = temp.Hp;
        extraAttributes.reloadSpeed = temp.ReloadTime;
        if (GameController.connected)
        {
            CrossScene.LeftInfo.SetSerialize(true);
        }
        // While connected, capacity comes from this side's cross-scene hero list at index. Offline
        // it comes from the hero data. A value of -1 becomes 0, and 0 means unlimited ammo:
        // SetBulletNum, FireEnd and PrepareReload all skip ammo handling then.
        bulletCapacity = GameController.connected ?
         (int)(operation.isLeft ? CrossScene.LeftInfo.herolist[index].MaxBullet.GetValue() : CrossScene.RightInfo.herolist[index].MaxBullet.GetValue())
            : temp.BulletCapacity;
        if (bulletCapacity == -1)
        {
            bulletCapacity = 0;
        }
        // The aim line size comes from the property set.
        aimLine.transform.localScale = new Vector3(playerProperty.AimLineX, playerProperty.AimLineY, 1);
    }

    /// <summary>
    /// Only the "HeroInfo" key reloads anything. hero must already be set, because it is reused as
    /// is.
    /// </summary>
    public void Init(string str, int index)
    {
        if (str == "HeroInfo")
        {
            LoadPlayerProperty(hero, index);
            GetHero(hero);
        }
    }

    /// <summary>
    /// Replaces the whole talent list. Entries with a null ID are dropped.
    /// </summary>
    public void AddTalent(params Talent[] talents)
    {
        talentList = new List<TalentBase>();
        for (int i = 0; i < talents.Length; i++)
        {
            if (talents[i].ID != null)
            {
                talentList.Add(Singleton<TalentManager>.Instance.AddTalent(this, talents[i]));
            }
        }
    }

    /// <summary>
    /// Talents of the given type whose CanNotUseTalent is true run and are recorded. A talent is
    /// recorded again on each call.
    /// </summary>
    public void ExecuteTalent(TalentType type)
    {
        foreach (var item in talentList)
        {
            if (item.talentType == type)
            {
                if (item.CanNotUseTalent())
                {
                    item.ExecuteTalent();
                    outOfTalentList.Add(item);
                }
            }
        }
    }

    /// <summary>
    /// Runs the follow-up for recorded talents of this type, then clears the entire record,
    /// including entries of other types.
    /// </summary>
    protected void ExecuteTalentAgain(TalentType type)
    {
        if (outOfTalentList.Count <= 0)
        {
            return;
        }
        foreach (var item in outOfTalentList)
        {
            if (item.talentType == type)
            {
                item.ExecuteTalentAgain();
            }
        }
        outOfTalentList.Clear();
    }

    /// <summary>
    /// Calls Clear on every talent of this type that passes the same CanNotUseTalent check as
    /// ExecuteTalent.
    /// </summary>
    protected void ResetTalent(TalentType type)
    {
        foreach (var item in talentList)
        {
            if (item.talentType == type)
            {
                if (item.CanNotUseTalent())
                {
                    item.Clear();
                }
            }
        }
    }

    /// <summary>
    /// 禁止更换英雄
    /// </summary>
    public void ForbidChangerHero()
    {
        // Locks stack: each call needs a matching RemoveForbidChangerHero, and changing heroes is
        // allowed only at zero.
        exChangeEnable++;
    }

    /// <summary>
    /// 取消禁用更换英雄
    /// </summary>
    public void RemoveForbidChangerHero()
    {
        // Removing at zero does nothing, so the counter never goes negative.
        if (exChangeEnable == 0)
        {
            return;
        }
        exChangeEnable--;
    }

    /// <summary>
    /// 是否可以更换英雄
    /// </summary>
    public bool isExChangeEnable
    {
        get
        {
            if (exChangeEnable == 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 沉默
    /// </summary>
    public void AddSilent()
    {
        // Silence stacks the same way. IsTriggerSkill refuses while the count is above zero, and
        // RemoveSilent stops at zero.
        silentList++;
    }

    /// <summary>
    /// 移除沉默
    /// </summary>
    public void RemoveSilent()
    {
        if (silentList == 0)
        {
            return;
        }
        silentList--;
    }

    /// <summary>
    /// 技能
    /// </summary>
    /// <param name="skill"></param>
    public void OnHeroSkillBtnClick(Define.Skill skill)
    {
        heroSkill.OnButtonClick(skill);
    }

    /// <summary>
    /// 是否技能
    /// </summary>
    /// <returns></returns>
    public bool IsTriggerSkill()
    {
        // While connected, the right side always counts its cooldown as ready. Otherwise the skill
        // button must not be in cooldown. All three checks must pass: the skill reports a trigger,
        // no silence, and the cooldown is ready.
        bool isSkilled = false;
        if (GameController.connected)
        {
            isSkilled = operation.isLeft ? !moveBehaviour.skillButton.cDActive : true;
        }
        else
        {
            isSkilled = !moveBehaviour.skillButton.cDActive;
        }

        if (heroSkill != null && heroSkill.IsTriggerSkill())
        {
            if (silentList == 0)
            {
                if (isSkilled)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 添加体力
    /// </summary>
    /// <param name="hp"></param>
    public void AddHp(float hp)
    {
        // Capped at maximum HP: with max 100 and current 90, adding 20 gives 100.
        currnetHp += hp;
        if (currnetHp > this.hp)
        {
            currnetHp = this.hp;
        }

        haemalStrand.SetHeamal(currnetHp, this.hp);
    }

    public class BSTrigger
    {
        public int headshot;
        public int miss;
        public float missCD;
        public int hitground;
        public float groudCD;
        public int backkill;
    }

    public class DialogCase
    {
        public int EnemyMiss;
        public int HeadShot;
    }

    public BSTrigger BST = new BSTrigger();

    public DialogCase DLC = new DialogCase();

    /// <summary>
    /// Temporarily shuts the character down without killing it. Reset brings it back.
    /// </summary>
    public virtual void Close()
    {
        //死亡 / 沉默暂时的操作（下次恢复复位）
        ResetSliderData();
        // Clears movement input and the slider step so nothing is left over when the character
        // returns.
        operation.move_ = 0;
        slider = 0;
        if (uiDisplay != null)
        {
            uiDisplay.gameObject.SetActive(false);//界面
        }
        if (moveBehaviour.playerOperationPanel)
        {
            moveBehaviour.playerOperationPanel.Break();
        }
        // Animator and component are disabled before the GameObject is deactivated. Reset turns
        // them back on in the same way.
        animator.enabled = false;
        enabled = false;
        isEnable = enabled;
        // The last line of this method overwrites this value with Idle, so Reset hands Idle to
        // StateChange.
        currentPlayerState = moveBehaviour.GetPlayerState();
        heroSkill.Pause();
        if (heroCharacter != null)
        {
            heroCharacter.BreakCharacter();
        }
        isReload = false;
        isHit = false;
        aimLine.SetActive(false);
        gameObject.SetActive(false);
        currentPlayerState = PlayerState.Idle;
    }

    /// <summary>
    /// Reverses Close: re-enables everything, registers the slider handlers again, restarts the
    /// skill, refreshes the HP bar and skill icon, and starts a reload if the magazine was left
    /// empty.
    /// </summary>
    public virtual void Reset()
    {
        enabled = true;
        isEnable = enabled;
        animator.enabled = true;
        if (uiDisplay != null)
        {
            uiDisplay.gameObject.SetActive(true);//界面
            SetAimSlider();
        }
        // Step 0 is always accepted, so the slider sequence starts over.
        SetSliderValue(0);
        heroSkill.ReStart();
        moveBehaviour.StateChange(currentPlayerState);
        moveBehaviour.ReStart(this);
        haemalStrand.SetHeamal(currnetHp, hp);
        haemalStrand.ChangeIcon(hero.GetHero().HeroType);
        gameObject.SetActive(true);
        isHit = false;
        // Only limited-ammo characters reload here, because capacity 0 means unlimited.
        if (currentBulletNum <= 0 && bulletCapacity > 0)
        {
            PrepareReload();
        }
        if (null != moveBehaviour.skillButton)
        {
            if (operation.isLeft)
            {
                UiController.Instance.LeftSkillBtn.SetSkillIcon(hero.GetHero().HeroType.ToString());
            }
            else
            {
                UiController.Instance.RightSkillBtn.SetSkillIcon(hero.GetHero().HeroType.ToString());
            }
        }
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public virtual void Die()
    {
        // The GameObject stays active so the death animation can play. Colliders are turned off so
        // nothing can hit the body, and ReStart or Resurgence turn them back on.
        isDie = true;
        animator.SetBool("Die", true);
        SoundManager.instance.Play(heroSkin.DieSound);
        aimLine.gameObject.SetActive(false);
        skillPos.gameObject.SetActive(false);
        if (heroCharacter != null)
        {
            heroCharacter.BreakCharacter();
        }
        enabled = false;
        uiDisplay.gameObject.SetActive(false);
        moveBehaviour.audioSource.enabled = false;
        if (heroSkill != null)
        {
            heroSkill.BreakSkill();
        }
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }
        // Eps may be unset. Unity's null test guards both it and the opponent's dialog.
        if (Eps && Eps.shootBehaviour.DLG)
        {
            Eps.shootBehaviour.DLG.KillDialog();
        }
    }

    /// <summary>
    /// Slider steps above 2 are not cleared. Aim goes back to center (50). isFireEnd is restored
    /// only when no reload is running.
    /// </summary>
    protected virtual void InIdle()
    {
        if (slider <= 2)
        {
            slider = 0;
        }
        aimValue = 50;
        isHit = false;
        isShoot = false;
        if (!isReload)
        {
            isFireEnd = true;
        }
        moveBehaviour.isHit = false;
    }

    /// <summary>
    /// 将滚动条置为0
    /// </summary>
    public virtual void ResetSliderData()
    {
        // 50 is the slider's center, matching the neutral aim value. sliderDownValue goes back to
        // its initial -1.
        if (aimSlider != null)
        {
            aimSlider.value = 50;
        }
        sliderDownValue = -1;
        currentNormal = 0;
        if (moveBehaviour.playerOperationPanel != null)
        {
            moveBehaviour.playerOperationPanel.Break();
        }
    }

    /// <summary>
    /// 是否可以攻击
    /// </summary>
    /// <returns></returns>
    public virtual bool CanNotAimEnter()
    {
        // Aiming may start only when the last shot has ended, the character is not staggered,
        // MoveBehaviour allows shooting and isAim has not been cleared by Hit.
        return isFireEnd && !isHit && moveBehaviour.shootBehaviourEnabled && isAim;
    }

    /// <summary>
    /// 瞄准
    /// </summary>
    public virtual void Aim()
    {
        // canNotAim starts true. Aiming clamps the aim value to the property range, switches to
        // the Aim state, sets the blend value and, in NoAction mode, turns aimParent to match.
        if (canNotAim)
        {
            aimValue = Mathf.Clamp(aimValue, playerProperty.MinAimValue, playerProperty.MaxAimValue);
            moveBehaviour.StateChange(PlayerState.Aim);
            if (!animator.GetBool("Collimation"))
            {
                animator.SetBool("Collimation", true);
            }
            animator.SetFloat("Aim", aimValue);
            if (moveBehaviour.canNotAimLineShow)
            {
                aimLine.SetActive(true);
            }
            if (aimAction == AimAction.NoAction)
            {
                aimParent.eulerAngles = GetFireAngle(aimValue);
            }
        }
    }

    /// <summary>
    /// 设置滚动条的值
    /// </summary>
    /// <param name="slider"></param>
    public virtual void SetSliderValue(int slider = 0)
    {
        // Steps must go in order: 1 is accepted only from 0, and 2 only from 1. Any other value,
        // including 0, is always accepted. For example, asking for 2 while at 0 is ignored.
        switch (slider)
        {
            case 0:
                break;
            case 1:
                if (this.slider != 0)
                {
                    return;
                }
                break;
            case 2:
                if (this.slider != 1)
                {
                    return;
                }
                break;
        }
        this.slider = slider;
    }

    /// <summary>
    /// 瞄准
    /// </summary>
    /// <param name="angle"></param>
    /// <param name="isUp"></param>
    public virtual void Aim(float angle, bool isUp)
    {
        // The requested angle is capped at the configured maximum for its direction before being
        // turned into an aim value.
        float aim = isUp ? Mathf.Min(angle, playerProperty.UpAngle) : Mathf.Min(angle, playerProperty.DownAngle);
        aimValue = GetAimValue(aim, isUp);
        aimValue= Mathf.Clamp(aimValue, playerProperty.MinAimValue, playerProperty.MaxAimValue);
        animator.SetFloat("Aim", aimValue);
        if (aimAction == AimAction.NoAction)
        {
            aimParent.eulerAngles = GetFireAngle(aimValue);
        }
    }

    /// <summary>
    /// Because playerNormal is ±1, it cancels out. An up angle gives 50 - angle/fireUpAngleOffect,
    /// and a down angle gives 50 + angle/fireDownAngleOffect. With UpAngle 40 (0.8 per unit), 20
    /// degrees up gives 25. With DownAngle 30 (0.6 per unit), 15 degrees down gives 75.
    /// </summary>
    protected float GetAimValue(float angle, bool isUp)
    {
        angle *= isUp ? -playerNormal : playerNormal;
        if (isUp)
        {
            return angle / fireUpAngleOffect / playerNormal + 50;
        }
        return  angle/fireDownAngleOffect/playerNormal+50;
    }

    /// <summary>
    /// The inverse of GetAimValue, scaled by playerNormal. With offsets of 0.8 and 0.6, aim value
    /// 25 gives -20*playerNormal and 75 gives 15*playerNormal. Exactly 50 gives no rotation.
    /// </summary>
    public Vector3 GetFireAngle(float aimValue)
    {
        if (aimValue < 50)
        {
            return new Vector3(0, 0, (aimValue - 50) * fireUpAngleOffect * playerNormal);
        }

        if (aimValue > 50)
        {
            return new Vector3(0, 0, (aimValue - 50) * fireDownAngleOffect * playerNormal);
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Clearing isFireEnd blocks CanNotAimEnter until InIdle. Fire talents run before FireSpeed is
    /// sent to the animator, so any change they make to extraAttributes.fireSpeed applies to this
    /// shot. The angle, point and height are snapshotted here for CreateBullet.
    /// </summary>
    protected virtual void Fire()
    {
        moveBehaviour.StateChange(PlayerState.Fire);
        hero.SetAimValue(this, aimValue);
        isFireEnd = false;
        animator.SetFloat("Shot", aimValue);
        ExecuteTalent(TalentType.Fire);
        animator.SetFloat("FireSpeed", extraAttributes.fireSpeed);


        animator.SetBool("Collimation", false);
        FireAngle = GetFireAngle(aimValue);
        FirePoint = firePoint.position;
        if (aimLine.activeSelf)
        {
            aimLine.SetActive(false);
        }
        moveBehaviour.canNotAimLineShow = true;
        playerHeight = transform.position.y;
    }

    public virtual void SetBulletNum()
    {
        // With capacity 0 (unlimited), the count never changes. Offline, each shot removes exactly
        // one round.
        if (bulletCapacity != 0)
        {
            currentBulletNum--;
            currentBulletNum /= GameController.connected ? hero.fireNum : 1;
            if (uiDisplay != null)
            {
                uiDisplay.SetBulletImage(currentBulletNum);
            }
        }
    }

    /// <summary>
    /// isShoot lets only one bullet through per shot until InIdle clears it. Clearing fireEnd lets
    /// FireEnd run once afterwards.
    /// </summary>
    protected void ShootBullet()
    {
        if (isShoot)
        {
            return;
        }
        isShoot = true;
        fireEnd = false;
        SetBulletNum();
        SoundManager.instance.Play(bulletSkin.FireSound);

        CreateBullet();
    }

    /// <summary>
    /// 开火创建子弹
    /// </summary>
    public virtual void CreateBullet()
    {
        // Shifts the spawn point by the character's vertical movement since Fire. If y was 2.0 at
        // Fire and is 2.5 now, the bullet starts 0.5 higher. z is forced to 0.
        playerHeight = transform.position.y - playerHeight;
        FirePoint.z = 0;

        FirePoint.y += playerHeight;
        if (bulletSkin.FireEffect != null)
        {
            GenericityPool<Effect>.GetGameObject(bullet.BulletUrl, bulletSkin.FireEffect, FirePoint, operation.GetEffectEuler(FireAngle)).Play();
        }
        // Bullets come from BulletManager and effects from the pool, both under the bullet's asset
        // path. The bullet is fired with this character as its owner.
        Singleton<BulletManager>.Instance.CreateBullet(bullet.BulletUrl, bulletSkin.BulletSKIN, FirePoint, operation.GetBulletEuler(FireAngle)).Fire(this);
        playerHeight = transform.position.y;
    }

    /// <summary>
    /// The fireEnd guard makes the rest run once per shot. The character goes idle when ammo
    /// remains or is unlimited, and reloads otherwise.
    /// </summary>
    protected virtual void FireEnd()
    {
        if (fireEnd)
        {
            return;
        }
        fireEnd = true;


        if (currentBulletNum > 0 || bulletCapacity == 0)
        {
            moveBehaviour.StateChange(PlayerState.Idle);
            animator.SetTrigger("Idle");
        }
        else
        {
            PrepareReload();
        }
    }

    /// <summary>
    /// 准备换弹
    /// </summary>
    public virtual void PrepareReload()
    {
        // Characters with unlimited ammo never reload.
        if (bulletCapacity == 0)
        {
            return;
        }

        // Drops any reload effect still showing, so FixedUpdate can spawn a fresh one.
        RemoveReloadEffect();//用于技能被打断后更新
        if (heroSkill.continuousCasting)
        {
            heroSkill.BreakSkill();
        }
        ExecuteTalent(TalentType.Reload);
        isReload = true;
        isFireEnd = false;//用于制止技能释放过快
        aimLine.SetActive(false);
        animator.SetBool("Collimation", false);
        // The animation speed is the base reload speed times a temporary multiplier, for example
        // 1.2 × 1.5 = 1.8. ReloadEnd resets the multiplier to 1.
        animator.SetFloat("ReloadSpeed", extraAttributes.reloadSpeed*extraAttributes.reloadTempSpeed);
        animator.SetTrigger("Reload");
    }

    public void ReloadStart()
    {
        moveBehaviour.StateChange(PlayerState.Reload);
    }

    /// <summary>
    /// 换弹完成
    /// </summary>
    protected virtual void ReloadEnd()
    {
        animator.SetTrigger("Idle");
        extraAttributes.reloadTempSpeed = 1;
        moveBehaviour.StateChange(PlayerState.Idle);
    }

    /// <summary>
    /// Adding the capacity and then capping always leaves a full magazine: 2 left with capacity 6
    /// gives 8, capped to 6. While connected the display shows capacity divided by hero.fireNum.
    /// </summary>
    void ReloadFinish()
    {
        currentBulletNum += bulletCapacity;
        currentBulletNum = Mathf.Min(currentBulletNum, bulletCapacity);
        if (uiDisplay != null)
        {
            uiDisplay.SetBulletImage(GameController.connected?bulletCapacity/hero.fireNum:bulletCapacity);
        }
        isReload = false;
    }

    /// <summary>
    /// 子弹硬直
    /// </summary>
    protected void HardStraight()
    {
        // The Inertia state is used only while rounds remain and the character is not staggered.
        if (currentBulletNum <= 0 || isHit)
        {
            return;
        }
        moveBehaviour.StateChange(PlayerState.Inertia);
    }

    protected void ReloadSound()
    {
        SoundManager.instance.Play(heroSkin.ReloadSound);
    }

    /// <summary>
    /// 击中
    /// </summary>
    public virtual void Hit()
    {
        // canNotHit starts true. When it is false, hits do not stagger the character.
        if (!canNotHit)
        {
            return;
        }

        animator.SetFloat("HitSpeed", extraAttributes.hitSpeed);
        animator.SetTrigger("Hit");
        ResetSliderData();
        // Checked before the slider is cleared below. Being hit in the middle of a slide clears
        // isAim, and only ReStart sets it back.
        if (slider != 0)
        {
            isAim = false;
        }
        if (heroCharacter != null)
        {
            heroCharacter.BreakCharacter();
        }
        slider = 0;
        isHit = true;
        moveBehaviour.TakeHit();
        aimLine.SetActive(false);
        animator.SetBool("Collimation", false);
        if (moveBehaviour.playerOperationPanel)
        {
            moveBehaviour.playerOperationPanel.Break();
        }
    }

    public virtual void HitEnter()
    {

    }

    /// <summary>
    /// 击中结束
    /// </summary>
    protected virtual void HitEnd()
    {
        // Drops any pending Fire trigger. Limited-ammo characters resume reloading when a reload
        // was running or the magazine is empty. Otherwise the character goes idle.
        animator.ResetTrigger("Fire");
        if (bulletCapacity != 0)
        {
            if (isReload || currentBulletNum <= 0)
            {
                animator.SetTrigger("Reload");
            }
            else
            {
                animator.SetTrigger("Idle");
                moveBehaviour.StateChange(PlayerState.Idle);
            }
        }
        else
        {
            animator.SetTrigger("Idle");
            moveBehaviour.StateChange(PlayerState.Idle);
        }
    }

    /// <summary>
    /// 启用或禁用角色
    /// </summary>
    /// <param name="enable"></param>
    public void IsEnable(bool enable)
    {
        // The animator and this component are always switched together.
        if (!enable)
        {
            animator.enabled = false;
            enabled = false;
        }
        else
        {
            animator.enabled = true;
            enabled = true;
        }
    }

    /// <summary>
    /// 重置角色数据(死亡后)
    /// </summary>
    public virtual void ReStart()
    {
        // Full reset after death: full HP and ammo, colliders back on, skill broken and cooldown
        // reset, silence cleared, then InIdle. The hero-change lock counter is left as it is.
        isDie = false;
        isAim = true;
        currnetHp = hp;
        if (aimLine)
        {
            aimLine.SetActive(false);
        }
        // Called with full HP so the bar redraws as full.
        haemalStrand.ReduceHaemal(currnetHp, hp);
        moveBehaviour.ResetMoveEnergy();
        moveBehaviour.moveEnabled = 0;
        silentList = 0;
        gameObject.SetActive(true);
        if (heroSkill != null)
        {
            heroSkill.BreakSkill();
            moveBehaviour.ResetCD();
        }
        if (heroCharacter != null)
        {
            heroCharacter.BreakCharacter();
        }
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }
        skillPos.gameObject.SetActive(true);
        uiDisplay.gameObject.SetActive(true);
        hero.ReStart();
        currentBulletNum = bulletCapacity;
        uiDisplay.SetBulletNum();
        isReload = false;
        InIdle();
    }

    /// <summary>
    /// 复活
    /// </summary>
    public virtual void Resurgence()
    {
        // Prepares the revived state (HP, ammo, colliders, UI data) but leaves the GameObject and
        // its display inactive.
        isDie = false;
        gameObject.SetActive(false);
        skillPos.gameObject.SetActive(true);
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }
        currnetHp = hp;
        currentBulletNum = bulletCapacity;
        uiDisplay.Init(this);
        uiDisplay.gameObject.SetActive(false);
        isReload = false;
        InIdle();
    }

    /// <summary>
    /// Re-enables all child colliders, the same step ReStart and Resurgence perform.
    /// </summary>
    public void OpenCollider()
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }
    }

    public void Critical()
    {
        moveBehaviour.criticalPanel.StartJump(skillPos.position);
    }

    public void RecordNumberOfHits(bool isHit)
    {
        moveBehaviour.RecordNumberOfHits(isHit);
    }

    /// <summary>
    /// 角色是否被震慑
    /// </summary>
    public IEnumerator InDaze(ShootBehaviour sb, float time,bool playEfffect)
    {
        // Coroutine. The effect is anchored to sb's HP and skill positions. For the given time it
        // stops movement and shooting, locks hero changes, breaks any continuous skill and marks
        // the trait as broken. It then calls RemoveDaze with the effect.
        isDaze = true;
        onDazeBulletNum = currentBulletNum;
        Effect effect = null;
        if (playEfffect)
        {
            effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/Talent", "Icon_MagicBullet_eff", sb.hpPos.position + new Vector3(0.6f * -playerNormal, -1, 1), Quaternion.Euler(0, 0, 13 * playerNormal));
            effect.PlayAndDontDestroy(sb.skillPos);

            // Deactivating and reactivating the object runs its disable and enable callbacks
            // again.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        moveBehaviour.operation.move = 0;
        slider = 0;
        moveBehaviour.shootBehaviourEnabled = false;
        moveBehaviour.NoMove();
        aimLine.SetActive(false);
        if (heroSkill.continuousCasting)
        {
            heroSkill.BreakSkill();
        }
        if (heroCharacter != null)
        {
            heroCharacter.isBreak = true;
        }
        moveBehaviour.StateChange(PlayerState.Idle);
        ForbidChangerHero();
        // With an empty magazine, the reload animation is frozen at speed 0 for the whole daze.
        if (currentBulletNum <= 0)
        {
            animator.SetFloat("ReloadSpeed", 0);
        }
        yield return new WaitForSeconds(time);
        RemoveDaze(effect);
    }

    /// <summary>
    /// 取消震慑
    /// </summary>
    /// <param name="effect"></param>
    void RemoveDaze(Effect effect)
    {
        // Returns the effect to the pool, restores shooting and movement and releases the one
        // hero-change lock taken in InDaze. A reload frozen at the start of the daze resumes at
        // the base reload speed, without the temporary multiplier.
        if (effect != null)
        {
            GenericityPool<Effect>.SaveGameObject(effect);
        }
        moveBehaviour.shootBehaviourEnabled = true;
        moveBehaviour.StartMove();
        RemoveForbidChangerHero();
        isDaze = false;
        if (onDazeBulletNum <= 0 && bulletCapacity > 0)
        {
            Debug.LogError(extraAttributes.reloadSpeed);
            animator.SetFloat("ReloadSpeed", extraAttributes.reloadSpeed);
        }
    }
}
