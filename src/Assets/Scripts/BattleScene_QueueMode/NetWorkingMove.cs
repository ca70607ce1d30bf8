/*
 * Drives a networked player's tower in queue-mode battles: height, move energy, direction and hero
 * HP are read from the server's battle info every frame rather than simulated locally. Touch, key
 * and button input for moving, sliding, skills, wrath and hero switching becomes Net_out commands,
 * some resent every 0.3 s until the order list confirms them. Net_in events for exchange, skill,
 * bones, hits, tower buffs and effects are filtered by side and stored in flags or locked
 * collections, which Update then applies to heroes, bullets and UI. SetInitPosition must run
 * first: it builds operation, heroList and Hp, then calls OnStart, which subscribes the handlers.
 */
using System.Collections;
using System.Collections.Generic;
using PVPServer.share.Logic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 联网玩家 移动脚本
/// </summary>
public class NetWorkingMove : MoveBehaviour
{
    #region 属性

    /// <summary>
    /// Active hero's shoot component cast to its networked type; it is recast after every hero
    /// change so hits reach the hero now on the tower.
    /// </summary>
    private NetWorkingShoot netWorkingShoot;

    /// <summary>
    /// Static, so shared by every instance: the right side sets it when a hero dies with others
    /// left, and Update then runs the death switch and clears it together with
    /// NetWorkingShoot.IsChange.
    /// </summary>
    public static bool IsDieFinished = false;

    /// <summary>
    /// 保存骨头
    /// </summary>
    private Queue<Define.Bones> bones = new Queue<Define.Bones>(); 

    /// <summary>
    /// 保存服务器
    /// </summary>
    private List<NetTowerBuff> towerBuffList = new List<NetTowerBuff>();

    private List<Define.EffShow> effectShowList = new List<Define.EffShow>();

    /// <summary>
    /// Set when a slide command is sent; OnFixedUpdate clears it once the server tower reports
    /// stopped, which also resets move and silences audio.
    /// </summary>
    private bool isSlied;

    private WrathBtn wrathBtn;

    /// <summary>
    /// Reused position whose y is overwritten every fixed step from the server height; x and z keep
    /// the values captured at the end of OnStart.
    /// </summary>
    private Vector3 currentHeight;

    public class HitResults
    {
        public Define.HitResult hit;
        public bool left;
    }

    /// <summary>
    /// Hits filled by OnHit under a lock and drained in Update; each entry's left holds this
    /// instance's side, not the side the event carried.
    /// </summary>
    public List<HitResults> ServerHits = new List<HitResults>();

    public bool isMoveUse = true;

    /// <summary>
    /// 是否切换
    /// </summary>
    private bool isChangeHero = false;

    public bool isSkill;

    private int serverTowerBuff;

    private float lasth;

    /// <summary>
    /// 战斗信息
    /// </summary>
    [HideInInspector]
    public Define.BattleInfo BattleInfo
    {
        // Picks the left or right battle info held in CrossScene by this player's side, so each
        // read sees the latest server state.
        get { return operation.isLeft ? CrossScene.LeftInfo : CrossScene.RightInfo; }
    }

    /// <summary>
    /// Last observed tower direction; the left side redraws the move sprite only when IsMovingUp
    /// changes from this value.
    /// </summary>
    private bool lastDirection = false;

    /// <summary>
    /// Round at which HP sync was last accepted; Update compares it with
    /// CrossScene.CurrentRoundIndex before applying damage.
    /// </summary>
    private int currentRoundIndex = 0;

