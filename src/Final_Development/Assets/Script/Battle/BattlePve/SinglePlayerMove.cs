/*
 * Controls one PvE tower that carries several heroes. SetInitPosition adds a PvePlayerShoot to
 * each hero avatar, keeps the first one active and calls OnStart, which places the tower at a
 * random height between its limits. Up and down buttons shared by every instance set
 * operation.move to 1 while held and 2 on release; OnFixedUpdate moves while it is 1 and turns 2
 * into a glide that StartInertance decays. Static fields are shared by all instances: ID is the
 * controlled player's id, players is indexed by id, and survival counts living heroes. Tapping a
 * hero swaps control to it, and a death swaps to the next living player or ends the battle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SinglePlayerMove : MoveBehaviour
{
    public TowerInfo tower { get; private set; }

    public bool isMoveUse = true;
    /// <summary>
    /// Set during ExChangeHero's 0.2 s wait so a second swap cannot start mid-swap.
    /// </summary>
    public static bool isChangeHeroing;
    /// <summary>
    /// Living heroes, reset by Resurgence and decremented on each death; reaching 0 ends the
    /// battle.
    /// </summary>
    public static int survival = 0;
    public static int lastID;
    public static SinglePlayerMove[] players;
    /// <summary>
    /// Loaded once and shared: index 0 is shown on a down press, 1 on release, 2 on an up press.
    /// </summary>
    public static List<Sprite> moveSprites;

    public static int ID;
    public static int playerFireNum = 0;
    public static int playerHitNum = 0;

    /// <summary>
    /// playerDoubleHit counts consecutive hits; playerMaxDoubleHit keeps the best run.
    /// </summary>
    public static int playerMaxDoubleHit = 0;
    public static int playerDoubleHit = 0;
    public int id;
    /// <summary>
    /// Direction of travel, 1 up and -1 down, multiplied into moveSpeed.
    /// </summary>
    float normal;
    Image moveBtnBottom;
    RepeatButton upMoveBtn;
    RepeatButton downMoveBtn;
    NoDrawingButton changeHeroBtn;
    UiController uiController;
    RepeatButton rb;

    void Start()
    {
        uiController = UiController.Instance;
        if (moveSprites == null)
            moveSprites = Resources.Load<ResourcesAssets>("Image/FightSceneElement/PveMoveSprites").Sprites;
        var left = UiController.Instance.transform.Find("LeftButtonGroup").transform;
        upMoveBtn = left.Find("Move").GetComponent<RepeatButton>();
        downMoveBtn = left.Find("DownMove").GetComponent<RepeatButton>();
        moveBtnBottom = left.Find("MoveBtnBottom").GetComponent<Image>();
        // Every instance adds handlers to the same shared buttons, so the handlers check id
        // against ID to let only the controlled player react.
        if (upMoveBtn.buttonEnter == null) upMoveBtn.buttonEnter = new UnityEngine.Events.UnityEvent();
        upMoveBtn.buttonEnter.AddListener(OnUpMoveBtnDown);

        if (upMoveBtn.buttonExit == null) upMoveBtn.buttonExit = new UnityEngine.Events.UnityEvent();
        upMoveBtn.buttonExit.AddListener(IosOrAndroidMoveStop);

        if (downMoveBtn.buttonEnter == null) downMoveBtn.buttonEnter = new UnityEngine.Events.UnityEvent();
        downMoveBtn.buttonEnter.AddListener(OnDownMoveBtnDown);

        if (downMoveBtn.buttonExit == null) downMoveBtn.buttonExit = new UnityEngine.Events.UnityEvent();
        downMoveBtn.buttonExit.AddListener(IosOrAndroidMoveStop);

        CreateSelectHeroBtn();
    }

    protected override void OnStart(ShootBehaviour sb)
    {
        base.OnStart(sb);

        mpConsume = Instantiate(Resources.Load<MpConsume>("Effect/UI_eff/MpConsume"));
        mpConsume.transform.SetParent(UiController.Instance.transform, false);
        mpConsume.gameObject.SetActive(false);

        Mytransform = transform;
        maxHeigh = sb.playerProperty.TowerMax;
        minHeigh = sb.playerProperty.TowerMin;

        moveEnergyNum = 0;

        currentMoveEnergy = moveEnergyNum;

        audioSource = GetComponent<AudioSource>();
        // The start height is random between TowerMin and TowerMax from the hero's properties.
        height = Define.XRandom.Range(minHeigh, maxHeigh);
        var temp = transform.position;
        temp.y = height;
        transform.position = temp;

        canNotHit = true;

        shootBehaviourEnabled = false;
        // Clears any leftover move request before ReStart.
        operation.move = 0;
        operation.clientMove = false;
        ReStart(sb);
    }

    void CreateSelectHeroBtn()
    {
        // Each instance gets its own swap button whose click passes this id; OnFixedUpdate keeps
        // it on the current hero.
        changeHeroBtn = new GameObject("ChangeHeroBtn ID=" + id).AddComponent<NoDrawingButton>();

        changeHeroBtn.transform.SetParent(UiController.Instance.viceUiTransform);
        changeHeroBtn.transform.localScale = Vector3.one;
        var rt = changeHeroBtn.GetComponent<RectTransform>();
        rt.transform.localEulerAngles = Vector3.zero;
        rt.sizeDelta = new Vector2(150, 250);
        // With the pivot at bottom center, the 150 by 250 area rises from the hero's position.
        rt.pivot = new Vector2(0.5f, 0f);
        changeHeroBtn.buttonClick.AddListener(() =>
        {
            ExChangeHeroByCommand(id);
        });
    }

    protected override void OnFixedUpdate()
    {
        // Height changes by moveSpeed * normal per second, clamped to the limits: moveSpeed 5,
        // normal -1 and a 0.02 s step lower it by 0.1.
        if (operation.move == 1)
        {
            this.StateChange(PlayerState.Move);
            audioSource.enabled = true;
            if (transform.position.y < maxHeigh || transform.position.y > minHeigh)
            {
                height += moveSpeed * normal * Time.fixedDeltaTime;
                height = Mathf.Clamp(height, minHeigh, maxHeigh);
            }
            absSpeed = height;
            transform.position = new Vector3(transform.position.x, height, transform.position.z);
        }
        else if (operation.move == 2)
        {
            // A one-shot release: inertia starts at the absolute moveSpeed in the last direction,
            // and move returns to 0 so this runs once.
            moveStopTime = Time.time;
            this.StateChange(PlayerState.Inertia);
            operation.move = 0;
            currrentInertia = Mathf.Abs(moveSpeed);
            positiveAndNegativeValue = (int)normal;
            consumeTimer = 0;
            isInertia = true;
        }
        if (isInertia)
        {
            StartInertance();
        }

        // Energy refills only while not moving, not gliding, below the pool size and not paused;
        // otherwise recoverTimer is zeroed.
        if (!CheckPlayerState(PlayerState.Move) && (currentMoveEnergy < moveEnergyNum) && !isInertia && !isStopRecoverEnergy)
        {
            PersistRecoverMoveEnergy();
        }
        else
        {
            if (recoverTimer != 0) recoverTimer = 0;
        }
        if (changeHeroBtn.transform.position != shootBehaviour.transform.position) changeHeroBtn.transform.position = shootBehaviour.transform.position;
    }

    public override void SetInitPosition(IHeroType[] hero, Transform energyPos, float energySpacing, bool isLeft, Talent[][] talents)
    {
        isPlayer = true;
        operation = new Operation(KeyCode.LeftControl, KeyCode.J, KeyCode.K, isLeft);
        hitPanel = UiController.Instance.LeftHitPanel;
        criticalPanel = UiController.Instance.LeftCriticalPanel;
        playerOperationPanel = UiController.Instance.leftPlayerOperation;
        GameObject avatar = null;
        heroNum = hero.Length;
        for (int i = 0; i < hero.Length; i++)
        {
            var heroName = hero[i].GetHero().HeroType.ToString();
            AvatarSystem.Instance.InitHeroAvatar(heroName, heroName + "All", hero[i].heroSkin);
            avatar = AvatarSystem.Instance.Target.gameObject;
            var sb = avatar.AddComponent<PvePlayerShoot>();
            AvatarSystem.Instance.Target.AddWeapon(heroName, hero[i].bulletSkin);
            sb.Init(transform, hero[i], operation, i, talents[i]);
            heroList.Add(sb);
            if (i > 0)
            {
                // Only hero 0 stays active; the others are hidden and disabled until a swap.
                sb.gameObject.SetActive(false);
                sb.enabled = false;
            }
        }

        currentHeroIndex = 0;
        lastHeroIndex = currentHeroIndex;
        shootBehaviour = heroList[0];
        OnStart(shootBehaviour);
        StartCoroutine(WaitReadyFire());

        tower = transform.Find("tower_01").GetComponent<TowerInfo>();
        // Only id 0 starts in control and owns the operation panel; the others have isEnable
        // false, which lets PvePlayerShoot auto-aim them.
        if (id == 0)
        {
            shootBehaviour.isEnable = true;
            playerOperationPanel.Init(this);
        }
        else shootBehaviour.isEnable = false;


    }

    void OnHeroSkillBtnClick()
    {
        if (shootBehaviour.IsTriggerSkill())
        {
            shootBehaviour.OnHeroSkillBtnClick(null);
        }
    }
    #region 玩家操作部分

    /// <summary>
    /// 惯性运动
    /// </summary>
    public override void StartInertance()
    {
        if (operation.move == 1) { isInertia = false; return; }
        // Past a limit the height snaps to the limit crossed and the direction flips, so the glide
        // bounces off the tower ends.
        if (height > maxHeigh || height < minHeigh)
        {
            if (positiveAndNegativeValue > 0)
            {
                height = maxHeigh;
            }
            else
            {
                height = minHeigh;
            }
            positiveAndNegativeValue = -positiveAndNegativeValue;
        }
        height = height + currrentInertia * positiveAndNegativeValue * Time.fixedDeltaTime;
        absSpeed = height;
        transform.position = new Vector3(transform.position.x, height, transform.position.z);
        // Inertia drops by inertiaRate each fixed step: inertia 5 and rate 0.5 last 10 steps.
        currrentInertia -= inertiaRate;
        if (currrentInertia <= 0)
        {
            isInertia = false;
            recoverTimer = 0;
            audioSource.enabled = false;
            operation.move = 0;
            // At the end of the glide the hero reloads if out of bullets under an ammo limit or
            // mid-reload; otherwise an Inertia state falls back to Idle.
            if ((shootBehaviour.currentBulletNum <= 0 && shootBehaviour.bulletCapacity > 0) || shootBehaviour.isReload)
            {
                shootBehaviour.animator.ResetTrigger("Idle");
                shootBehaviour.PrepareReload();
            }
            else if (CheckPlayerState(PlayerState.Inertia))
            {
                this.StateChange(PlayerState.Idle);
            }
        }
    }

    /// <summary>
    /// 移动消耗能量
    /// </summary>
    public override void ConsumeEnergy(int energy)
    {
        // Energy is spent from EnemyManager's pool, not this instance.
        EnemyManager.Instance.ConsumeEnergy(energy);
    }

    public override void ExChangeHeroByCommand(int index)
    {
        // Refused with a sound if this player already has control, the target is dead or a swap is
        // running.
        if (id == ID) { SoundManager.instance.Play("noBtn01"); return; }
        if (!players[index].shootBehaviour.isDie && !isChangeHeroing)
        {
            StartCoroutine(ExChangeHero(index));
        }
        else
        {
            SoundManager.instance.Play("noBtn01");
        }
    }

    protected override IEnumerator ExChangeHero(int index)
    {
        playerOperationPanel.CloseStorageShow();
        isChangeHeroing = true;
        // The old player is closed and its move energy carried over before lastID and ID point to
        // the new one.
        players[lastID].shootBehaviour.Close();
        currentMoveEnergy = players[lastID].currentMoveEnergy;
        lastID = index;
        ID = lastID;
        //Skill_ChangeHeroEff
        var prefab = GenericityPool<Effect>.GetGameObject("Effect/Skills", "Skill_ChangeHeroEff", new Vector3(transform.position.x, transform.position.y + 9.65f, transform.position.z), Quaternion.Euler(-90, 0, 0));
        prefab.Play(transform);
        SoundManager.instance.Play("3v3changeHeroEff");
        yield return new WaitForSeconds(0.2f);
        players[lastID].shootBehaviour.Reset();
        GameController.Instance.leftPlayer = players[lastID];
        // Costs exChangeConsume offline and nothing when GameController.connected is true.
        ConsumeEnergy(GameController.connected ? 0 : exChangeConsume);
        isChangeHeroing = false;
    }



    public override void ExChangeHeroByDie()
    {
        survival--;

        // With heroes left, the dead hero's button is marked and the tower lowered; control moves
        // on only if the dead hero had isEnable set.
        if (survival > 0)
        {
            if (switchBtn != null)
                switchBtn.SetBtnDieState(currentHeroIndex);
            if (shootBehaviour.isEnable)
                StartCoroutine(OnExChangeHeroByDie());
            StartCoroutine(Descent());
        }
        else
        {
            EnemyManager.Instance.End();
            print("全部阵亡");
        }

    }

    IEnumerator OnExChangeHeroByDie()//玩家死亡切换其他角色
    {
        // Walks forward from lastID, wrapping around, to the first living player: with three
        // players and 2 and 0 dead it checks 2, 0, then picks 1.
        int id = lastID;
        while (players[id].shootBehaviour.isDie)
        {
            id++;
            id %= players.Length;
        }
        ID = id;
        yield return ExChangeHero(id);

    }

    IEnumerator Descent()
    {

        // The collider goes off first so the lowering tower takes no hits; after 1.5 s it sinks at
        // moveSpeed and snaps to minHeigh within 0.1.
        tower.boxCollider.enabled = false;
        var target = transform.position;
        target.y = minHeigh;
        var ms = new Vector3(0, moveSpeed, 0);
        yield return new WaitForSeconds(1.5f);
        while (true)
        {
            var temp = transform.position - ms * Time.deltaTime;
            transform.position = temp;

            if (Vector3.Distance(transform.position, target) <= 0.1f)
            {
                transform.position = target;
                break;
            }

            yield return null;
        }
    }

    public override void Resurgence()
    {
        // Revives every hero, resets the survivor count and gives control back to hero 0.
        survival = heroList.Count;
        for (int i = 0; i < heroList.Count; i++)
        {
            heroList[i].enabled = true;
            heroList[i].Resurgence();
        }

        heroList[0].Reset();
        shootBehaviour = heroList[0];
    }
    public override void RecordNumberOfHits(bool isHit)
    {
        // Only the enabled hero's shots count: hit, hit, miss, hit gives 4 shots, 3 hits, best
        // combo 2 and current combo 1.
        if (!shootBehaviour.isEnable) return;
        playerFireNum++;
        if (isHit)
        {
            playerHitNum++;
            playerDoubleHit++;
            if (playerDoubleHit > playerMaxDoubleHit)
            {
                playerMaxDoubleHit = playerDoubleHit;
            }
        }
        else
        {
            playerDoubleHit = 0;
        }
    }
    protected override void IosOrAndroidMove()
    {
        // Negative hp or a pending hit reaction blocks movement; enough energy starts an upward
        // move, too little while moving releases into inertia.
        if (shootBehaviour.currnetHp < 0) return;
        if (!recordHit && !isHit)
        {
            if (currentMoveEnergy >= consumeEnergyOnce && operation.move != 1)
            {
                operation.clientMove = true;
                operation.move = 1;
                normal = 1;
            }
            else if (currentMoveEnergy < consumeEnergyOnce && operation.move == 1)
            {
                operation.clientMove = false;
                operation.move = 2;
            }
        }
    }
    void OnUpMoveBtnDown()
    {
        // Only the controlled player reacts; a press starts upward movement or reverses a downward
        // one when energy covers one use.
        if (shootBehaviour.currnetHp < 0 || id != ID) return;
        if (!recordHit && !isHit)
        {
            if (currentMoveEnergy >= consumeEnergyOnce && (normal != 1 || !operation.clientMove))
            {
                rb = upMoveBtn;
                moveBtnBottom.sprite = moveSprites[2];
                operation.clientMove = true;
                operation.move = 1;
                normal = 1;
            }
            else if (currentMoveEnergy < consumeEnergyOnce && operation.move == 1)
            {
                operation.clientMove = false;
                operation.move = 2;
            }
        }
    }
    void OnDownMoveBtnDown()
    {
        if (shootBehaviour.currnetHp < 0 || id != ID) return;
        if (!recordHit && !isHit)
        {
            // Mirrors the up handler with normal -1 and the down sprite.
            if (currentMoveEnergy >= consumeEnergyOnce && (normal != -1 || !operation.clientMove))
            {
                moveBtnBottom.sprite = moveSprites[0];
                rb = downMoveBtn;
                operation.clientMove = true;
                operation.move = 1;
                normal = -1;
            }
            else if (currentMoveEnergy < consumeEnergyOnce && operation.move == 1)
            {
                operation.clientMove = false;
                operation.move = 2;
            }
        }
    }
    protected override void IosOrAndroidMoveStop()
    {
        if (id != ID && operation.move == 1) return;
        if (recordHit)
        {
            recordHit = false;
        }
        moveBtnBottom.sprite = moveSprites[1];
        // Only movement started by a button is released, becoming move 2 so the next fixed step
        // starts the glide.
        if (operation.clientMove)
        {
            operation.move = 2;
            operation.clientMove = false;
        }
    }
    #endregion
}
