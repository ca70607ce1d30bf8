/*
 * Sets up and runs one human-controlled side of a match. SetInitPosition picks that side's keys
 * and UI panels, then builds one PlayerShoot per hero. Only the first hero stays active, and it
 * becomes shootBehaviour before OnStart reads its properties. Start reads operation, so it relies
 * on SetInitPosition having run first. Touch input writes operation.move (1 to start moving, 2 to
 * stop) together with clientMove. ls counts the heroes still usable: swaps and deaths read it, and
 * when a death brings it to zero the current scene decides how the loss is handled.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class PlayerController : MoveBehaviour
{
    [HideInInspector]
    public PlayerShoot playerShoot;

    private UiController uiController;
    private bool lastKey;
    private bool keyD;
    private bool keyU;
    public bool isMoveUse = true;
    /// <summary>
    /// Binds the touch move and skill buttons. The right side is bound only in "daytime_nobody"
    /// while isPlayer is true, so in "networking", where SetInitPosition clears isPlayer, the
    /// right-side buttons get no listeners.
    /// </summary>
    void Start()
    {
        uiController = UiController.Instance;
        if (operation.isLeft)//左
        {
            //设置移动按钮监听
            UiController.Instance.leftMoveButton.AddDownListen(IosOrAndroidMove, false, true);
            UiController.Instance.leftMoveButton.AddExitListen(IosOrAndroidMoveStop, true);
            //设置技能按钮监听
            uiController.LeftSkillBtn.AddListener(OnHeroSkillBtnClick);
        }
        else//右
        {
            //判断解锁 如果解锁了则增加PC的监听 
            if (GameController.Instance.currentScene == "daytime_nobody" && isPlayer)
            {
                UiController.Instance.rightMoveButton.AddDownListen(IosOrAndroidMove, false, true);
                UiController.Instance.rightMoveButton.AddExitListen(IosOrAndroidMoveStop, true);
                //设置技能按钮监听
                uiController.RightSkillBtn.AddListener(OnHeroSkillBtnClick);
            }
        }
    }

    /// <summary>
    /// Creates the hidden MP-consume effect under the UI root and copies tower height limits and
    /// move energy from the hero's playerProperty. It then puts the player at a random height
    /// between TowerMin and TowerMax and clears any pending move command before ReStart.
    /// </summary>
    protected override void OnStart(ShootBehaviour sb)
    {
        base.OnStart(sb);
        mpConsume = Instantiate(Resources.Load<MpConsume>("Effect/UI_eff/MpConsume"));
        mpConsume.transform.SetParent(UiController.Instance.transform, false);
        mpConsume.gameObject.SetActive(false);

        Mytransform = transform;
        maxHeigh = sb.playerProperty.TowerMax;
        minHeigh = sb.playerProperty.TowerMin;
        moveEnergyNum = sb.playerProperty.MoveEnegy;
        currentMoveEnergy = moveEnergyNum;
        audioSource = GetComponent<AudioSource>();

        height = Define.XRandom.Range(minHeigh, maxHeigh);
        Vector3 pos = transform.position;
        pos.y = height;
        transform.position = pos;
        canNotHit = true;

        shootBehaviourEnabled = false;
        operation.move = 0;
        operation.clientMove = false;
        ReStart(sb);
    }

    /// <summary>
    /// The left side uses LeftControl/J/K and the right side RightControl/RightArrow/LeftArrow, and
    /// each side takes its own hit, critical and operation panels.
    /// </summary>
    public override void SetInitPosition(IHeroType[] hero, Transform energyPos, float energySpacing, bool isLeft, Talent[][] talents)
    {
        isPlayer = true;
        if (isLeft)
        {
            operation = new Operation(KeyCode.LeftControl, KeyCode.J, KeyCode.K, isLeft);
            hitPanel = UiController.Instance.LeftHitPanel;
            criticalPanel = UiController.Instance.LeftCriticalPanel;
            playerOperationPanel = UiController.Instance.leftPlayerOperation;
            playerOperationPanel.Init(this);
        }
        else
        {
            operation = new Operation(KeyCode.RightControl, KeyCode.RightArrow, KeyCode.LeftArrow, isLeft);
            hitPanel = UiController.Instance.RightHitPanel;
            criticalPanel = UiController.Instance.RightCriticalPanel;
            playerOperationPanel = UiController.Instance.rightPlayerOperation;
            playerOperationPanel.Init(this);
            if (GameController.Instance.currentScene == "networking")
            {
                isPlayer = false;
            }
        }
        GameObject g = null;
        heroNum = hero.Length;
        // Each hero gets its own avatar and PlayerShoot. Heroes after index 0 are deactivated and
        // disabled so only the first one plays, and only that hero sets the skill icon. talents
        // must hold at least hero.Length entries.
        for (int i = 0; i < heroNum; i++)
        {
            string HeroPath = hero[i].GetHero().HeroType.ToString();
            AvatarSystem.Instance.InitHeroAvatar(HeroPath, HeroPath + "All", hero[i].heroSkin);
            g = AvatarSystem.Instance.Target.gameObject;
            PlayerShoot playerShoot = g.AddComponent<PlayerShoot>();
            AvatarSystem.Instance.Target.AddWeapon(HeroPath, hero[i].bulletSkin);
            playerShoot.Init(transform, hero[i], operation, i, talents[i]);
            heroList.Add(playerShoot);
            if (i > 0)
            {
                playerShoot.gameObject.SetActive(false);
                playerShoot.enabled = false;
            }
            else
            {
                SkillBtn su_skill_ui = operation.isLeft ? UiController.Instance.LeftSkillBtn : UiController.Instance.RightSkillBtn;
                su_skill_ui.SetSkillIcon(HeroPath);
            }
        }
        ls = hero.Length;

        playerShoot = (PlayerShoot)heroList[0];


        currentHeroIndex = 0;
        lastHeroIndex = currentHeroIndex;
        shootBehaviour = heroList[0];



        // OnStart must come after shootBehaviour is set because it reads that hero's
        // playerProperty; it also fills moveEnergyNum, which the energy bar on the next line uses.
        OnStart(shootBehaviour);
        Singleton<TalouEnergyManager>.Instance.CreateTalouEnergy(isLeft ? UiController.Instance.leftEneryPos : UiController.Instance.rightEneryPos, moveEnergyNum, energySpacing, isLeft);

        StartCoroutine(WaitReadyFire());
    }

    private void OnHeroSkillBtnClick()
    {
        if (shootBehaviour.IsTriggerSkill())
        {
            shootBehaviour.OnHeroSkillBtnClick(null);
        }
    }

    public void OnExChangeHeroClick()
    {
    }

    /// <summary>
    /// Plays "noBtn01" and refuses the swap if: at most one hero is usable, the current hero
    /// forbids swapping, energy is below exChangeConsume, that slot is already pressed, the target
    /// is dead, or it is already the current hero. Otherwise it marks the slot, highlights its
    /// button and starts the swap.
    /// </summary>
    public override void ExChangeHeroByCommand(int index)
    {
        if (ls <= 1 || !shootBehaviour.isExChangeEnable|| currentMoveEnergy < exChangeConsume || isExChangeDown[index] || heroList[index].isDie || (currentHeroIndex == index))
        {
            SoundManager.instance.Play("noBtn01");
            return;
        }
        isExChangeDown[index] = true;
        if (switchBtn != null)
        {
            switchBtn.SetSelectBtn(index);
        }
        StartCoroutine(OnExChangeHero(index));
        StatisticsExChangeHeroCD(index);
    }

    /// <summary>
    /// ExChangeHero replaces shootBehaviour, so the cached playerShoot cast is refreshed once it
    /// finishes.
    /// </summary>
    IEnumerator OnExChangeHero(int index)
    {
        yield return ExChangeHero(index);
        playerShoot = (PlayerShoot)shootBehaviour;
    }

    private void TempDead3v3(bool isEnabled)
    {
        if (isEnabled)
        {
            ls = 0;
        }
    }
    /// <summary>
    /// With isDead3v3Enabled, TempDead3v3 forces ls to 0, so one death ends the team. Example with
    /// three heroes: without the flag the first death takes ls from 3 to 2 and swaps in another
    /// hero; with the flag it goes straight to the loss branch.
    /// </summary>
    public override void ExChangeHeroByDie()
    {
        ls--;
        TempDead3v3(isDead3v3Enabled);
        if (ls > 0)
        {
            if (switchBtn != null)
            {
                switchBtn.SetBtnDieState(currentHeroIndex);
            }
            StartCoroutine(OnExChangeHeroByDie());
        }
        else
        {
            // A "Reward" scene reports a loss; "daytime_nobody" and "networking" set isDeadAll,
            // then show the group result or fireworks respectively.
            if (GameController.Instance.currentScene == "Reward")
            {
                RewardManager.Instance.Lose();
            }
            else if (GameController.Instance.currentScene == "daytime_nobody" || GameController.Instance.currentScene == "networking")
            {
                isDeadAll = true;
            }
            if (GameController.Instance.currentScene == "networking")
            {
                ResultManager.Instance.GroupResultShow(operation.isLeft);
            }
            else if (GameController.Instance.currentScene == "daytime_nobody")
            {
                PlayFireworks("daytime_nobody");
            }
            print("全部阵亡");
        }
    }

    IEnumerator OnExChangeHeroByDie()
    {
        yield return ExChangeHero(2, 0);
        playerShoot = (PlayerShoot)shootBehaviour;
    }
    /// <summary>
    /// Restores ls to the full team, revives and re-enables every hero, then makes hero 0 current
    /// again.
    /// </summary>
    public override void Resurgence()
    {
        ls = heroList.Count;
        for (int i = 0; i < heroList.Count; i++)
        {
            heroList[i].enabled = true;
            heroList[i].Resurgence();
        }
        heroList[0].Reset();
        shootBehaviour = heroList[0];
        playerShoot = (PlayerShoot)heroList[0];
    }

    /// <summary>
    /// Refills move energy to its maximum and reloads the bullets of every living hero, refreshing
    /// their displays.
    /// </summary>
    public void RecoverState()
    {
        RecoverMoveEnergy(moveEnergyNum);
        foreach (ShootBehaviour sb in heroList)
        {
            if (sb.isDie) continue;
            sb.currentBulletNum = sb.bulletCapacity;
            if (sb.uiDisplay != null)
            {
                sb.uiDisplay.SetBulletNum();
            }
        }
    }


    protected override void IosOrAndroidMove()
    {
        base.IosOrAndroidMove();
        if (shootBehaviour.currnetHp < 0) return;
        {
            if (isMoveEnabled && !recordHit && !isHit)//移动条件，1.有能量，2.没在跑，3.记录打中时不能跑
            {
                // Starts moving when energy covers one step and no move is active. If energy runs
                // out while held, it sends the stop value 2 instead.
                if (currentMoveEnergy >= consumeEnergyOnce && operation.move != 1)//左手刚碰的时候
                {
                    operation.clientMove = true;
                    operation.move = 1;//改变值发送服务器
                }
                else if (currentMoveEnergy < consumeEnergyOnce && operation.move == 1)//左手持续游戏时，并由能量变为无能量时
                {
                    operation.clientMove = false;
                    operation.move = 2;//改变值发送服务器
                }
            }
        }
    }
    /// <summary>
    /// Releasing the button clears recordHit and sends stop only if this client had started the
    /// move.
    /// </summary>
    protected override void IosOrAndroidMoveStop()
    {
        base.IosOrAndroidMoveStop();
        if (recordHit) recordHit = false;

        if (operation.clientMove)
        {
            operation.move = 2;
            operation.clientMove = false;
        }
    }
}