    /// <summary>
    /// One marker per hero, all created as -1; a -1 marker lets the next HP mismatch be applied
    /// through OnTakeDamage.
    /// </summary>
    private List<int> Hp;

    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    protected override void OnStart(ShootBehaviour sb)
    {
        isSkill = false;

       isSlied = false;
       base.OnStart(sb);

       // The MP cost effect is created from Resources, parented under the UI root without keeping
       // world position, and hidden until used.
       mpConsume = Instantiate<MpConsume>(Resources.Load<MpConsume>("Effect/UI_eff/MpConsume"));
       mpConsume.transform.SetParent(UiController.Instance.transform, false);
       mpConsume.gameObject.SetActive(false);

       Mytransform = transform;
       maxHeigh = sb.playerProperty.TowerMax;
       minHeigh = sb.playerProperty.TowerMin;
       moveEnergyNum = sb.playerProperty.MoveEnegy;
       audioSource = GetComponent<AudioSource>();
        //初始化高度
       height = BattleInfo.Height / 100.0f;
       // Server height is stored in hundredths: a height of 250 places the tower at y 2.5.
       Vector3 v = transform.position;
       v.y = height;
       transform.position = v;
       canNotHit = true;
        //关闭Shoot类的脚本，需要shoot协程判断才能运行
       shootBehaviourEnabled = false;
        //重置移动
       operation.move = 0;
       // Movement is reset before ReStart so no earlier move state survives into the new round.
       operation.clientMove = false;
       ReStart(sb);
       // Captured after ReStart, so the x and z that every later fixed step keeps are the ones
       // ReStart leaves.
       currentHeight = transform.position;
       currentMoveEnergy = BattleInfo.Energy;

       // Seeded from the server tower at its start time, so the first fixed step redraws the
       // sprite only if the direction has really changed.
       lastDirection = operation.battleInfo.tower.IsMovingUp(operation.battleInfo.StartTime);
       currentRoundIndex = CrossScene.CurrentRoundIndex;


       // Exchange, skill, bones and hit handlers are subscribed on both sides; each handler checks
       // the side itself.
       Net_in.OnExchange += OnExChangeHeroByCommand;
        //技能效果
       Net_in.OnCastSkill += OnCastSkill;
        //骨头
       Net_in.OnBones += OnBones;
        //命中
       Net_in.OnHit += OnHit;

        // Effect and tower buff handlers are subscribed only by the left instance and do not
        // filter by side, so that instance handles them for both towers; the wrath button is
        // left-side UI as well.
        if (operation.isLeft)
        {
            //增益效果
            Net_in.OnEff += OnEffect;
            //塔的
            Net_in.OnTowerBuff += OnTowerBuff;
            //右下怒气按钮
            wrathBtn = UiController.Instance.transform.Find("LeftButtonGroup/Wrath").GetComponent<WrathBtn>();
            wrathBtn.Init(this);
            wrathBtn.AddBtnEvent(OnWrathBtnClick);
        }

    }

    /// <summary>
    /// Builds one avatar per hero, adds a NetWorkingShoot, attaches its weapon and initializes it
    /// with this tower, the shared operation, its index and talents[i], so talents needs an entry
    /// for each hero; only hero 0 stays active.
    /// </summary>
    public override void SetInitPosition(IHeroType[] hero, Transform energyPos, float energySpacing, bool isLeft,
        params Talent[][] talents)
    {
        // Must come first, because every shoot component's Init receives this operation.
        InitOperation(isLeft);
        heroNum = hero.Length;
        Hp = new List<int>();
        for (int i = 0; i < heroNum; i++)
        {
            var heroName = hero[i].GetHero().HeroType.ToString();
            AvatarSystem.Instance.InitHeroAvatar(heroName, heroName + "All", hero[i].heroSkin);
            var heroObj = AvatarSystem.Instance.Target.gameObject;
            var newShootBehaviour = heroObj.AddComponent<NetWorkingShoot>();
            AvatarSystem.Instance.Target.AddWeapon(heroName, hero[i].bulletSkin);
            //将英雄数据，塔Transform和操作数据，和英雄天赋传入Shoot类
            newShootBehaviour.Init(transform, hero[i], operation, i, talents[i]);
            heroList.Add(newShootBehaviour);
            Hp.Add(-1);
            if (i > 0)
            {
                newShootBehaviour.gameObject.SetActive(false);
                newShootBehaviour.enabled = false;
            }
            else if(operation.isLeft)
            {
                UiController.Instance.LeftSkillBtn.SetSkillIcon(heroName);
            }
        }
        // ls counts heroes still alive; ExChangeHeroByDie decrements it and ends the match at
        // zero.
        ls = hero.Length;
        shootBehaviour = heroList[0];

        netWorkingShoot = (NetWorkingShoot) shootBehaviour;

        currentHeroIndex = 0;
        lastHeroIndex = currentHeroIndex;


        OnStart(shootBehaviour);
        Singleton<TalouEnergyManager>.Instance.CreateTalouEnergy(
            isLeft ? UiController.Instance.leftEneryPos : UiController.Instance.rightEneryPos, moveEnergyNum,
            energySpacing, isLeft);

        if (isLeft)
        {
            UiController.Instance.leftPlayerOperation.Init(this);
            UiController.Instance.leftMoveButton.AddDownListen(IosOrAndroidMove, false, true);
            UiController.Instance.leftMoveButton.AddExitListen(IosOrAndroidMoveStop, true);
        }
        WaitReady();
    }

