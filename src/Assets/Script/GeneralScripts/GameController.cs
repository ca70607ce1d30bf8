/*
 * Sets up and runs a battle scene. Awake registers the static Instance, resets end-of-game state
 * and statistics, and loads shared data when the scene was not entered through login. Start finds
 * the spawn transforms among its children and chooses a setup path by the active scene's name.
 * Each path spawns the tower prefab, adds a movement component (local player, AI, network, guide
 * or PVE) and calls SetInitPosition. Update ticks the effect and result managers, polls GameEnd
 * and handles the cross-scene BacktoMatch flag, and OnDestroy clears pools, managers and static
 * state before firing the onDestroy callback once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 战斗场景主类
/// </summary>
public class GameController : MonoBehaviour
{
    public HeroType Left_;
    public HeroType Right_;

    //单机pc
    public bool isPc;
    /// <summary>
    /// Set to "Scene/Forest" in Start and used as the Resources.Load prefix for the tower prefab,
    /// so every player-creation method works only after Start has assigned it.
    /// </summary>
    private string selectSceneUrl;

    /// <summary>
    /// Found by child name in Start; Transform.Find returns null when no child has that name, and
    /// the creation methods would then fail on .position.
    /// </summary>
    [HideInInspector]
    public Transform leftInitPosition;
    [HideInInspector]
    public Transform rightInitPosition;
    /// <summary>
    /// Found by child name in Start and passed to SetInitPosition as the energy anchor for the left
    /// or right tower.
    /// </summary>
    Transform leftTalouPosition;
    Transform rightTalouPosition;
    [HideInInspector]
    public Transform leftLock;
    [HideInInspector]
    public Transform rightLock;
    /// <summary>
    /// In PVE this ends up as the first of the three spawned players, not the last one created.
    /// </summary>
    [HideInInspector]
    public MoveBehaviour leftPlayer;
    [HideInInspector]
    public MoveBehaviour rightPlayer;

    //Record and replay
    public bool isREC;
    /// <summary>
    /// When true, Start sets isTimeStart.
    /// </summary>
    public bool Replaying;
    public string ReplayFileName;
    public bool isTimeStart;
    public float ReplayTime;
    public float NextUpdateTime;
    [Range(0, 4)]
    public float PlaySpeed;
    [HideInInspector]
    public Dictionary<string, object> options = new Dictionary<string, object>();
    /// <summary>
    /// Overwritten with PlaySpeed every Update, so a value set here in the Inspector does not last
    /// past the first frame.
    /// </summary>
    public float TPS;
    public Bulletscreen BS;

    private int leftHeroIndex;
    private int rightHeroIndex;

    /// <summary>
    /// While CrossScene.GameState is Gaming this is templeft as a string; otherwise it draws a new
    /// random HeroType name on every read, so two reads can differ.
    /// </summary>
    public string LeftHero
    {
        get
        {
            if (CrossScene.GameState == MatchState.Gaming)
            {
                return CrossScene.templeft.ToString();
            }
            string[] names = System.Enum.GetNames(typeof(HeroType));
            // The int overload of Random.Range excludes its upper bound, so with 5 names the index
            // is 0 to 4.
            return names[Random.Range(0, names.Length)];
        }
    }

    public string RightHero
    {
        get
        {
            if (CrossScene.GameState == MatchState.Gaming)
            {
                return CrossScene.tempright.ToString();
            }
            string[] names = System.Enum.GetNames(typeof(HeroType));
            return names[Random.Range(0, names.Length)];
        }
    }

    [HideInInspector]
    public string currentScene;

    //天赋
    public string leftTalentName;
    public int leftTalentLevel;
    public string rightTalentName;
    public int rightTalentLevel;

    private void Awake()
    {
        // Set first, so other scripts can reach this controller from their own Awake or Start
        // calls that follow.
        Instance = this; 

        isOpenFriendDamage = true;

        ProcessMine.Gameend = false;
        StatisticaManager.Instance.Reset();

        // Data tables, icons, map, scene elements and language are loaded here only when
        // LoginUI.isLoginEnter is false. The language load is a coroutine and may still be running
        // when Start begins.
        if (false == LoginUI.isLoginEnter)
        {
            Data.InitData();
            RankFameManager.Instance.SetRankIcon();
            TowerManager.Instance.SetTowerIcons();
            Singleton<HeroManager>.Instance.LoadHeroIcons();
            Singleton<JsonDateManager>.Instance.LoadInfo();
            //加载地图	3.0
            MapManager.Instance.LoadMap();
            FightSceneElementManager.Instance.LoadFightSceneElement();
            StartCoroutine(Multilingual.LoadLanguage());
        }
        // Hands this MonoBehaviour to CoroutineManager, so coroutines it starts run on this object
        // and end with it.
        Singleton<CoroutineManager>.Instance.Init(this);

        currentScene = SceneManager.GetActiveScene().name;
        Application.targetFrameRate = 60;
        // Only the standalone scene reseeds XRandom. The seed falls between 0 and 999998, and
        // CurrentRandomNum starts equal to the seed.
        if (currentScene == "daytime_nobody")
        {
            Define.XRandom.RandomSeed = Random.Range(0, 999999);
            Define.XRandom.CurrentRandomNum = Define.XRandom.RandomSeed;
        }
        // ProcessMine receives the novice-guide victory panel, not TempEndPanel.
        ProcessMine.panel = TempEndPanel2;

        isStart = true;


    }

    void OnApplicationQuit()
    {
        CrossScene.Quit();
    }


    /// <summary>
    /// Adds scaled Time.deltaTime each Update, so it holds the seconds since this scene started; a
    /// time scale of 0 stops it.
    /// </summary>
    public float startTime { get; private set; }

    public FightMode fightMode;
    private void Start()
    {
        forcequittime = 0;
        leftInitPosition = transform.Find("LeftInitPosition");
        rightInitPosition = transform.Find("RightInitPosition");
        leftTalouPosition = transform.Find("LeftTalouEnergy");
        rightTalouPosition = transform.Find("RightTalouEnergy");
        leftLock = transform.Find("LeftCowboyLock");
        rightLock = transform.Find("RightCowboyLock");
        selectSceneUrl = "Scene/Forest";

        Debug.LogError(currentScene);

        // A scene name that matches no case spawns nobody, leaving leftPlayer and rightPlayer
        // null. Update and FixedUpdate check only rightPlayer for null.
        switch (currentScene)
        {
            case "daytime_nobody":
                connected = false;
                StatisticaManager.Instance.isStatistica = false;
                fightMode = HeroListInfo.Instance.standAloneFightMode;  
                CombatSceneStartGame();
                break;
            case "networking":
                CMPlaySDKUtils.Instance.ReportFirstData((byte)12, 0);
                fightMode = HeroListInfo.Instance.currentFightMode; 
                // Networking counts as connected only when CrossScene.templeft is set; statistics
                // are collected only when it is not.
                connected = CrossScene.templeft == null ? false : true;
                StatisticaManager.Instance.isStatistica = connected ? false : true;
                NetWorkingStartGame(connected);
                break;
            case "NoviceGuide":
                StatisticaManager.Instance.isStatistica = false;
                connected = false;
                NoviceGuideSceneStartGame(); 
                break;
            // Pve does not assign fightMode, so the serialized value stays in place.
            case "Pve":
                PveSceneStartGame();
                break;
            // Reward spawns one left player with a random hero. Its right side is an AiController
            // tower given a null hero array and no talent argument.
            case "Reward":
                fightMode = FightMode.Single;
                CreateLeftPlayer();
                rightPlayer = (Instantiate(Resources.Load(selectSceneUrl + "/towerStone_Black"), rightInitPosition.position, Quaternion.identity) as GameObject).AddComponent<AiController>();
                rightPlayer.transform.localScale = new Vector3(-1, 1, 1);
                rightPlayer.SetInitPosition(null, rightTalouPosition, energySpace, false);
                break;
        }
        if (Replaying)
        {
            isTimeStart = true;
        }
    }


    /// <summary>
    /// Static, so it outlives this component; OnDestroy sets it back to false for the next battle.
    /// </summary>
    public static bool connected = false;

    /// <summary>
    /// Static list shared by every GameController instance and kept across scene loads.
    /// </summary>
    public static List<Bullet> AllBullet = new List<Bullet>();

    /// <summary>
    /// 游戏结束回调事件
    /// </summary>
    public System.Action onDestroy;

    /// <summary>
    /// Clears pools, managers and static player state, so a later battle starts without leftover
    /// objects or references.
    /// </summary>
    private void OnDestroy()
    {
        connected = false;
        AvatarSystem.Instance.Dispose();
        Singleton<BulletManager>.Instance.Clear();
        FightRemindManager.Instance.Clear();
        GenericityPool<Effect>.Clear();
        GenericityPool<DataShowText>.Clear();
        GenericityPool<Buff>.Clear();
        GenericityPool<Enemy>.Clear();
        GenericityPool<StorageShow>.Clear();
        GenericityPool<BoxresultItem>.Clear();
        Singleton<TalouEnergyManager>.Instance.Clear();
        TowerManager.Instance.Clear();
        EffectManager.Instance.Clear();
        FunctionExtend.Clear();
        AiMatching.Instance.Reset();
        Net_in.Reset();
        SinglePlayerMove.players = null;
        // Runs the callback once and then drops it, so subscribers are not called again and are
        // not held on to.
        if (onDestroy != null)
        {
            onDestroy();
        }
        onDestroy = null;
    }

    public void ClickSave()
    {

    }

    private void Update()
    {
        // Order matters: GameEnd reads CrossScene.TempGGinfo and ProcessMine.Gameend before
        // ResultManager updates in the same frame.
        startTime += Time.deltaTime;
        EffectManager.Instance.OnUpdate();
        GameEnd();
        ResultManager.Instance.OnUpdate();
        // A one-shot flag, cleared before the scene load so it cannot start the load twice.
        if (CrossScene.BacktoMatch)
        {
            CrossScene.BacktoMatch = false;
            SceneManager.LoadScene("New Scene");
        }
        TPS = PlaySpeed;
        // Pressing B deals 10000 damage to the right player, when one exists.
        if (rightPlayer != null && Input.GetKeyDown(KeyCode.B))
        {
            rightPlayer.shootBehaviour.TakeDamage(10000, false, false);
        }
    }

    private void FixedUpdate()
    {
        // backkill only moves from 0 to 1. For example, right hp 18 with left backkill 0 sets left
        // backkill to 1, and later frames leave it at 1. Only rightPlayer is checked for null
        // here.
        if (rightPlayer != null)
        {
            if (rightPlayer.shootBehaviour.currnetHp <= 20 && leftPlayer.shootBehaviour.BST.backkill == 0)
            {
                leftPlayer.shootBehaviour.BST.backkill = 1;
            }
            if (leftPlayer.shootBehaviour.currnetHp <= 20 && rightPlayer.shootBehaviour.BST.backkill == 0)
            {
                rightPlayer.shootBehaviour.BST.backkill = 1;
            }
        }
    }

    public void Forcequit()
    {
            // Passes the force-quit straight to ProcessMine.
            ProcessMine.ForceQuit();
    }

    /// <summary>
    /// PVE模式
    /// </summary>
    private void PveSceneStartGame()
    {
        connected = false;
        isOpenFriendDamage = false;
        // Three spawn points step back from the left spawn. With the spawn at (0,0,0) they are
        // (-2,0,-0.2), (0,0,0) and (-4,0,-0.4), so player 1 stands on the spawn itself.
        Vector3[] initPosition = new Vector3[3];
        initPosition[0] = leftInitPosition.position - new Vector3(2, 0, 0.2f);
        initPosition[1] = leftInitPosition.position;
        initPosition[2] = leftInitPosition.position - new Vector3(4, 0, 0.4f);

        SinglePlayerMove.players = new SinglePlayerMove[3];
        // The survivor count starts at the number of PVE players spawned.
        SinglePlayerMove.survival = 3; //单机pve设置
        // Each pass reads HeroInfoDict entries 0 to 2 and overwrites leftPlayer. All three towers
        // use the tower from GetCurrentHeroInfo.
        for (int i = 0; i < 3; i++)
        {
            IHeroType[] iheroTypeArray = new IHeroType[1];
            Debug.Log(HeroListInfo.Instance.HeroInfoDict[i].weapon);
            iheroTypeArray[0] = Singleton<HeroManager>.Instance.GetHeroType(HeroListInfo.Instance.HeroInfoDict[i].hero, HeroListInfo.Instance.HeroInfoDict[i].skin, HeroListInfo.Instance.HeroInfoDict[i].weaponSkin, "Forest");
            leftPlayer = (Instantiate(Resources.Load(selectSceneUrl + "/towerStone_Black"), initPosition[i], Quaternion.identity) as GameObject).AddComponent<SinglePlayerMove>();
            ((SinglePlayerMove)leftPlayer).id = i;
            leftPlayer.transform.localScale = Vector3.one;
            leftPlayer.SetInitPosition(iheroTypeArray, leftTalouPosition, energySpace, true, EquippedTalents.Of(iheroTypeArray));
            SinglePlayerMove.players[i] = leftPlayer as SinglePlayerMove;
            SetTowerSprite(leftPlayer, HeroListInfo.Instance.GetCurrentHeroInfo().tower);
        }
        // Points leftPlayer back to player 0 after the loop, and sets the controlled ID to that
        // player's id (0).
        leftPlayer = SinglePlayerMove.players[0];
        SinglePlayerMove.ID = SinglePlayerMove.players[0].id;
    }

    //新手引导
    private void NoviceGuideSceneStartGame()
    {
        // The guide always uses Revolver, Ninjia and Bazooka with default skins. Both sides get
        // this same array.
        IHeroType[] iheroTypeArray = {
                                         Singleton<HeroManager>.Instance.GetHeroType(HeroType.Revolver.ToString(),"Default","Default", "Forest"),
                                         Singleton<HeroManager>.Instance.GetHeroType(HeroType.Ninjia.ToString(),"Default","Default", "Forest"),
                                         Singleton<HeroManager>.Instance.GetHeroType(HeroType.Bazooka.ToString(),"Default","Default", "Forest")
                                     };

        leftPlayer = (Instantiate(Resources.Load(selectSceneUrl + "/towerStone_Black"), leftInitPosition.position, Quaternion.identity) as GameObject).AddComponent<NoviceGuideMove>();
        // Only the left switch button is wired to a player in the guide.
        UiController.Instance.leftSwitchBtn.pc = leftPlayer;
        //先设3个按钮，到时传入英雄数组

        UiController.Instance.leftSwitchBtn.AddButtonEvent(iheroTypeArray);
        leftPlayer.transform.localScale = Vector3.one;
        // Three separate LoadTalentData calls give one talent array per hero slot.
        leftPlayer.SetInitPosition(iheroTypeArray, leftTalouPosition, energySpace, true, new Talent[][] { Singleton<TalentManager>.Instance.LoadTalentData(),
                                                                                                                Singleton<TalentManager>.Instance.LoadTalentData(),
                                                                                                                Singleton<TalentManager>.Instance.LoadTalentData()});
        SetTowerSprite(leftPlayer, "1");

        // The right side uses the guide AI component and a scale of (-1,1,1) to mirror it across
        // x.
        rightPlayer = (Instantiate(Resources.Load(selectSceneUrl + "/towerStone_Black"), rightInitPosition.position, Quaternion.identity) as GameObject).AddComponent<NoviceGuideAlMove>();
        rightPlayer.transform.localScale = new Vector3(-1, 1, 1);
        rightPlayer.SetInitPosition(iheroTypeArray, rightTalouPosition, energySpace, false, new Talent[][] { Singleton<TalentManager>.Instance.LoadTalentData(),
                                                                                                                Singleton<TalentManager>.Instance.LoadTalentData(),
                                                                                                                Singleton<TalentManager>.Instance.LoadTalentData()});
        SetTowerSprite(rightPlayer, "1");
    }

    /// <summary>
    /// Reset to 0 in Start.
    /// </summary>
    public float forcequittime;

    private void CombatSceneStartGame()
    {
        // Creates one headshot_blood effect and hands it straight back to the pool, so the pool
        // already holds an instance before combat begins.
        Effect ef = GenericityPool<Effect>.Instantiate("Effect/Bullet", "headshot_blood", Vector3.zero, Quaternion.identity);
        GenericityPool<Effect>.SaveGameObject(ef);

        CreateLeftPlayer();
        CreateRightPlayer();
    }

    /// <summary>
    /// 获取不重复的英雄列表
    /// </summary>
    /// <param name="length">列表长度</param>
    /// <returns></returns>
    private string[] GetHeros(int length)
    {
        // Partly shuffles the enum names: each of the first length slots is swapped with a random
        // slot from the whole array. For example, [A,B,C,D] with length 1 and randomIndex 2 gives
        // [C,B,A,D]. Swaps only reorder the names, so the first length entries are distinct, and
        // length must not exceed the number of names. The full array is returned, and callers read
        // only the first length entries.
        string[] names = System.Enum.GetNames(typeof(HeroType));
        for (int i = 0; i < length; i++)
        {
            int randomIndex = Random.Range(0, names.Length);
            if (randomIndex == i)
            {
                continue;
            }
            string temp = names[i];
            names[i] = names[randomIndex];
            names[randomIndex] = temp;
        }
        return names;
    }

    private void CreateLeftPlayer()
    {
        // Single mode fields one hero and any other mode fields three, and this count also sets
        // how many names GetHeros shuffles.
        IHeroType[] iheroTypeArray = new IHeroType[fightMode == FightMode.Single ? 1 : 3];
        string[] heroNames = GetHeros(iheroTypeArray.Length);
        for (int i = 0; i < iheroTypeArray.Length; i++)
        {
            iheroTypeArray[i] = Singleton<HeroManager>.Instance.GetHeroType(heroNames[i], "Default", "Default", "Forest");
        }
       

        leftPlayer = (Instantiate(Resources.Load(selectSceneUrl + "/towerStone_Black"), leftInitPosition.position, Quaternion.identity) as GameObject).AddComponent<PlayerController>();
        // Hero switch buttons exist only in Group mode. In Single mode the single hero needs no
        // switching.
        if (fightMode == FightMode.Group)
        {
            UiController.Instance.leftSwitchBtn.pc = leftPlayer;
            UiController.Instance.leftSwitchBtn.AddButtonEvent(iheroTypeArray);
        }
        leftPlayer.transform.localScale = Vector3.one;
        // Left talents come from EquippedTalents for the chosen heroes, while the right side gets
        // three fresh LoadTalentData arrays.
        leftPlayer.SetInitPosition(iheroTypeArray, leftTalouPosition, energySpace, true, EquippedTalents.Of(iheroTypeArray));
        SetTowerSprite(leftPlayer, "1");
    }

    private void CreateRightPlayer()
    {
        IHeroType[] iheroTypeArray = new IHeroType[fightMode == FightMode.Single ? 1 : 3];
        string[] heroNames = GetHeros(iheroTypeArray.Length);
        for (int i = 0; i < iheroTypeArray.Length; i++)
        {
            iheroTypeArray[i] = Singleton<HeroManager>.Instance.GetHeroType(heroNames[i], "Default", "Default", "Forest");
        }
        rightPlayer = (Instantiate(Resources.Load(selectSceneUrl + "/towerStone_Black"), rightInitPosition.position, Quaternion.identity) as GameObject).AddComponent<PlayerController>();
        if (fightMode == FightMode.Group)
        {
            UiController.Instance.rightSwitchBtn.pc = rightPlayer;
            UiController.Instance.rightSwitchBtn.AddButtonEvent(iheroTypeArray);
        }
        // An x scale of -1 mirrors the right tower to face the left one.
        rightPlayer.transform.localScale = new Vector3(-1, 1, 1);
        rightPlayer.SetInitPosition(iheroTypeArray, rightTalouPosition, energySpace, false, new Talent[][] { Singleton<TalentManager>.Instance.LoadTalentData(),
                                                                                                                Singleton<TalentManager>.Instance.LoadTalentData(),
                                                                                                                Singleton<TalentManager>.Instance.LoadTalentData()});
        SetTowerSprite(rightPlayer, "1");
    }


    /// <summary>
    /// The parameter hides the static field of the same name, though Start passes that field's
    /// value.
    /// </summary>
    private void NetWorkingStartGame(bool connected)
    {
        NetWorkingCreateLeftPlayer(connected);
        NetWorkingCreateRightPlayer(connected);

    }

    private void NetWorkingCreateLeftPlayer(bool connected)
    {
        IHeroType[] iheroTypeArray = new IHeroType[fightMode == FightMode.Single ? 1 : 3];
        for (int i = 0; i < iheroTypeArray.Length; i++)
        {
            if (connected)
            {
                // Online, each hero's skin name is looked up by index:
                // Data.RawRole[type].SkinSet[Skin], so a Skin index outside SkinSet would fail
                // here.
                iheroTypeArray[i] = Singleton<HeroManager>.Instance.GetHeroType(CrossScene.templeft.Heros[i].Type.ToString(), Data.RawRole[CrossScene.templeft.Heros[i].Type].SkinSet[CrossScene.templeft.Heros[i].Skin], CrossScene.templeft.Heros[i].Weapon.GetName(), "Forest");
            }
            else
            {
                // Offline, the heroes, skins and weapon skins come from the player's selected hero
                // list.
                iheroTypeArray[i] = Singleton<HeroManager>.Instance.GetHeroType(HeroListInfo.Instance.SelectHeroInfoList.heroInfoList[i].hero, HeroListInfo.Instance.SelectHeroInfoList.heroInfoList[i].skin, HeroListInfo.Instance.SelectHeroInfoList.heroInfoList[i].weaponSkin, "Forest");
            }
        }
        // Offline, the left side is a local PlayerController; online it becomes a NetWorkingMove
        // fed from the network.
        if (!connected)
        {
            leftPlayer = (Instantiate(Resources.Load(selectSceneUrl + "/towerStone_Black"), leftInitPosition.position, Quaternion.identity) as GameObject).AddComponent<PlayerController>();
        }
        else
        {
            leftPlayer = (Instantiate(Resources.Load(selectSceneUrl + "/towerStone_Black"), leftInitPosition.position, Quaternion.identity) as GameObject).AddComponent<NetWorkingMove>();
        }
        if (fightMode == FightMode.Group)
        {
            UiController.Instance.leftSwitchBtn.pc = leftPlayer;
            UiController.Instance.leftSwitchBtn.AddButtonEvent(iheroTypeArray);
        }

        leftPlayer.transform.localScale = Vector3.one;
        // Online, EquippedTalents.Of receives an empty hero array instead of the heroes being
        // spawned.
        leftPlayer.SetInitPosition(iheroTypeArray, leftTalouPosition, energySpace, true, EquippedTalents.Of(connected ? new IHeroType[0] : iheroTypeArray));
        // Tower skin: online it comes from templeft.TowerSkin; offline Single mode reads
        // HeroInfoDict[3] and other modes read HeroInfoDict[0].
        SetTowerSprite(leftPlayer, connected ? CrossScene.templeft.TowerSkin.ToString() : (fightMode == FightMode.Single ? HeroListInfo.Instance.HeroInfoDict[3].tower : HeroListInfo.Instance.HeroInfoDict[0].tower));
    }

    private void NetWorkingCreateRightPlayer(bool connected)
    {
        IHeroType[] iheroTypeArray = new IHeroType[fightMode == FightMode.Single ? 1 : 3];
        for (int i = 0; i < iheroTypeArray.Length; i++)
        {
            if (connected)
            {
                iheroTypeArray[i] = Singleton<HeroManager>.Instance.GetHeroType(CrossScene.tempright.Heros[i].Type.ToString(), Data.RawRole[CrossScene.tempright.Heros[i].Type].SkinSet[CrossScene.tempright.Heros[i].Skin], CrossScene.tempright.Heros[i].Weapon.GetName(), "Forest");
            }
            else
            {
                // Offline, the opponent uses heroes from AiMatching with default skins and a
                // FightAiMove component.
                iheroTypeArray[i] = Singleton<HeroManager>.Instance.GetHeroType(AiMatching.Instance.AiHerotypeArray[i], "Default", "Default", "Forest");
            }
        }
        if (!connected)
        {
            rightPlayer = (Instantiate(Resources.Load(selectSceneUrl + "/towerStone_Black"), rightInitPosition.position, Quaternion.identity) as GameObject).AddComponent<FightAiMove>();
        }
        else
        {
            rightPlayer = (Instantiate(Resources.Load(selectSceneUrl + "/towerStone_Black"), rightInitPosition.position, Quaternion.identity) as GameObject).AddComponent<NetWorkingMove>();
        }
        rightPlayer.transform.localScale = new Vector3(-1, 1, 1);
        rightPlayer.SetInitPosition(iheroTypeArray, rightTalouPosition, energySpace, false, new Talent[][] { Singleton<TalentManager>.Instance.LoadTalentData(),
                                                                                                                Singleton<TalentManager>.Instance.LoadTalentData(),
                                                                                                                Singleton<TalentManager>.Instance.LoadTalentData()});
        // The int Random.Range excludes its upper bound, so with SpriteCount 5 the offline AI
        // tower is "1" to "4".
        SetTowerSprite(rightPlayer, connected ? CrossScene.tempright.TowerSkin.ToString() : Random.Range(1, TowerManager.Instance.SpriteCount).ToString());
    }

    void SetTowerSprite(MoveBehaviour move, string tower)
    {
        // Expects a child named "tower_01" carrying TowerInfo, and passes the side from
        // move.operation.isLeft.
        move.transform.Find("tower_01").GetComponent<TowerInfo>().SetTowerSprite(tower, move.operation.isLeft);
    }

    /// <summary>
    /// 重置Transform
    /// 坐标归零
    /// </summary>
    /// <param name="tr">Transform</param>
    public void ResetTransForm(Transform tr)
    {
        // Sets local position, rotation and scale back to identity values, relative to the parent.
        tr.transform.localPosition = new Vector3(0, 0, 0);
        tr.transform.localRotation = Quaternion.identity;
        tr.transform.localScale = new Vector3(1, 1, 1);
    }

    public void GameOver()
    {
        // Only shows the restart button; OnReStartClick performs the reload.
        UiController.Instance.reStartBtn.gameObject.SetActive(true);
    }

    public bool isOpenFriendDamage;
    public GameObject winnerIcon;
    public Define.GGInfo gginfo = null;

    public void GameEnd()
    {
        // Copies CrossScene.TempGGinfo only while no result is pending locally.
        if (CrossScene.TempGGinfo != null && gginfo == null)
        {
            gginfo = CrossScene.TempGGinfo;
        }
        if (gginfo != null)
        {
            // The finish panel is shown only when connected. Offline, gginfo stays set and no
            // panel opens.
            if (connected)
            {
                UiController.Instance.finishPanel.Show(gginfo);
                gginfo = null;
            }
        }
        // Runs every frame from Update, so the panel is set active again each frame while Gameend
        // is true.
        if (ProcessMine.Gameend == true)
        {
            TempEndPanel.SetActive(true);
        }
    }

    public void Back()
    {
        // ProcessMine runs its back-to-match step before ResultManager is initialised again.
        ProcessMine.BacktoMatch();
        ResultManager.Instance.Init();
    }

    public void OnBackBtn()
    {
        // Loads the same scene that the BacktoMatch flag in Update loads.
        SceneManager.LoadScene("New Scene");
    }

    public void OnReStartClick()
    {
        // Reloading the standalone scene runs Awake again, which draws a new XRandom seed.
        SceneManager.LoadScene("daytime_nobody");
    }

    /// <summary>
    /// Passed unchanged to every SetInitPosition call on both sides.
    /// </summary>
    [SerializeField]
    float energySpace;

    #region 单例
    /// <summary>
    /// Assigned in Awake; a later GameController's Awake replaces it.
    /// </summary>
    public static GameController Instance;
    #endregion

    public GameObject TempEndPanel;

    /// <summary>
    /// 新手引导胜利用
    /// </summary>
    public GameObject TempEndPanel2;
    /// <summary>
    /// Set to true at the end of Awake.
    /// </summary>
    public bool isStart;
}
