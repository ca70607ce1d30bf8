/*
 * Singleton that finds the battle UI pieces by child path in Awake and runs round resets, scene
 * changes and restart buttons. Which pieces are looked up depends on the active scene name. Scenes
 * other than "NoviceGuide" get result icons and the left hit and critical panels. "daytime_nobody"
 * and "networking" get the right-side panels, and only "daytime_nobody" gets the right controls.
 * Transition fades a black panel in, resets managers and both shooters while the screen is dark,
 * then clears it and replays the ready effect. Other classes reach this object through Instance,
 * so they depend on Awake having run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
#pragma warning disable 618
using UnityEngine.SceneManagement;

public class UiController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; whichever instance woke last is the one others see.
    /// </summary>
    public static UiController Instance;

    [HideInInspector]
    public Button reStartBtn;
    /// <summary>
    /// 血条的父物体
    /// </summary>
    [HideInInspector]
    public Transform HpParent;
    /// <summary>
    /// 左边红蓝箭位置
    /// </summary>
    [HideInInspector]
    public Transform leftEneryPos;
    /// <summary>
    /// 右边红蓝箭位置
    /// </summary>       
    [HideInInspector]
    public Transform rightEneryPos;

    /// <summary>
    /// 向上移动图片
    /// </summary>
    Sprite upMoveSprite;
    /// <summary>
    /// 向下移动图片
    /// </summary>
    Sprite downMoveSprite;
    /// <summary>
    /// 向上移动按压图片
    /// </summary>
    Sprite pressUpMoveSprite;
    /// <summary>
    /// 向下移动按压图片
    /// </summary>
    Sprite pressDownMoveSprite;
    /// <summary>
    /// Must be assigned in the inspector, since Awake finds Hp, the energy positions and DataShow
    /// beneath it.
    /// </summary>
    public Transform viceUiTransform;

    /// <summary>
    ///左玩家操作板
    /// </summary>
    [HideInInspector]
    public PlayerOperationPanel leftPlayerOperation;
    /// <summary>
    ///右玩家操作板
    /// </summary>
    [HideInInspector]
    public PlayerOperationPanel rightPlayerOperation;
    /// <summary>
    /// 左玩家控制摇杆
    /// </summary>
    [HideInInspector]
    public Slider leftAimSlider;
    /// <summary>
    /// 右玩家控制摇杆
    /// </summary>
    [HideInInspector]
    public Slider rightAimSlider;
    /// <summary>
    /// 左玩家上下移动按钮
    /// </summary>
    [HideInInspector]
    public RepeatButton leftMoveButton;
    /// <summary>
    /// 右玩家上下移动按钮
    /// </summary>
    [HideInInspector]
    public RepeatButton rightMoveButton;
    /// <summary>
    /// 左玩家血量
    /// </summary>
    [HideInInspector]
    public HaemalStrand LeftHp;
    /// <summary>
    /// 右玩家血量
    /// </summary>
    [HideInInspector]
    public HaemalStrand RightHp;
    [HideInInspector]
    /// <summary>
    /// 左玩家技能按钮
    /// </summary>
    public SkillBtn LeftSkillBtn;
    [HideInInspector]
    /// <summary>
    /// 右玩家技能按钮
    /// </summary>
    public SkillBtn RightSkillBtn;
    /// <summary>
    /// 左玩家摇杆锁位置
    /// </summary>
    [HideInInspector]
    public Transform LeftLockPos;
    /// <summary>
    /// 右玩家摇杆锁位置
    /// </summary>
    [HideInInspector]
    public Transform RightLockPos;
    /// <summary>
    /// 准备火特效
    /// </summary>
    ParticleSystem readyFireObj;

    public Image blackPanel;

    public FinishPanel finishPanel;

    public NetWorkingSwitchBtn leftSwitchBtn;
    public NetWorkingSwitchBtn rightSwitchBtn;

    //每次出伤害后会出来的鲜明的文字 
    public HitPanel LeftHitPanel;
    
    public HitPanel RightHitPanel; 

    //暴击特效脚本 
    public CriticalPanel LeftCriticalPanel;
       
    public CriticalPanel RightCriticalPanel;
    public Transform width;
    [HideInInspector]
    public DataShow dataShow;

    #region 新增的
    [HideInInspector]
    public ResultShow LeftResult;
    [HideInInspector]
    public ResultShow RightResult;

    //胜利标志开
    public Sprite winOn;
    //胜利标志关
    public Sprite winOff;

    /// <summary>
    /// Three flags per side, filled only in the two scenes with a right-side player; index 0 starts
    /// true.
    /// </summary>
    private List<bool> leftHeroBools = new List<bool>();
    private List<bool> rightHeroBools = new List<bool>();
    #endregion

    #region 特效
    /// <summary>
    /// 开始战斗之前的准备
    /// </summary>
    public GameObject readyFire;
    /// <summary>
    /// 胜利时炸开的名字
    /// </summary>
    public GameObject victoryIocnEff;
    /// <summary>
    /// 黑屏的效果
    /// </summary>
    public GameObject blackChange;
    public GameObject winnerLogoL;
    public GameObject winnerLogoR;

    #endregion
    /// <summary>
    /// Captured in Awake; it chooses which lookups run and is the scene OnReStartBtn reloads.
    /// </summary>
    private string currentScene;

    void Awake()
    {
        //实体赋值 
        Instance = this;

        // Fight elements are loaded here when the scene was not entered through login, and the
        // sprite lookups at the end of Awake read from that manager.
        if (!LoginUI.isLoginEnter)
            FightSceneElementManager.Instance.LoadFightSceneElement();
        
        currentScene = SceneManager.GetActiveScene().name;

        // Transform.Find returns null for a missing path, so a renamed child throws here instead
        // of failing later.
        HpParent = viceUiTransform.transform.Find("Hp").transform;
        //载入面板赋值 
        leftPlayerOperation = transform.Find("LeftPlayerOperation").GetComponent<PlayerOperationPanel>();
        leftAimSlider = transform.Find("LeftAimSlider").GetComponent<Slider>();
        leftMoveButton = transform.Find("LeftButtonGroup/Move").GetComponent<RepeatButton>();
        rightMoveButton = transform.Find("RightButtonGroup/Move").GetComponent<RepeatButton>();
        LeftHp = transform.Find("LeftHp").GetComponent<HaemalStrand>();
        RightHp = transform.Find("RightHp").GetComponent<HaemalStrand>();
        LeftSkillBtn = transform.Find("LeftButtonGroup/Skill").GetComponent<SkillBtn>();

        LeftLockPos = leftMoveButton.transform.Find("LockPos").transform;

        RightLockPos = rightMoveButton.transform.Find("LockPos").transform;

        leftEneryPos = viceUiTransform.transform.Find("LeftEneryPos").transform;
        rightEneryPos = viceUiTransform.transform.Find("RightEneryPos").transform;

        dataShow = viceUiTransform.transform.Find("DataShow").GetComponent<DataShow>();

        // The novice guide scene has no result icons or left hit and critical panels, so these
        // fields stay unset there.
        if (currentScene != "NoviceGuide")
        {
        //results
            LeftResult = transform.Find("LeftResultIcon").GetComponent<ResultShow>();
            
            RightResult = transform.Find("RightResultIcon").GetComponent<ResultShow>();
        
        //Left Cri Hit
            LeftCriticalPanel = viceUiTransform.transform.Find("LeftCritical").GetComponent<CriticalPanel>();

            LeftHitPanel = viceUiTransform.transform.Find("LeftHitPanel").GetComponent<HitPanel>();
          
        }

        //right cri
        if (currentScene == "daytime_nobody" || currentScene == "networking")
        {
            //network operation
            if (currentScene == "daytime_nobody")
            {
                rightAimSlider = transform.Find("RightAimSlider").GetComponent<Slider>();
                RightSkillBtn = transform.Find("RightButtonGroup/Skill").GetComponent<SkillBtn>();
                rightPlayerOperation = transform.Find("RightPlayerOperation").GetComponent<PlayerOperationPanel>();
            }


            RightCriticalPanel = viceUiTransform.transform.Find("RightCritical").GetComponent<CriticalPanel>();
            
            RightHitPanel=viceUiTransform.transform.Find("RightHitPanel").GetComponent<HitPanel>();
            

            #region 新增的 
            //把两个数据 放进去 是是队长 关是有场上的队员
            leftHeroBools.Add(true);
            leftHeroBools.Add(false);
            leftHeroBools.Add(false);

            rightHeroBools.Add(true);
            rightHeroBools.Add(false);
            rightHeroBools.Add(false);
            // Runs after the lists above are filled; with its empty body the flags are only
            // stored.
            InitHeroMarksShow();

            #endregion
        }

        // These sprites are swapped in by SetMoveSprite for the up and down states.
        upMoveSprite = FightSceneElementManager.Instance.GetSprite("moveUp_1");
        pressUpMoveSprite = FightSceneElementManager.Instance.GetSprite("moveUp_2");
        downMoveSprite = FightSceneElementManager.Instance.GetSprite("moveDown_1");
        pressDownMoveSprite = FightSceneElementManager.Instance.GetSprite("moveDown_2");
        
    }

    void Start()
    {
        OnStart();
    }
    void OnStart()
    {
        if (readyFire != null)
        {
            PlayReadFireEffect(readyFire);
        }
    }

    /// <summary>
    /// 播放准备特效
    /// </summary>
    /// <param name="readyFire"></param>
    public void PlayReadFireEffect(GameObject readyFire)
    {
        // Spawned at a fixed world position and turned 180 degrees about y, then played with its
        // sound.
        readyFireObj = Instantiate(readyFire, new Vector3(0, 3, 19.6f), Quaternion.Euler(0, 180, 0)).GetComponent<ParticleSystem>();
        readyFireObj.Play();
        SoundManager.instance.Play("ready_fire");
    }

    /// <summary>
    /// 设置移动按钮上的图片
    /// </summary>
    /// <param name="isleft">摇杆是否是左边的</param>
    /// <param name="isUp">true为显示向上移动按钮图片，false为向下移动按钮图片</param>
    public void SetMoveSprite(bool isleft, bool isUp)
    {
        // Returns early when the right button has no image; the left button is not checked.
        if (!isleft && !rightMoveButton.image)
            return;

        Image moveBtn = isleft ? leftMoveButton.image : rightMoveButton.image;
        moveBtn.sprite = isUp ? upMoveSprite : downMoveSprite;
        
        // SpriteState is a struct, so it is copied, edited and assigned back; editing the copy
        // alone would not change the button.
        var spriteState = moveBtn.GetButton().spriteState;
        spriteState.pressedSprite = isUp ? pressUpMoveSprite : pressDownMoveSprite;
        moveBtn.GetButton().spriteState = spriteState;
    }

    public void BlackTransition()
    {
        StartCoroutine(Transition());
    }

    public IEnumerator Transition()
    {
        blackPanel.gameObject.SetActive(true);

        var color = blackPanel.color;
        // Alpha rises 0.05 every 0.05 s, about one second in total. Float steps may stop just
        // short of 1, so the panel is then forced to black.
        for (float i = 0; i <= 1; i += 0.05f)
        {
            color = blackPanel.color;
            color.a = i;
            blackPanel.color = color;
            yield return new WaitForSeconds(0.05f);
        }

        blackPanel.color = Color.black;

        // All resets happen while the screen is fully black, so the player never sees the scene
        // being rebuilt.
        StatisticaManager.Instance.Reset();

        EffectManager.Instance.DeleteAllEffect();

        TowerManager.Instance.DeleteAllTowerBuff();

        // Shooters are deactivated before ReStart and are not reactivated in this method.
        GameController.Instance.leftPlayer.shootBehaviour.gameObject.SetActive(false);
        GameController.Instance.rightPlayer.shootBehaviour.gameObject.SetActive(false);
        
        // The network restart is only sent when connected.
        if (GameController.connected)
        {
            Net_in.ReStart();
        }
        GameController.Instance.leftPlayer.shootBehaviour.ReStart();
        GameController.Instance.rightPlayer.shootBehaviour.ReStart();

        GameController.Instance.isStart = true;

        yield return new WaitForSeconds(1f);

        // color still holds the last faded value, so only alpha drops to zero and the panel stays
        // active but clear.
        color.a = 0;
        blackPanel.color = color;

        // Players are told to wait for ready only after the screen clears, then the ready effect
        // plays again.
        GameController.Instance.leftPlayer.WaitReady();
        GameController.Instance.rightPlayer.WaitReady();

        OnStart();
    }

    /// <summary>
    /// Same fade as Transition(), but it loads sceneName instead of resetting the round in place.
    /// </summary>
    public IEnumerator Transition(string sceneName)
    {
        blackPanel.gameObject.SetActive(true);

        var color = blackPanel.color;
        for (float i = 0; i <= 1; i += 0.05f)
        {
            color = blackPanel.color;
            color.a = i;
            blackPanel.color = color;
            yield return new WaitForSeconds(0.05f);
        }

        blackPanel.color = Color.black;

        StatisticaManager.Instance.Reset();

        GameController.Instance.isStart = true;

        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Turns the right player's AiController off for two seconds, then back on.
    /// </summary>
    IEnumerator WaitAIEnabled()
    {
        AiController aiCtrl = GameController.Instance.rightPlayer.GetComponent<AiController>();
        aiCtrl.enabled = false;
        yield return new WaitForSeconds(2);
        aiCtrl.enabled = true;
    }


    /// <summary>
    /// 显示数据面板
    /// </summary>
    /// <param name="isleft"></param>
    /// <param name="pos"></param>
    /// <param name="data"></param>
    /// <param name="local"></param>
    public void DisplayDataShow(bool isleft, Vector3 pos, string data, float local = 0.6f)
    {
        dataShow.DisplayDataText(isleft, pos, data);
    }

    #region 数据的置空 

    /// <summary>
    /// 数据的置空
    /// </summary>
    void ResetRecordWinTime()
    {
        // Puts the static round record back to its start state; -1 marks no win mark for either
        // side.
        RecordWinTime.numberOfRound = 0;
        RecordWinTime.isOneRoundFinished = false;
        RecordWinTime.isCanMarked = false;
        RecordWinTime.markIndexL = -1;
        RecordWinTime.markIndexR = -1;
        RecordWinTime.winner = string.Empty;
        RecordWinTime.isBlackChange = false;
        RecordWinTime.RecordOpen = false;
        RecordWinTime.finalWinner = false;
        RecordWinTime.plusOne = 0;
        RecordWinTime.open = false;
        RecordWinTime.close = false;
        RecordWinTime.time = 0f;
        RecordWinTime.isDogfall = false;
        RecordWinTime.isSingle = false;
    }

    #endregion

    #region 按钮点击再来一局事件

    /// <summary>
    /// Clears effect and bullet pools, replaces the audio cache with an empty dictionary and
    /// reloads "daytime_nobody".
    /// </summary>
    void OnBtnAgainClick(GameObject go)
    {
        ResetRecordWinTime();//数据置空一下  并再一次存储第一局的数据

        GenericityPool<Effect>.Clear();

        Singleton<BulletManager>.Instance.Clear();

        SoundManager.instance.audioDic = new Dictionary<string, AudioClip>();

        SceneManager.LoadScene("daytime_nobody");
    }
    #endregion
    #region 按钮点击换英雄事件

    void OnBtnRoleChangeClick(GameObject go)
    {

        ResetRecordWinTime();//数据置空一下  并再一次存储第一局的数据

        GenericityPool<Effect>.Clear();

        Singleton<BulletManager>.Instance.Clear();

        SoundManager.instance.audioDic = new Dictionary<string, AudioClip>();

        // Group fights set CrossScene.isMPVP before returning to the main scene.
        if (GameController.Instance.fightMode == FightMode.Group)
        {
            CrossScene.isMPVP = true;
        }

        // All asset bundles are disposed before leaving, unlike the replay button.
        Singleton<AssetBundleManager>.Instance.DisposeAll();
        SceneManager.LoadScene("MainScene");
        
    }

    #endregion
    #region 按钮点击保存数据事件

    void OnBtnSaveRecordClick(GameObject go)
    {
    }
    #endregion
    #region 按钮点击重新开始事件 
    /// <summary>
    /// 按钮点击重新开始事件
    /// </summary>
    public void OnReStartBtn()
    {
        // Reloads the scene captured in Awake; unlike the replay button, it leaves RecordWinTime
        // and the audio cache as they are.
        GenericityPool<Effect>.Clear();

        Singleton<BulletManager>.Instance.Clear();

        SceneManager.LoadScene(currentScene);
    }
    #endregion

    #region 加载所有的人的不亮和亮的标号 和 队长 
    /// <summary>
    /// 加载所有的人的不亮和亮的标号 和 队长 
    /// </summary>
    void InitHeroMarksShow()
    {

    }
    #endregion
}