    /// <summary>
    /// 初始化键位
    /// </summary>
    private void InitOperation(bool isLeft)
    {
        //左使用左Ctrl、J、K键
        if (isLeft)
        {
            operation = new Operation(KeyCode.LeftControl, KeyCode.J, KeyCode.K, isLeft);
            hitPanel = UiController.Instance.LeftHitPanel;
            criticalPanel = UiController.Instance.LeftCriticalPanel;
            UiController.Instance.LeftSkillBtn.AddListener(OnHeroSkillBtnClick);
            playerOperationPanel = UiController.Instance.leftPlayerOperation;
            playerOperationPanel.Init(this);
        }
        //右使用右Ctrl和左右方向键
        else
        {
            operation = new Operation(KeyCode.RightControl, KeyCode.RightArrow, KeyCode.LeftArrow, isLeft);
            hitPanel = UiController.Instance.RightHitPanel;
            criticalPanel = UiController.Instance.RightCriticalPanel;
            // In the networking scene the right tower belongs to the remote player, so it is
            // marked as not a local player.
            if (GameController.Instance.currentScene == "networking")
            {
                isPlayer = false;
            }
        }
    }

    /// <summary>
    /// 发动技能
    /// </summary>
    private void OnHeroSkillBtnClick()
    {
        Debug.LogError("OnHeroSkillBtnClick");
        // A skill is requested only when the hero allows it and no hero switch is pending; the
        // effect itself waits for the server reply in OnCastSkill.
        if (shootBehaviour.IsTriggerSkill() && !isChangeHero)
        {
            isTriggerSkill = true;
            StartCoroutine(UseHeroSkill());
        }
    }

    /// <summary>
    /// 愤怒按钮响应
    /// </summary>
    private void OnWrathBtnClick()
    {
        // Wrath is sent only at 100 or more, and only by the left side.
        if (BattleInfo.Wrath < 100)
        {
            return;
        }
        if (operation.isLeft)
        {
            Net_out.Wrath();
        }
    }


