/*
 * Mirrors a networked player's aiming, firing and health on the client from server messages. Start
 * registers handlers for start-aim, aim-value and fire events; each handler checks the side and
 * isEnable, then only sets flags or queues ServerFire entries. Update applies those flags each
 * frame: it scales the aim line, moves the animator's Aim value toward the server value and, once
 * canFire is armed and a fire is queued, starts the fire animation. CreateBullet spawns one bullet
 * from the head of serverFireList and removes it, and FireEnd clears what remains. The inherited
 * slider field tracks the input stage: 0 released, 1 aiming, 2 fired.
 */
using Define;
using PVPServer.share.Logic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NetWorkingShoot : ShootBehaviour
{
    private NetWorkingMove netWorkingMove;

    [HideInInspector]
    public bool once = false;

    private GameObject winRes;

    public string whichPlayer;
    /// <summary>
    /// Backing field for data; it is public, so it can also be assigned from outside.
    /// </summary>
    public RawRole data_;

    /// <summary>
    /// Looks up the role entry by the hero's type on first read; every later read returns that
    /// cached entry.
    /// </summary>
    public RawRole data
    {
        get
        {
            if (data_ == null)
            {
                data_ = Data.RawRole[hero.GetHero().HeroType];
            }
            return data_;
        }
    }

    public LineRenderer AimLineRenderer;

    /// <summary>
    /// 子弹列表
    /// </summary>
    [SerializeField]
    public List<ServerFire> serverFireList;

    /// <summary>
    /// 射线开始 派发
    /// </summary>
    private bool serverAimStart = false;

    /// <summary>
    /// 瞄准开始
    /// </summary>
    private bool serverAim = false;

    /// <summary>
    /// 瞄准
    /// </summary>
    private float serverAimValue;

    /// <summary>
    /// 可以发射
    /// </summary>
    public bool canFire = false;

    /// <summary>
    /// 发射时间ClientBegin;
    /// </summary>
    public float fireBeginTime { get; private set; }

    /// <summary>
    /// ServerEvents;
    /// </summary>
    public HitResult hitResult;

    /// <summary>
    /// The next shot to play is the head of the queue; an empty queue is logged and gives null, so
    /// WaitFire checks Count before reading this.
    /// </summary>
    public ServerFire fire
    {
        get
        {
            //当发射出现误差
            if (serverFireList.Count == 0)
            {
                Debug.LogError("没有收到发射命令");
                return null;
            }
            return serverFireList[0];
        }
    }

    private int heroIndex;

    /// <summary>
    /// 辅助线开始
    /// </summary>
    public Aim aim { get; private set; }

    /// <summary>
    /// OnStart runs before the list and line renderer are created. RegisterServerEvent runs last,
    /// so a handler never finds serverFireList null.
    /// </summary>
    private void Start()
    {
        OnStart();

        serverFireList = new List<ServerFire>();

        // This renderer draws the simulated curved path in AimLine and borrows its material from
        // the straight aimLine mesh.
        AimLineRenderer = gameObject.AddComponent<LineRenderer>();
        AimLineRenderer.enabled = false;
        AimLineRenderer.startWidth = 0.1f;
        AimLineRenderer.endWidth = 0.1f;
        AimLineRenderer.material = aimLine.GetComponent<MeshRenderer>().material;

        // If the right slider is null, aimSlider keeps whatever value it held before.
        if (operation.isLeft)
            aimSlider = UiController.Instance.leftAimSlider;
        else if (UiController.Instance.rightAimSlider != null)
            aimSlider = UiController.Instance.rightAimSlider;

        SetAimSlider();
        RegisterServerEvent();
    }
    /// <summary>
    /// Largest change of the animator Aim value per frame when following a remote player. Example:
    /// Aim 40, server 45 gives 41.5, 43, 44.5, and then the gap of 0.5 is within 1.5, so it snaps
    /// to 45.
    /// </summary>
    public float aimp = 1.5f;//调整辅助线速度
    public bool canFire2 = true;
    /// <summary>
    /// Copy of aim.AimLineParam divided by 100; AimLine uses it to scale the simulated range.
    /// </summary>
    public float AimLineParam = 1f;
    public bool isSliderUse = true;
    /// <summary>
    /// Works in a fixed order each frame: apply the start-aim, follow the aim value, play a queued
    /// fire, redraw the curved line, then the local player's forced shot or slide.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        //如果有开始射线
        if (serverAimStart)
        {
            //改辅助线值
            aimLine.transform.localScale = new Vector3(data.WeaponInfo.AimLineX * aim.AimLineParam / 100f, data.WeaponInfo.AimLineY, 1);
            // Example: an AimLineParam of 80 gives 0.8, so the straight line's X scale becomes
            // AimLineX × 0.8.
            AimLineParam = aim.AimLineParam / 100f;
            Aim();
            //滑动进度
            slider = 1;

            // For the local (left) player, the operation panel is marked pressed, or released if
            // the pointer has already left it.
            if (operation.isLeft)
            {
                if (moveBehaviour.playerOperationPanel.isExit)
                {
                    moveBehaviour.playerOperationPanel.OnOpinterExit();
                }
                else
                {
                    moveBehaviour.playerOperationPanel.isDown = true;
                }
            }
            // The flag is consumed once. canFire is armed so that the next queued fire can play.
            serverAimStart = false;
            canFire = true;
        }

        //如果有服务端的瞄准角度
        if (serverAim && gameObject.activeSelf)
        {
            //执行瞄准
            if (!operation.isLeft)
            {
                // A remote player's aim moves toward the server value by at most aimp per frame.
                // The local player's aim snaps to it in the else branch.
                var aimvalue = animator.GetFloat("Aim");

                if (Math.Abs(aimvalue - serverAimValue) > aimp)//辅助线调节太慢或者太卡调节此行
                {
                    aimvalue = aimvalue < serverAimValue ? aimvalue + aimp : aimvalue - aimp;//辅助线调节太慢或者太卡调节此行
                    animator.SetFloat("Aim", aimvalue);
                    // The straight aim line follows the animator only when no aim action controls
                    // it.
                    if (aimAction == AimAction.NoAction)
                    {
                        aimLine.transform.eulerAngles = GetFireAngle(aimvalue);
                    }
                }
                else
                {
                    animator.SetFloat("Aim", serverAimValue);
                    serverAim = false;
                    if (aimAction == AimAction.NoAction)
                    {
                        aimLine.transform.eulerAngles = GetFireAngle(serverAimValue);
                    }
                }
            }
            else
            {
                animator.SetFloat("Aim", serverAimValue);
                serverAim = false;
                if (aimAction == AimAction.NoAction)
                {
                    aimLine.transform.eulerAngles = GetFireAngle(serverAimValue);
                }
            }
        }

        //如果发射
        if (!netWorkingMove.isTriggerSkill && canFire && serverFireList.Count > 0 && canFire2)
        {
            // Runs only when no skill is triggering, a start-aim has armed canFire, a fire is
            // queued and canFire2 allows it. Stage 2 is then checked by SetSliderValue,
            // GetAimSliderValue and OnSliderUp.
            slider = 2;
            Fire();
            canFire = false;
            serverAim = false;
        }
        AimLine();
        if (operation.isLeft)
        {
            // Sends a shot when the finger leaves the screen while both the animator and the
            // battle state are aiming, at most once every 150 ms. The angle and point are stored
            // before the send.
            if (IsAwayFromScreen() && IsAnimatorAimming() && operation.battleInfo.state.Current == RoleState.Aimming && (DateTime.Now - LastForceShoot).TotalMilliseconds > 150)
            {
                bool enable = Debug.logger.logEnabled;
                Debug.logger.logEnabled = true;
                Debug.logger.logEnabled = enable;
                LastForceShoot = DateTime.Now;
                FireAngle = GetFireAngle(aimValue);
                FirePoint = firePoint.position;
                Net_out.Fire(aimValue);
            }
            // Sends a slide when the finger is away from the move button while the character is
            // moving.
            if (IsAwayFromMoveButton() && IsMoving())
            {
                Debug.Log("ForceSlide");
                Net_out.Slide();
            }
        }
    }

    /// <summary>
    /// For Bowman and Bazooka while aiming, the straight aimLine is hidden and replaced by a
    /// simulated path. The local player's angle comes from aimValue; a remote player's comes from
    /// serverAimValue.
    /// </summary>
    public void AimLine()
    {

        if (GameController.connected)
        {
            if (operation.battleInfo.state.Current == RoleState.Aimming && (hero.GetHero().HeroType == HeroType.Bowman || hero.GetHero().HeroType == HeroType.Bazooka))
            {
                aimLine.SetActive(false);
                float value;
                if (operation.isLeft)
                {
                    value = GetFireAngle(aimValue).z;
                }
                else
                {
                    value = GetFireAngle(serverAimValue).z;
                }
                AimLineRenderer.enabled = true;
                // A Bowman in a skill always simulates 3 time units; every other case uses the
                // battle state's Time.
                float delay = hero.GetHero().HeroType == HeroType.Bowman && operation.battleInfo.state.InSkill ? 3F : operation.battleInfo.state.Time;
                // Converts degrees into a unit direction, for example 90 gives (0, 1).
                Vector3 vector = new Vector3((float)Math.Cos(value * Math.PI / 180f), (float)Math.Sin(value * Math.PI / 180f));
                // Positions are multiplied by 100 into Pos_x100. The range is AimLineX ×
                // AimLineParam / 4.
                Vector3[] rangeArray = Define.AimValue.SimAimlineV3(hero.GetHero().HeroType, new Pos_x100(firePoint.position.x * 100, firePoint.position.y * 100), vector, delay, data.WeaponInfo.AimLineX * AimLineParam / 4, operation.isLeft).ToArray();
                // The renderer's point count is set first, so the whole array is drawn.
                AimLineRenderer.numPositions = rangeArray.Length;
                AimLineRenderer.SetPositions(rangeArray);
            }
            else
            {
                AimLineRenderer.enabled = false;
            }
        }
    }

    /// <summary>
    /// Runs the same angle, direction and delay steps as AimLine for any hero type, with a fixed
    /// range of 0.5, and keeps the points in a local list.
    /// </summary>
    public void Aimhelper()
    {
        if (GameController.connected)
        {
            if (operation.battleInfo.state.Current == RoleState.Aimming)
            {
                float value;
                if (operation.isLeft)
                {
                    value = GetFireAngle(aimValue).z;
                }
                else
                {
                    value = GetFireAngle(serverAimValue).z;
                }
                Vector3 vector = new Vector3((float)Math.Cos(value * Math.PI / 180f), (float)Math.Sin(value * Math.PI / 180.0f));
                float delay = hero.GetHero().HeroType == HeroType.Bowman && operation.battleInfo.state.InSkill ? 3F : operation.battleInfo.state.Time;//射线时间
                List<Define.Pos_x100> Point = Define.AimValue.SimAimline(hero.GetHero().HeroType, new Define.Pos_x100(firePoint.position.x * 100, firePoint.position.y * 100), vector, delay, 0.5f, operation.isLeft);
            }
        }
    }

    public override void Init(Transform parent, IHeroType hero, Operation operation, int Index, params Talent[] talents)
    {
        // Stored before base.Init because InitHp uses this index into the match's hero list.
        heroIndex = Index;
        base.Init(parent, hero, operation, Index, talents);

        PVPServer.Search_Match.ServerMatchInfo ss = CrossScene.templeft;
        foreach (var item in ss.Heros)
        {
            var line = item.ToString();
        }
        if (moveBehaviour.switchBtn)
        {
            moveBehaviour.switchBtn.SetButtonCD(Index, hero.GetHero().ExChangeCD);
        }

        // Gives null if moveBehaviour is not a NetWorkingMove; Update reads isTriggerSkill through
        // this field.
        netWorkingMove = moveBehaviour as NetWorkingMove;
    }

    /// <summary>
    /// Maximum HP is the hero type's base HP times the fame HP multiplier, for example 1000 × 1.1 =
    /// 1100. Current HP starts full.
    /// </summary>
    protected override void InitHp(bool isLeft)
    {
        var info = isLeft ? CrossScene.templeft : CrossScene.tempright;
        var h = info.Heros[heroIndex];
        hp = Data.RawRole[h.Type].BodyInfo.Hp * Fame.GetFromFame(info.Fame).HPAdd;
        currnetHp = hp;
    }

    /// <summary>
    /// 注册服务端事件
    /// </summary>
    private void RegisterServerEvent()
    {
        // Every instance subscribes to the same static events, so each handler filters by side.
        Net_in.OnStartAim += OnStartAim;
        Net_in.OnAimValue += GetAimValue;
        Net_in.OnFire += OnFire;
    }

    float exChangeCD = 5.7f;

    /// <summary>
    /// 开始指定用户辅助线
    /// isleft 用户方   aim 开始辅助线信息
    /// </summary>
    private void OnStartAim(bool isleft, Aim aim)
    {
        // Stores the aim info; the next Update applies it and arms canFire.
        if (isleft == operation.isLeft && isEnable)
        {
            serverAimStart = true;
            this.aim = aim;
        }
    }

    /// <summary>
    /// 得到服务端瞄准用户的瞄准值
    /// isleft 用户    AV 瞄准值
    /// </summary>
    private void GetAimValue(bool isleft, float AV)
    {
        // The next Update moves the animator toward this value.
        if (isleft == operation.isLeft && isEnable)
        {
            serverAimValue = AV;
            serverAim = true;
        }
    }

    /// <summary>
    /// 通知客户端指定用户开火
    /// fire 子弹信息
    /// </summary>
    private void OnFire(bool isleft, List<ServerFire> fire)
    {
        if (isleft == operation.isLeft && isEnable)
        {
            // A batch that arrives after the stage has gone past 2 is dropped. Entries whose
            // BulletID is -99 are never queued.
            if (slider > 2)//2显示为子弹发射
            {
                return;
            }
            int base_inedx = 0;
            foreach (var item in fire)
            {

                if (item.BulletID != -99)
                {
                    base_inedx += AddServerFire(item);
                }
            }
        }
    }


    /// <summary>
    /// 添加子弹信息到服务器List后面
    /// </summary>
    public int AddServerFire(ServerFire fire)
    {

        // Skips an entry whose BulletID matches the last queued one. Example: queue ids [7],
        // incoming 7 returns 0; incoming 8 is appended and returns 1.
        if (serverFireList.Count > 0 && serverFireList[serverFireList.Count - 1].BulletID == fire.BulletID)
        {
            return 0;
        }


        // After Reset sets aaa, a remote player's first queued fire is discarded once and the flag
        // is cleared.
        if (aaa && operation.isLeft==false)
        {
            Debug.Log("第一发");
            aaa = false;
            return 0;
        }
        serverFireList.Add(fire);
        return 1;
    }
    /// <summary>
    /// Inserts with no duplicate check; index must lie between 0 and Count.
    /// </summary>
    public void AddServerFire(int index, ServerFire fire)
    {
        serverFireList.Insert(index, fire);
    }

    /// <summary>
    /// 等待 BlackChange 黑色覆盖
    /// </summary>
    private IEnumerator WaitBlackChange()
    {
        yield return new WaitForSeconds(1.5f);
        RecordWinTime.open = true;
        Bubble[] bubbleAll = GameObject.FindObjectsOfType<Bubble>();
        foreach (var item in bubbleAll)
        {
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// 发送瞄准信息
    /// </summary>
    public void SendAimCommand()
    {
        // Allows at most one Aim send per 10 ms.
        if (( DateTime.Now - LastAim).TotalSeconds >= 0.01)
        {
            LastAim = DateTime.Now;
            Debug.LogError("SendAimCommand");
            Net_out.Aim();
        }
    }

    /// <summary>
    /// Moves between stages: 1 is accepted only from 0, and 2 only from 1 with a NetWorkingMove. A
    /// rejected change returns early and leaves this.slider unchanged. Case 0 is always accepted.
    /// </summary>
    public override void SetSliderValue(int slider)
    {
        switch (slider)
        {
            //瞄准按钮关闭(松开按键)
            case 0:
                if (moveBehaviour.playerOperationPanel != null)
                {
                    moveBehaviour.playerOperationPanel.Break();
                }
                break;
            //瞄准按钮打开
            case 1:
                if (this.slider != 0)
                {
                    return;
                }
                Debug.LogError("SetSliderValue = " + slider);
                SendAimCommand();
                break;
            //角色开火
            case 2:
                if (this.slider != 1)
                {
                    Debug.LogError("slider   =   " + this.slider);
                    return;
                }
                NetWorkingMove isTriggerSkillMove = moveBehaviour as NetWorkingMove;
                if (isTriggerSkillMove == null) { return; }

                StartCoroutine(Shoot());
                break;
        }
        this.slider = slider;
    }

    /// <summary>
    /// Re-enables the slider and shows the pressed colour. Aiming then starts only if the last fire
    /// has ended, the hero is not hit, shooting is enabled and isAim is set, and only from stage 0.
    /// </summary>
    public override void OnSliderDown()
    {
        if (!aimSlider.interactable)
        {
            aimSlider.interactable = true;
            handleRectImage.color = aimSlider.colors.pressedColor;
        }


        if (!isFireEnd || isHit || !moveBehaviour.shootBehaviourEnabled || !isAim) return;
        if (slider == 0)
            if ((DateTime.Now - LastAim).TotalSeconds >= 0.01)
            {
                LastAim = DateTime.Now;
                StartCoroutine(AimEnter());
            }
    }
    /// <summary>
    /// Starts by checking id -1, then resends Aim every 0.3 s until CheckOrderList reports the
    /// returned id. Unlike Shoot, there is no retry limit.
    /// </summary>
    private IEnumerator AimEnter()
    {
        int id = -1;
        while (!Net_out.CheckOrderList(id))
        {
            Debug.LogError("AiEnter");
            id = Net_out.Aim();
            yield return new WaitForSeconds(0.3f);
        }
    }
    public DateTime LastAim;
    public DateTime LastPostAim;
    /// <summary>
    /// Releasing during stage 1 fires and moves to stage 2.
    /// </summary>
    public override void OnSliderUp()
    {
        if (!isAim) isAim = true;
        if (slider == 1)
        {
            slider = 2;
            StartCoroutine(Shoot());
        }
        ResetSliderData();
    }

    /// <summary>
    /// Stores the angle and fire point at release. It sends at most three Fire orders, 0.3 s apart,
    /// and stops once CheckOrderList reports one.
    /// </summary>
    private IEnumerator Shoot()
    {
        FireAngle = GetFireAngle(aimValue);
        FirePoint = firePoint.position;
        int index = -1;
        int count = 0;
        index = Net_out.Fire(aimValue);
        while (true)
        {
            count++;
            yield return new WaitForSeconds(0.3f);
            bool isHasValue = Net_out.CheckOrderList(index);
            if (isHasValue || count == 3)
            {
                break;
            }
            index = Net_out.Fire(aimValue);
        }
    }

    /// <summary>
    /// Input is ignored after firing. An anchor value of -1 means no anchor yet, so the first value
    /// after a reset becomes the anchor.
    /// </summary>
    public override void GetAimSliderValue(float value)
    {
        if (slider == 2)
            {
                return;
            }
        if (isFireEnd && !isHit)
        {
            currentSliderValue = value;
            if (sliderDownValue == -1)
            {
                sliderDownValue = currentSliderValue;
            }
            if (aimType == AimType.Manual)
            {
                ManualAim();
            }
        }
    }

    /// <summary>
    /// 辅助自动调节
    /// </summary>
    private void ManualAim()
    {
        if (!isAim || slider != 1)
        {
            return;
        }

        // At an end of the range, the anchor moves so the drag reads exactly -50 or +50 (aimValue
        // 0 or 100). Reversing the drag then moves the aim at once instead of first undoing the
        // overshoot.
        if (aimValue <= 0 && currentSliderValue - sliderDownValue < currentNormal)
        {
            sliderDownValue = currentSliderValue + 50;
        }
        else if (aimValue >= 100 && currentSliderValue - sliderDownValue > currentNormal)
        {
            sliderDownValue = currentSliderValue - 50;
        }

        currentNormal = currentSliderValue - sliderDownValue;
        aimValue = 50 + currentNormal;
        aimValue = Mathf.Clamp(aimValue, playerProperty.MinAimValue, playerProperty.MaxAimValue);
        animator.SetFloat("Aim", aimValue);
        if (aimAction == AimAction.NoAction)
        {
            aimLine.transform.eulerAngles = GetFireAngle(aimValue);
        }
    }

    /// <summary>
    /// Sends Aimming only when the value has moved by more than 1 and 100 ms have passed. Example:
    /// last sent 40, now 41.5, 150 ms later, so it is sent.
    /// </summary>
    public override void Aim(float angle, bool isUp)
    {
        base.Aim(angle, isUp);

        if (Math.Abs(lastpost - aimValue) > 1)
        {
            if ((XTime.Now - LastPostAim).TotalMilliseconds > 100)
            {
                Net_out.Aimming(aimValue);
                lastpost = aimValue;
                LastPostAim = XTime.Now;
            }
        }
    }

    private void ChangeAimType()
    {
        if (aimType == AimType.Auto)
        {
            aimType = AimType.Manual;
        }
        else
        {
            aimType = AimType.Auto;
        }
    }

    /// <summary>
    /// Reverses the direction of automatic aim.
    /// </summary>
    private void ChangeAutoDirection()
    {
        aimSpeed = -aimSpeed;
    }

    /// <summary>
    /// 需要预装填
    /// </summary>
    public override void PrepareReload()
    {
        // Pending server fires are dropped and canFire is disarmed before the base reload.
        if (serverFireList != null)
        {
            serverFireList.Clear();
        }
        canFire = false;
        base.PrepareReload();
    }

    /// <summary>
    /// Both checks use the base result; this one also requires stage 1, and IsAimEnter requires
    /// stage 0.
    /// </summary>
    public override bool CanNotAimEnter()
    {
        return base.CanNotAimEnter() && slider == 1;
    }

    public bool IsAimEnter()
    {
        return base.CanNotAimEnter() && slider == 0;
    }

    /// <summary>
    /// Waits until layer 0 leaves Idle. If Hit or PrepareReload emptied the queue in the meantime,
    /// nothing plays. The server AimValue is scaled by 100.
    /// </summary>
    private IEnumerator WaitFire()
    {
        while (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            yield return null;
        }
        if (serverFireList.Count == 0)
        {
            yield break;
        }

        moveBehaviour.StateChange(PlayerState.Fire);
        hero.SetAimValue(this, fire.AimValue / 100f);
        isFireEnd = false;
        animator.SetFloat("Shot", fire.AimValue / 100f);

        ExecuteTalent(TalentType.Fire);

        animator.SetFloat("FireSpeed", extraAttributes.fireSpeed);
        animator.SetBool("Collimation", false);

        //直接取消瞄准（辅助线）
        if (aimLine.activeSelf)
        {
            aimLine.SetActive(false);
        }
        moveBehaviour.canNotAimLineShow = true;

        // The height is stored here so CreateBullet can add the change between the start of the
        // fire and the bullet spawn.
        playerHeight = (moveBehaviour as NetWorkingMove).BattleInfo.Height / 100f;
        // SetBulletNum measures beforeshake from this time.
        fireBeginTime = Time.time;
    }

    protected override void Fire()
    {
        StartCoroutine(WaitFire());
    }

    protected override void FireEnd()
    {
        // The fireEnd guard makes repeated calls do nothing. The character returns to Idle if
        // bullets remain or bulletCapacity is 0; otherwise it reloads.
        if (fireEnd) return;
        serverFireList.Clear();
        canFire = false;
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
    /// Uses integer division, for example 6 bullets with fireNum 2 shows 3 images; fireNum must not
    /// be 0.
    /// </summary>
    public void setBulletNum(int currentBulletNum)
    {
        if (bulletCapacity != 0 && uiDisplay != null)
            uiDisplay.SetBulletImage(currentBulletNum / hero.fireNum);
    }

    public override void SetBulletNum()
    {
        setBulletNum(currentBulletNum);
        hero.beforeshake = Time.time - fireBeginTime;
    }

    /// <summary>
    /// 生成子弹
    /// </summary>
    public override void CreateBullet()
    {
        // Example height change: 1.2 when WaitFire ran and 1.5 now gives +0.3 on FirePoint.y. The
        // angle uses the head's AimValue / 100 plus its AngleSkew.
        if (serverFireList.Count == 0)
        {
            return;
        }
        fireEnd = false;

        playerHeight = (moveBehaviour as NetWorkingMove).BattleInfo.Height / 100f - playerHeight;
        FirePoint.z = 0;
        FirePoint.y += playerHeight;
        FireAngle = GetFireAngle(serverFireList[0].AimValue / 100f);
        FireAngle.z += serverFireList[0].AngleSkew;
        V2 v2 = V2.FirePos(hero.GetHero().HeroType, FireAngle.z);

        if (bulletSkin.FireEffect != null)
        {
            GenericityPool<Effect>.GetGameObject(bullet.BulletUrl, bulletSkin.FireEffect, firePoint.position,
                operation.GetEffectEuler(FireAngle)).Play();
        }
        Singleton<BulletManager>.Instance.CreatePVPBullet(bullet.BulletUrl, bulletSkin.BulletSKIN,
            firePoint.position, operation.GetBulletEuler(FireAngle)).Fire(this);

        // Consumes the head entry, then stores the absolute height again.
        serverFireList.RemoveAt(0);
        playerHeight = (moveBehaviour as NetWorkingMove).BattleInfo.Height / 100f;
    }

    /// <summary>
    /// 进入受击
    /// </summary>
    public override void HitEnter()
    {
        StartCoroutine(ComputeHitTime());
    }

    /// <summary>
    /// 等待服务端发送受击的退出时间
    /// </summary>
    private IEnumerator ComputeHitTime()
    {
        while (hitResult == null)
        {
            yield return null;
        }
        if (hitResult.Break.HasValue)
        {
            animator.SetFloat("HitSpeed", animator.GetCurrentAnimatorStateInfo(0).length / hitResult.Break.Value);
        }
        hitResult = null;
    }

    /// <summary>
    /// Resets aim input to stage 0, marks the hero hit, and clears queued fires and server aim, so
    /// no queued shot plays after the hit.
    /// </summary>
    public override void Hit()
    {
        animator.SetFloat("HitSpeed", extraAttributes.hitSpeed);
        animator.SetTrigger("Hit");

        ResetSliderData();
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

        if (serverFireList != null)
        {
            serverFireList.Clear();
        }
        serverAim = false;
    }

    /// <summary>
    /// 受到攻击
    /// </summary>
    public void OnTakeDamage(NetWorkingMove.HitResults hit)
    {
        if (!GameController.Instance.isStart)
            return;
        if (hit.hit.damage != null)
        {
            currnetHp -= hit.hit.damage.Value;
            UiController.Instance.DisplayDataShow(hit.left,headSpine.position, (hit.hit.damage > 0 ? "<color=#FF0000FF>-" : "<color=#53FF00FF>+") + Mathf.Abs(hit.hit.damage.Value) + "</color>", 0.6f);
        }
        if (damage < 0)
        {
            Effect hpbuff = GenericityPool<Effect>.GetGameObject("Effect/Buff", "MagicBUFF_HP", skillPos.position, Quaternion.identity);
            hpbuff.Play(skillPos, 1.5f);
        }
        if (currnetHp <= 0)
        {
            currnetHp = 0;
        }

        haemalStrand.ReduceHaemal(currnetHp, hp);
        if (currnetHp <= 0)
        {
            Die();
        }
    }


    /// <summary>
    /// 服务端  死亡  血量比较
    /// </summary>
    /// <param name="_currentHp">当前血量</param>
    /// <param name="hit">子弹类型和暴击信息</param>
    public void OnTakeDamage(int _currentHp, HitResult hit)
    {
        if (!GameController.Instance.isStart)
            return;
        if ((int)currnetHp == _currentHp)
        {
            return;
        }

        float hpadou = currnetHp - _currentHp;// 伤害：负数代表加血
        currnetHp = _currentHp;
        UiController.Instance.DisplayDataShow(operation.isLeft, headSpine.position, (hpadou > 0 ? "<color=#FF0000FF>-" : "<color=#53FF00FF>+") + (int)Mathf.Abs(hpadou) + "</color>", 0.6f);
        if (hpadou < 0)
        {
            Effect hpbuff = GenericityPool<Effect>.GetGameObject("Effect/Buff", "MagicBUFF_HP", skillPos.position, Quaternion.identity);
            hpbuff.Play(skillPos, 1.5f);
        }
        if (currnetHp <= 0)
        {
            currnetHp = 0;
        }

        if (hit != null && !isDie)
        {
            this.hitResult = hit;
            StartCoroutine(HpGradient(hpadou, 3));
        }
        else
        {
            haemalStrand.ReduceHaemal(currnetHp, hp);
            if (currnetHp <= 0)
            {
                Die();
            }
        }
    }

    /// <summary>
    /// 判断是否被攻击
    /// </summary>
    public override void OnTakeDamage(float _damage, bool ishit, bool ishead, ServerFire fire, bool igonre)
    {
        if (isDie || !canNotTakeDamage)
            return;
        isHead = ishead;
        damage = _damage;

        ExecuteTalent(TalentType.Hit);
        ExecuteTalentAgain(TalentType.Hit);

        //播放受击头音效
        if (ishead)
        {
            SoundManager.instance.Play(heroSkin.HeadHitSound);
        }

        if (fire != null)
        {
            if (!operation.isLeft || CrossScene.AIFight)
            {
                Bullet bullet = fire.bullet as Bullet;
                if (bullet == null)
                {
                    Debug.LogError("命中 " + (isHead ? "头部" : "身体") + " 没有获得子弹");
                    return;
                }
            }
        }
        ResetTalent(TalentType.Hit);
        isHead = false;
    }


    public override void TakeDamage(float damage)
    {
        if (!operation.isLeft && !isDie)
        {
        }
    }

    public override void TakeDamageFromDeBuff(float damage, int numberoftimes)
    {
        if (!operation.isLeft && !isDie)
        {
        }
    }

    /// <summary>
    /// currnetHp already holds the final value, so the bar starts at final + damage and steps down.
    /// Example: final 70, damage 30, 3 steps gives 90, 80, 70, 0.33 s apart.
    /// </summary>
    protected override IEnumerator HpGradient(float damage, float numberoftimes)
    {
        float currentHp = currnetHp + damage;
        float temp = damage / numberoftimes;
        float interval = 1f / numberoftimes;
        for (int i = 0; i < numberoftimes; i++)
        {
            currentHp -= temp;
            haemalStrand.ReduceHaemal(currentHp, hp);
            if (currentHp <= 0)
            {
                Die();
                yield break;
            }
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// In Group mode the hero is switched on death; in any other mode the game stops.
    /// </summary>
    public override void Die()
    {

        if (isDie)
        {
            return;
        }

        base.Die();
        if (GameController.Instance.fightMode == FightMode.Group)
        {
            ForbidChangerHero();
            moveBehaviour.ExChangeHeroByDie();
        }
        else
        {
            GameController.Instance.isStart = false;
        }
    }

    public override void Close()
    {

        base.Close();
        // A new list drops any fires still queued from the previous hero.
        serverFireList = new List<ServerFire>();
        canFire = false;//解决换英雄子弹还会射击bug
    }
    /// <summary>
    /// 离开重置子弹信息
    /// </summary>
    public override void ReStart()
    {
        base.ReStart();

        canFire = false;
        serverFireList = new List<ServerFire>();
    }
    /// <summary>
    /// Set by Reset; makes AddServerFire discard a remote player's first fire.
    /// </summary>
    private bool aaa = false;
    /// <summary>
    /// 第一发报bug
    /// </summary>
    public override void Reset()
    {
        // A new list discards queued fires and aaa arms the first-fire skip.
        serverFireList = new List<ServerFire>();
        aaa = true;
        base.Reset();
    }

    public static bool IsChange = false;
    /// <summary>
    /// 遥感英雄 Tag 显示
    /// </summary>
    private void LogoWinnerRight()
    {
        Vector3 uiWorldPos = uiDisplay.transform.position; //头顶血条
        UiController uiController = GameObject.FindObjectOfType<UiController>();
        //tag
        Vector3 vec = new Vector3(uiWorldPos.x, uiWorldPos.y + 35, uiWorldPos.z);
        uiController.winnerLogoR.transform.position = vec;
        //tag
        SoundManager.instance.Play("winIcon");
    }
    /// <summary>
    /// Same as LogoWinnerRight, for the left logo.
    /// </summary>
    private void LogoWinnerLeft()
    {
        Vector3 uiWorldPos = uiDisplay.transform.position; //头顶血条
        UiController uiController = GameObject.FindObjectOfType<UiController>();
        //tag
        Vector3 vec = new Vector3(uiWorldPos.x, uiWorldPos.y + 35, uiWorldPos.z);
        uiController.winnerLogoL.transform.position = vec;
        //tag
        SoundManager.instance.Play("winIcon");
    }
}
