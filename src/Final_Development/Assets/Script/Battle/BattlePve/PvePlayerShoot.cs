/*
 * Runs one PvE hero's shooting. Init scales weapon damage and empties the ammo counters, and
 * OnStart finds the child transforms and creates the hero's own HP display. Aiming is automatic:
 * InIdle sets the slider value from 0 to 1 and calls Aim, which starts FireStart. FireStart turns
 * aimValue toward the nearest target and sets the slider to 2, and Update then fires and returns
 * it to 0. CreateBullet either damages an overlapping enemy at once or spawns a travelling bullet.
 * Close and Reset clear and set isEnable around a hero swap, finishing any aim still in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;

public class PvePlayerShoot : ShootBehaviour
{
    /// <summary>
    /// Damage after Init's scaling, kept so AddDamage bonuses are computed from it instead of
    /// compounding on the current value.
    /// </summary>
    private int baseDanage;

    private void Start()
    {
        OnStart();
    }

    protected override void OnStart()
    {
        // Eps gets whichever of GameController's two players is not this hero's moveBehaviour;
        // with no right player Eps is left unchanged.
        if (GameController.Instance.rightPlayer != null)
            Eps = GameController.Instance.leftPlayer != moveBehaviour ? GameController.Instance.leftPlayer : GameController.Instance.rightPlayer;
        hpPos = transform.Find("Hp").transform;
        skillPos = transform.Find("Skill").transform;
        colliders = GetComponentsInChildren<BoxCollider>();
        // Which ancestor of aimLine gets its scale reset depends on aimAction; with NoAction the
        // aimParent found here is what Aim later rotates.
        if (aimAction == AimAction.NoAction)
        {
            aimParent = GetComponentInChildren<AimParent>().transform;
            aimLine.transform.parent.parent.localScale = Vector3.one;
        }
        else
        {
            aimLine.transform.parent.localScale = Vector3.one;
        }
        firePoint = GetComponentInChildren<FirePoint>().transform;
        firePoint.transform.localPosition = hero.GetHero().FirePoint;

        aimLine.SetActive(false);
        headSpine = GetComponentInChildren<HeadSpine>().transform;
        bodySpine = GetComponentInChildren<BodySpine>().transform;
        // Both angle limits are divided by 50, e.g. an UpAngle of 100 gives an offset of 2.
        fireUpAngleOffect = playerProperty.UpAngle / 50;
        fireDownAngleOffect = playerProperty.DownAngle / 50;

        DLG = gameObject.AddComponent<Dialog>();
        DLG.heroType = hero;

        uiDisplay = Instantiate(Resources.Load<UiDisplay>("UiDisplay"), UiController.Instance.HpParent);
        uiDisplay.InitHp(operation.isLeft);

        tower = operation.isLeft ? TowerManager.Instance.LeftTower : TowerManager.Instance.RightTower;
    }

    public override void Init(Transform parent, IHeroType hero, Operation operation, int Index, params Talent[] talents)
    {
        // Runs before the lines below, which overwrite extraAttributes.addDamage with the weapon's
        // attack.
        base.Init(parent, hero, operation, Index, talents);
        extraAttributes.addDamage = HeroListInfo.Instance.graduate.weaponInfo[hero.GetHero().HeroType].Attack;
        // The graduate attack bonus is a multiplier, cast back to int: Attack 100 with atkIncrease
        // 0.2 gives 120.
        extraAttributes.addDamage = (int)(extraAttributes.addDamage * (HeroListInfo.Instance.graduate.atkIncrease + 1));

        Debug.Log(HeroListInfo.Instance.graduate.weaponInfo.ContainsKey(hero.GetHero().HeroType) + "    " + hero.GetHero().HeroType);

        baseDanage = (int)extraAttributes.addDamage;
        // Both counters start at 0; InIdle treats a capacity of 0 as no ammo limit, so the hero
        // can auto-fire before any AddBulletNum call.
        bulletCapacity = 0;
        currentBulletNum = 0;


    }

    /// <summary>
    /// Scales hp by the current rank's HPAdd and the graduate hpIncrease and refills current hp: hp
    /// 1000, HPAdd 1.5 and hpIncrease 0.1 give 1650.
    /// </summary>
    protected override void InitHp(bool isLeft)
    {
        hp = (int)(hp * Define.Fame.set[RankFameManager.Instance.CurrentRank].HPAdd * (1 + HeroListInfo.Instance.graduate.hpIncrease));
        currnetHp = hp;
    }


    /// <summary>
    /// Each call raises capacity by one up to 24 and loads one bullet, never past capacity; once
    /// capacity is above 0, InIdle needs a loaded bullet to auto-fire.
    /// </summary>
    public void AddBulletNum()
    {
        bulletCapacity++;
        bulletCapacity = Mathf.Min(bulletCapacity, 24);

        currentBulletNum++;
        currentBulletNum = Mathf.Min(currentBulletNum, bulletCapacity);
        uiDisplay.SetBulletNum(bulletCapacity);
        uiDisplay.SetBulletImage(currentBulletNum);
    }

    /// <summary>
    /// Heals 30% of max hp, truncated and capped: hp 1000 at 800 goes to 1100, then back to 1000.
    /// </summary>
    public void AddHp()
    {
        currnetHp += (int)(hp * 0.3f);
        currnetHp = Mathf.Min(currnetHp, hp);
        uiDisplay.SetHeamal(currnetHp / hp);
    }

    float add;
    /// <summary>
    /// Bonuses add rather than compound: three calls give add 0.3, so a baseDanage of 120 becomes
    /// 156.
    /// </summary>
    public void AddDamage()
    {
        add += 0.1f;
        extraAttributes.addDamage = baseDanage * (1 + add);
    }

    /// <summary>
    /// Multiplies by 1.05 on each call, so bonuses compound: two calls give 1.1025 times the start
    /// value.
    /// </summary>
    public void AddFireSpeed()
    {
        extraAttributes.fireSpeed *= 1.05f;
    }

    /// <summary>
    /// The slider overrides are empty, so slider input does nothing here; aiming runs through
    /// InIdle, Aim and FireStart.
    /// </summary>
    public override void GetAimSliderValue(float value)
    {

    }

    public override void OnSliderDown()
    {
    }

    public override void OnSliderUp()
    {
    }

    public override void OnTakeDamage(float damage, bool ishit, bool ishead, Define.ServerFire fire, bool igonre)
    {
        // A hero already at 0 hp returns at once, so Die and the swap run only on the hit that
        // takes hp to 0 or below.
        if (currnetHp <= 0)
        {
            return;
        }
        isHead = ishead;
        currnetHp -= (int)damage;
        UiController.Instance.DisplayDataShow(operation.isLeft, headSpine.position, "-" + (int)damage);
        uiDisplay.ReduceHaemal(currnetHp / hp);

        // On death hp is clamped to 0, Die runs and moveBehaviour swaps heroes; the head sound and
        // Hit play only when the hero survives.
        if (currnetHp <= 0)
        {
            currnetHp = 0;
            Die();
            moveBehaviour.ExChangeHeroByDie();
        }
        else
        {
            if (ishead)
            {
                SoundManager.instance.Play(heroSkin.HeadHitSound);
            }

            if (ishit)
            {
                Hit();
            }
        }

        // Runs on every hit that gets this far, lethal or not, and isHead is cleared after it.
        ResetTalent(TalentType.Hit);
        isHead = false;
    }


    protected override void Update()
    {
        base.Update();
        // FireStart sets 2 once aiming ends; firing and going back to 0 lets InIdle start the next
        // cycle.
        if (slider == 2)
        {
            Fire();
            slider = 0;
            aimLine.SetActive(false);
        }
    }
    protected override void InIdle()
    {
        base.InIdle();
        // Auto-aim needs no aim in progress, a boss or enemy, a loaded bullet or no ammo limit,
        // and isEnable false.
        if (slider == 0)
        {
            if (EnemyManager.Instance.Boss != null || EnemyManager.Instance.enemyGroup.Count > 0)
            {
                if (currentBulletNum > 0 || bulletCapacity == 0)
                {
                    if (!isEnable)
                    {
                        SetSliderValue(1);
                        Aim();
                    }
                }
            }
        }
    }

    public override void Aim()
    {
        // The aim pose is applied only when canNotAim is true; the aim line also needs
        // canNotAimLineShow and isEnable.
        if (canNotAim)
        {
            aimValue = Mathf.Clamp(aimValue, playerProperty.MinAimValue, playerProperty.MaxAimValue);
            moveBehaviour.StateChange(PlayerState.Aim);

            if (!animator.GetBool("Collimation"))
                animator.SetBool("Collimation", true);

            animator.SetFloat("Aim", aimValue);

            if (moveBehaviour.canNotAimLineShow && isEnable)
                aimLine.SetActive(true);

            if (aimAction == AimAction.NoAction)
            {
                aimParent.eulerAngles = GetFireAngle(aimValue);
            }
        }
        if (!isEnable)
        {
            StartCoroutine("FireStart");
        }
    }

    IEnumerator FireStart()
    {
        // Waits 0.3 s, then until animator layer 0 is in the AimBlend Tree 0 state.
        yield return new WaitForSeconds(0.3f);
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName("AimBlend Tree 0"))
        {
            yield return null;
        }
        // Read once, so the angle reference stays fixed for the whole loop.
        var right = firePoint.right.normalized;
        while (true)
        {
            //先获取最近的怪物
            var enemyList = EnemyManager.Instance.enemyGroup;
            // The boss is the default target, with distance 1000000 when absent; an enemy replaces
            // it only when strictly closer, so ties keep the boss.
            Transform target = EnemyManager.Instance.Boss != null ? EnemyManager.Instance.Boss.transform : null;
            //获取Boss与炮口的距离
            var distance = EnemyManager.Instance.Boss != null ? Vector3.Distance(EnemyManager.Instance.Boss.transform.position, firePoint.position) : 1000000;
            foreach (var e in enemyList)
            {
                var tarDistance = Vector3.Distance(e.transform.position, firePoint.position);
                //判断怪物是否比Boss近
                if (distance > tarDistance)
                {
                    distance = tarDistance;
                    target = e.transform;
                }
            }
            var tarValue = 0f;
            if (target != null)
            {
                var truePos = target.position;
                truePos.z = firePoint.position.z;
                // Angle between the stored right direction and the line from target to fire point,
                // z flattened; GetAimValue also gets whether the target is above.
                var angle = Mathf.Acos(Vector3.Dot(right, (firePoint.position - truePos).normalized)) * Mathf.Rad2Deg;
                tarValue = GetAimValue(angle, (target.position.y - firePoint.position.y) > 0);
                if (tarValue < playerProperty.MinAimValue)
                    tarValue = playerProperty.MinAimValue;
                // A target at or right of the hero ends the loop without turning, so the shot uses
                // the current aim.
                if (target.position.x >= transform.position.x)
                    break;
            }
            else
            {
                break;
            }

            // Steps aimValue toward the target at 60 units per second, one unit per frame at 60
            // fps, snapping once within 0.1.
            var normal = Mathf.Sign(tarValue - aimValue);

            aimValue += normal * 60 * Time.deltaTime;
            animator.SetFloat("Aim", aimValue);
            if (Mathf.Abs(tarValue - aimValue) <= 0.1f)
            {
                aimValue = tarValue;
                animator.SetFloat("Aim", tarValue);
                break;
            }
            yield return null;
        }
        // Every way out of the loop hands over to Update, which fires.
        SetSliderValue(2);
    }

    public override void CreateBullet()
    {
        // playerHeight held the y of the last shot, so this gives the height moved since then,
        // which is added to FirePoint; the last statement stores the current y again.
        playerHeight = transform.position.y - playerHeight;
        FirePoint.z = 0;
        FirePoint.y += playerHeight;
        if (bulletSkin.FireEffect != null)
            GenericityPool<Effect>.GetGameObject(bullet.BulletUrl, bulletSkin.FireEffect, FirePoint, operation.GetEffectEuler(FireAngle)).Play(null);
        bool isHit = false;
        List<Enemy> enemyList = EnemyManager.Instance.enemyGroup;
        Enemy emy = null;
        // Hitscan: the first enemy in list order within width on x and heigh on y of the fire
        // point is hit at once, e.g. an enemy at x 10 with width 2 is hit from x 11.5; otherwise a
        // bullet is spawned.
        foreach (var item in enemyList)
        {
            if (Mathf.Abs(FirePoint.x - item.transform.position.x) < item.width)
            {
                if (Mathf.Abs(FirePoint.y - item.transform.position.y) < item.heigh)
                {
                    emy = item;
                    isHit = true;
                    break;
                }
            }
        }
        if (isHit)
        {
            emy.TakeDamage(extraAttributes.addDamage);
            GenericityPool<Effect>.GetGameObject("Effect/Monster", "Monster_Hit", FirePoint, Quaternion.identity).Play(null, 1);
        }
        else
        {
            Singleton<BulletManager>.Instance.CreateBullet(bullet.BulletUrl, bulletSkin.BulletSKIN, FirePoint, operation.GetBulletEuler(FireAngle)).Fire(this);
        }
        playerHeight = transform.position.y;
    }

    /// <summary>
    /// 关闭玩家
    /// </summary>
    public override void Close()
    {
        isEnable = false;
        // An aim still running is moved to 2, so Update fires that pending shot.
        if (slider == 1)
        {
            //结束滑条运动
            SetSliderValue(2);
        }
        currentPlayerState = moveBehaviour.GetPlayerState();
        aimLine.SetActive(false);
        currentPlayerState = PlayerState.Idle;
    }

    /// <summary>
    /// 重置玩家
    /// </summary>
    public override void Reset()
    {
        isEnable = true;
        moveBehaviour.playerOperationPanel.Init(moveBehaviour);
        moveBehaviour.playerOperationPanel.Break();
        if (slider == 1)
        {
            //结束滑条运动
            SetSliderValue(2);
        }
        // Restores currentPlayerState, which Close sets to Idle.
        moveBehaviour.StateChange(currentPlayerState);
        haemalStrand.ChangeIcon(hero.GetHero().HeroType);
    }
}