    public bool isTriggerSkill;
    /// <summary>
    /// Sends the skill with the current aim, waits 0.3 s and stops once CheckOrderList confirms the
    /// returned id or after three sends; if nothing is confirmed, three requests go out over about
    /// 0.9 s.
    /// </summary>
    IEnumerator UseHeroSkill()
    {
        int id = -1;
        int count = 0;
        while (!Net_out.CheckOrderList(id) && count < 3)
        {
            count++;
            id = Net_out.Skill(shootBehaviour.aimValue);
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// 设置当前的移动值 服务器返回的数值
    /// </summary>
    /// <param name="value"></param>
    protected override void OnSetCurrentMoveEnergy(int value)
    {
        //当值改变时才会执行以下代码
        if (currentmoveEnergy != value)
        {
            // The value is stored before the range check, so a value above moveEnergyNum is kept
            // but skips the energy UI and the OnChangeEnergy event.
            currentmoveEnergy = value;
            if (currentmoveEnergy > moveEnergyNum)
            {
                return;
            }
            Singleton<TalouEnergyManager>.Instance.ChangeEnergy(operation.isLeft, currentMoveEnergy);
            //角色事件触发
            if (OnChangeEnergy != null)
            {
                OnChangeEnergy(currentMoveEnergy);
            }
        }
    }

    /// <summary>
    /// 没用
    /// </summary>
    public override void StartRecoverEnergy()
    {
        // Decrements the stop counter and clamps it at zero; reaching zero triggers nothing here.
        stopRecover--;
        if (stopRecover == 0)
        {
           
        }
        else if (stopRecover < 0)
        {
            stopRecover = 0;
        }
    }

    protected override void OnFixedUpdate()
    {
        if (!GameController.Instance.isStart)
        {
            return;
        }
        // Snaps the tower to the server height every fixed step, so local movement never drifts
        // from it.
        currentHeight.y = BattleInfo.Height/100.0f;
        transform.position = currentHeight;
        if (operation.isLeft && lastDirection != operation.battleInfo.tower.IsMovingUp(operation.battleInfo.StartTime))
        {
            lastDirection = operation.battleInfo.tower.IsMovingUp(operation.battleInfo.StartTime);
            UiController.Instance.SetMoveSprite(true, lastDirection);
        }

        // Energy is copied from the server each step; -1 is logged with the energy data dumped as
        // JSON.
        currentMoveEnergy = BattleInfo.Energy;
        if (currentMoveEnergy == -1)
        {
            Debug.LogError(Define.Json.GetJson(BattleInfo.energy));
        }

        // End of a slide: once the server tower has stopped, movement and audio stop, and a
        // pending reload resumes after the Idle trigger is cleared.
        if (isSlied && BattleInfo.tower.IsStoped(BattleInfo.StartTime))
        {
            operation.move = 0;
            audioSource.enabled = false;

            if (shootBehaviour.isReload)
            {
                shootBehaviour.animator.ResetTrigger("Idle");
                shootBehaviour.PrepareReload();
            }

            isSlied = false;
        }
        if (operation.isLeft && currentMoveEnergy < moveEnergyNum && operation.move == 0 && !isStopRecoverEnergy && BattleInfo.energy.Recover == 0)
        {
        }
    }

    #region 服务器指令

    /// <summary>
    /// 外人不用管的调用
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            // Debug key: requests a switch to a random index 0 to 2, since the integer
            // Random.Range excludes its upper bound.
            ExChangeHeroByCommand(Random.Range(0, 3));
        }

        //切换英雄
        if (serverExChangeHero)
        {
            if (switchBtn != null)
            {
                switchBtn.SetSelectBtn(currentHeroIndex);
            }
            // The hero being left is put on cooldown before the switch coroutine starts, while
            // lastHeroIndex still names it.
            StatisticsExChangeHeroCD(lastHeroIndex);
            StartCoroutine(OnExChangeHero(currentHeroIndex));
            serverExChangeHero = false;
        }
        if (serverCastSkill)
        {
            Debug.LogError("serverCastSkill" + serverCastSkill);
            // Applies the skill the server accepted, then clears it and the local trigger flag;
            // isSkill stays set, so OnCastSkill accepts no further skill until OnStart clears it.
            shootBehaviour.OnHeroSkillBtnClick(serverSkill);
            serverSkill = null;
            serverCastSkill = false;
            isTriggerSkill = false;
        }
        // Bones, tower buffs, hits and effects are only added by the network handlers under these
        // same locks and are drained here in Update.
        lock (bones)
        {
            if (bones.Count > 0)
            {
                for (int i = 0; i < bones.Count; i++)
                {
                    FightRemindManager.Instance.CreateFightRemind(bones.Dequeue(), operation.isLeft);
                }
            }
        }
        lock (towerBuffList)
        {
            if (towerBuffList.Count > 0)
            {
                for (int i = 0; i < towerBuffList.Count; i++)
                {
                    var buff = towerBuffList[i];
                    if (buff == null)
                    {
                        continue;
                    }
                    if (buff.IsCreate)
                    {
                        // The buff icon goes to the local player's side when buff.isLeft equals
                        // CrossScene.isLeft; a buff that is not a creation deletes the icon with
                        // its ID.
                        TowerManager.Instance.GenerateBuffIcon(buff.isLeft == CrossScene.isLeft, buff);
                    }
                    else
                    {
                        TowerManager.Instance.DeleteTowerBuff(buff.ID);
                    }
                }
                towerBuffList.Clear();
            }
        }
        lock (ServerHits)
        {
            // Hits wait while a switch is pending so they land on the new hero; the death switch
            // clears whatever is still queued.
            if (ServerHits.Count > 0 && !isChangeHero)
            {
                for (int i = 0; i < ServerHits.Count; i++)
                {
                    Singleton<BulletManager>.Instance.DestroyBullet(ServerHits[i].hit);
                    // Every hit removes its bullet; only a hit with a Break value plays the hit
                    // reaction and is stored on the current hero.
                    if (ServerHits[i].hit.Break != null)
                    {
                        netWorkingShoot.Hit();
                        netWorkingShoot.hitResult = ServerHits[i].hit;
                    }
                }
                ServerHits.Clear();
            }
        }        
        // Only the right side defers its death switch to this point, through the static flag set
        // in ExChangeHeroByDie.
        if (IsDieFinished && NetWorkingShoot.IsChange && !operation.isLeft)
        {
            StartCoroutine(OnExChangeHeroByDie());// 死亡死亡切换英雄
            IsDieFinished = false;
            NetWorkingShoot.IsChange = false;
        }

        if (Input.GetKeyDown(KeyCode.R) && !operation.isLeft) {
            netWorkingShoot.Hit();
            ServerHits.Clear();
        }

        lock (effectShowList)
        {
            if (effectShowList.Count > 0)
            {
                for (int i = 0; i < effectShowList.Count; i++)
                {
                    EffectManager.Instance.DealEffect(effectShowList[i].isLeft, effectShowList[i]);
                }
                effectShowList.Clear();
            }
        }

        // Syncs the active hero's HP to the server value while it is alive and no switch is
        // pending. In the same round a -1 marker applies the server HP through OnTakeDamage when
        // the hero type matches, for example a shown 80 and a server 60 gives OnTakeDamage(60); a
        // marker equal to the server HP is reset to -1. After a round change the new round is
        // adopted only once the server HP is above zero.
        if ((int)shootBehaviour.currnetHp != BattleInfo.herolist[currentHeroIndex].HP && !shootBehaviour.isDie && !isChangeHero)
        {
            //当回合数据没有更新时
            if (currentRoundIndex == CrossScene.CurrentRoundIndex)
            {
                //设定了hp都会执行一次
                if (Hp[currentHeroIndex] == -1)
                {
                    if (shootBehaviour.hero.GetHero().HeroType == BattleInfo.herolist[currentHeroIndex].type)
                    {
                        netWorkingShoot.OnTakeDamage(BattleInfo.herolist[currentHeroIndex].HP, null);
                    }
                }
                else if (BattleInfo.herolist[currentHeroIndex].HP == Hp[currentHeroIndex])
                {
                    Hp[currentHeroIndex] = -1;
                }
            }
            else
            {
                if (BattleInfo.herolist[currentHeroIndex].HP > 0)
                {
                    currentRoundIndex = CrossScene.CurrentRoundIndex;
                }
            }
        }
    }

    /// <summary>
    /// 服务器更改英雄
    /// </summary>
    /// <param name="left"></param>
    /// <param name="index"></param>
    private void OnExChangeHeroByCommand(bool left, int index)
    {
        // Ignores the other side's exchanges and a switch to the hero already active.
        if (left == operation.isLeft)
        {
            if (currentHeroIndex == index)
            {
                return;
            }
            // The outgoing hero's marker is reset so its HP syncs again when it returns; Update
            // performs the switch itself.
            Hp[currentHeroIndex] = -1;
            currentHeroIndex = index;
            serverExChangeHero = true;
        }
    }
    bool serverExChangeHero = false;
    bool serverCastSkill = false;
    private Define.Skill serverSkill;

    /// <summary>
    /// 服务器技能响应
    /// </summary>
    /// <param name="left"></param>
    /// <param name="skill"></param>
    private void OnCastSkill(bool left, Define.Skill skill)
    {
        if (left == operation.isLeft)
        {
            // Only the first skill is accepted while a previous one is still held or isSkill is
            // set.
            if(!serverCastSkill && !isSkill)
            {
                isSkill = true;
                serverCastSkill = true;
                serverSkill = skill;
            }
        }
    }

    private void OnHit(bool left, Define.HitResult hit)
    {
        // Only hits whose side flag differs from this tower's side are queued here.
        if (operation.isLeft != left)
        {
            lock (ServerHits)
            {
                ServerHits.Add(new HitResults { hit = hit, left = operation.isLeft });
            }
        }
    }

    /// <summary>
    /// 骨头响应
    /// </summary>
    /// <param name="isLeft"></param>
    /// <param name="bones"></param>
    private void OnBones(bool isLeft, Define.Bones bones)
    {
        if (isLeft == operation.isLeft)
        {
            lock (this.bones)
            {
                this.bones.Enqueue(bones);
            }
        }
    }

    /// <summary>
    /// 塔响应
    /// </summary>
    /// <param name="buff"></param>
    private void OnTowerBuff(NetTowerBuff buff)
    {
        lock (towerBuffList)
        {
            towerBuffList.Add(buff);
        }
    }

    /// <summary>
    /// 积累buff响应
    /// </summary>
    /// <param name="left"></param>
    /// <param name="eff"></param>
    private void OnEffect(bool left, List<Define.EffShow> eff)
    {
        for (int i = 0; i < eff.Count; i++)
        {
            // Each effect is stamped with the side from the event before it is queued, because the
            // left instance handles effects for both sides.
            eff[i].isLeft = left;
            lock (effectShowList)
            {
                effectShowList.Add(eff[i]);
            }
        }      
    }

    #endregion

    public override void Resurgence()
    {
    }

    /// <summary>
    /// 英雄转换
    /// </summary>
    /// <param name="index">英雄下标索引</param>
    public override void ExChangeHeroByCommand(int index)
    {
        // A switch request is refused with a sound when there is at most one hero, the current
        // hero forbids switching, energy is below exChangeConsume, the target is marked in
        // isExChangeDown, dead or already active, or a switch is pending.
        if (ls <= 1 || !shootBehaviour.isExChangeEnable || currentMoveEnergy < exChangeConsume || isExChangeDown[index] || heroList[index].isDie || currentHeroIndex == index || isChangeHero)
        {
            SoundManager.instance.Play("noBtn01");
            return;
        }
        //发送切换命令上来
        isChangeHero = true;
        isExChangeDown[index] = true;
        Net_out.Exchange(index);
    }

    /// <summary>
    /// 转换英雄
    /// </summary>
    /// <param name="index"></param>
    IEnumerator OnExChangeHero(int index)
    {
        // Waits for the base switch coroutine, then recasts the new shoot component and releases
        // the switch lock.
        yield return ExChangeHero(index); 
        netWorkingShoot = (NetWorkingShoot)shootBehaviour;
        isChangeHero = false;
    }

    /// <summary>
    /// 死亡换英雄
    /// </summary>
    public override void ExChangeHeroByDie()
    {
        // TempDead3v3 may then set ls to zero, so that death counts as the whole team falling.
        ls--;
        TempDead3v3(isDead3v3Enabled);
        if (switchBtn != null)
        {
            switchBtn.SetBtnDieState(currentHeroIndex);
        }
        // The left side switches at once; the right side only raises the static flag, and Update
        // starts the same coroutine.
        if (ls > 0)
        {
            if (!operation.isLeft)
            {
                IsDieFinished = true;                
            }
            else
            {
                StartCoroutine(OnExChangeHeroByDie());
            }
        }
        else
        {
            // With no heroes left, the Reward scene reports a loss, while the two battle scenes
            // set isDeadAll.
            if (GameController.Instance.currentScene == "Reward")
            {
                RewardManager.Instance.Lose();
            }
            else if (GameController.Instance.currentScene == "daytime_nobody" ||
                GameController.Instance.currentScene == "networking")
            {
                isDeadAll = true;
            }
            print("全部阵亡");
        }
    }

    IEnumerator OnExChangeHeroByDie()
    {
        isChangeHero = true;       
        // Waits on the base switch coroutine with these arguments, then resets the new hero's HP
        // marker and marks its index in isExChangeDown.
        yield return ExChangeHero(2.0f, 0);
        Hp[currentHeroIndex] = -1;
        isExChangeDown[currentHeroIndex] = true;        
        netWorkingShoot = (NetWorkingShoot)shootBehaviour;
        // Hits queued against the dead hero are dropped so they do not damage its replacement.
        ServerHits.Clear();
        isChangeHero = false;
    }

    /// <summary>
    /// 临时给3v3换人的方法
    /// </summary>
    /// <param name="isEnabled"></param>
    private void TempDead3v3(bool isEnabled)
    {
        if (isEnabled)
        {            
            // When enabled, any single death drops the living count to zero.
            ls = 0;
        }
    }

    #region 网络移动命令发送
    /// <summary>
    /// android和iOS移动函数
    /// </summary>
    protected override void IosOrAndroidMove()
    {
        base.IosOrAndroidMove();

        // A hero with negative HP cannot move.
        if (shootBehaviour.currnetHp < 0)
        {
            return;
        }
        //按住一直向上移动
        if (isMoveEnabled && !recordHit && !isHit)
        {
            // move 1 means rising and 2 sliding; a press starts rising when energy covers
            // consumeEnergyOnce and the tower is not already rising, and running out of energy
            // while rising turns into a slide.
            if (currentMoveEnergy >= consumeEnergyOnce && operation.move != 1)
            {
                operation.move = 1;
                audioSource.enabled = true;
                StartCoroutine(OnMove(true));
            }
            else if (currentMoveEnergy < consumeEnergyOnce && operation.move == 1)
            {
                Debug.Log(operation.move + "-----------" + (currentMoveEnergy < consumeEnergyOnce));
                operation.move = 2;
                isSlied = true;
                StartCoroutine(OnMove(false));
            }
        }
    }

    /// <summary>
    /// android和iOS停止移动函数
    /// </summary>
    protected override void IosOrAndroidMoveStop()
    {
        base.IosOrAndroidMoveStop();

        if (recordHit)
        {
            recordHit = false;
        }

        // Releasing while rising sends a slide; release in any other state only clears recordHit.
        if (operation.move == 1)
        {
            operation.move = 2;
            isSlied = true;
            StartCoroutine(OnMove(false));
        }
    }

    /// <summary>
    /// Resends Move or Slide every 0.3 s until CheckOrderList confirms the id; count rises only for
    /// Move, so a move stops after three sends while a slide keeps resending until confirmed.
    /// </summary>
    IEnumerator OnMove(bool ismove)
    {
        int id = -1;
        int count = 0;
        while (!Net_out.CheckOrderList(id) && count < 3)
        {
            if (ismove)
            {
                count++;
                id = Net_out.Move();
            }
            else
            {
                id = Net_out.Slide();
            }          
            yield return new WaitForSeconds(0.3f);
        }
    }
    #endregion
}
