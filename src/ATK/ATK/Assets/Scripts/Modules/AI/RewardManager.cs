/*
 * Tracks the player's gold and animates its on-screen counter, and runs the stake rounds in which
 * gold is put on deposit and paid back on a win. AddGold and ReduceGold change gold at once and
 * start Update's counter, which moves the shown lastGold toward gold over about 0.7 seconds.
 * CurrentGoldShow and ReduceCurrentGold instead step the shown value directly. Gamble stakes all
 * gold and GoOn stakes a given amount, each storing it in recordDeposit; Win pays it back (double
 * for Gamble) and End takes gold away. Reset must run first, since it caches the player and AI
 * controllers that the stake coroutines reset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LifeWall
{
}
public class RewardManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the last instance woken; other code reaches the manager through it.
    /// </summary>
    public static RewardManager Instance;
    private AudioSource audioSource;
    public int gold;

    /// <summary>
    /// Gold left right after GoOn's stake was taken; End in GoOn mode removes only what was gained
    /// above it.
    /// </summary>
    private int recordGold;
    /// <summary>
    /// Counter speed in gold per second, chosen so the gap between shown and real gold closes in
    /// 0.7 seconds.
    /// </summary>
    private float addSpeed;
    /// <summary>
    /// Direction of the counter: true counts up toward gold, false counts down.
    /// </summary>
    private bool isAdd;
    private bool isAddCoinStart;
    [SerializeField]
    private Text goldText;
    [SerializeField]
    private Text gambleGoldText;
    public Transform goldParent;
    public Transform goldTransform;
    public Transform gambleTransform;
    private Transform targetGoldIcon;

    /// <summary>
    /// Scale change per second for the icon pulse; z is zero, so only x and y change.
    /// </summary>
    private Vector3 gambleScale = new Vector3(10, 10, 0);
    private bool isMagnify;
    private bool isGambleScale;
    /// <summary>
    /// 上次金币数
    /// </summary>
    [HideInInspector]
    public float lastGold;
    /// <summary>
    /// 下次金币
    /// </summary>
    [HideInInspector]
    public int nextGold;

    #region 奖励数据
    [HideInInspector]
    public Vector2 killRewards = new Vector2(5, 8);
    [HideInInspector]
    public Vector2 killBossRewards = new Vector2(12, 26);
    private float gameStartDate;
    private int headShotGold;
    private int reviveNum;
    #endregion
    [HideInInspector]
    public int killNum;
    [HideInInspector]
    public float recordDeposit;
    private float showDeposit; private bool isWin;
    private bool isGamble;
    private bool isGoOn;
    public int effectGold; private AiController ac;
    private PlayerController pc;
    /// <summary>
    /// Audio starts disabled and is switched on only while the counter runs; gambleTransform must
    /// be assigned in the Inspector.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
        audioSource.enabled = false;
        gambleTransform.gameObject.SetActive(false);
    }
    private void Update()
    {
        // Counter: moves lastGold toward gold, snaps to it on overshoot, then stops and mutes the
        // sound. Example: 100 to 130 at about 42.9 per second takes 0.7 seconds.
        if (isAddCoinStart)
        {
            if (isAdd)
            {
                lastGold += addSpeed * Time.deltaTime;
                if (lastGold >= gold)
                {
                    lastGold = gold;
                    isAddCoinStart = false;
                    audioSource.enabled = false;
                }
            }
            else
            {
                lastGold -= addSpeed * Time.deltaTime;
                if (lastGold <= gold)
                {
                    lastGold = gold;
                    isAddCoinStart = false;
                    audioSource.enabled = false;
                }
            }
            goldText.text = ((int)lastGold).ToString();
        }
        // Icon pulse started by GambleCoinScale grows at 10 per second until x passes 1.2, then
        // shrinks and settles at 0.7. From 0.7 the climb takes about 0.05 seconds. targetGoldIcon
        // must already be set by Gamble or Win.
        if (isGambleScale)
        {
            if (isMagnify)
            {
                targetGoldIcon.localScale += gambleScale * Time.deltaTime;
                if (targetGoldIcon.localScale.x > 1.2f) isMagnify = false;
            }
            else
            {
                targetGoldIcon.localScale -= gambleScale * Time.deltaTime;
                if (targetGoldIcon.localScale.x <= 0.7f)
                {
                    targetGoldIcon.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                    isGambleScale = false;
                }
            }
        }
    }
    /// <summary>
    /// Spawns pooled coin effects, one every 0.1 seconds, and the loop runs count+1 times. Example:
    /// 250 gives effectGold (2+1)*6 = 18 and count 250/18+1 = 14, so 15 coins; 0 gives effectGold 6
    /// and count 1, so 2 coins. effectGold is public and keeps the last value.
    /// </summary>
    private IEnumerator GenerateGoldEffect(Vector3 vec, int normal, int _gold)
    {
        effectGold = (_gold / 100 + 1) * 6;
        int count = _gold / effectGold + 1;
        for (int i = 0; i <= count; i++)
        {
            GenericityPool<Effect>.GetGameObject("Reward", "Coin", vec, Quaternion.identity).Play(null, normal);
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// Mutes the sound only after every coin has been spawned.
    /// </summary>
    private IEnumerator GambleWin(Vector3 vec, int normal, int _gold)
    {
        yield return StartCoroutine(GenerateGoldEffect(vec, normal, _gold));
        audioSource.enabled = false;
    }
    private IEnumerator GambleEnter(int _gold)
    {
        gambleTransform.gameObject.SetActive(true);
        yield return StartCoroutine(GenerateGoldEffect(goldTransform.position, 1, _gold));
        PlayerAndAiReset();
    }
    private IEnumerator GoOnWin()
    {
        yield return StartCoroutine(DepositStatistics());
    }
    /// <summary>
    /// Takes the stake through ReduceGold so the counter animates down, records the remaining gold,
    /// then counts the deposit display up before resetting both fighters.
    /// </summary>
    private IEnumerator GoOnEnter(int _gold)
    {
        recordDeposit = _gold;
        ReduceGold((int)recordDeposit);
        recordGold = gold;
        gambleTransform.gameObject.SetActive(true);
        yield return StartCoroutine(DepositStatistics());
        goldText.text = gold.ToString();
        PlayerAndAiReset();
    }
    /// <summary>
    /// Animates showDeposit toward recordDeposit over about 0.7 seconds, one step per frame.
    /// Counting up stops at recordDeposit, but counting down stops only at 0; End and Win zero
    /// recordDeposit before starting it, so both ends match there. The local isAdd hides the field
    /// that Update uses.
    /// </summary>
    private IEnumerator DepositStatistics()
    {
        bool isAdd;
        if (recordDeposit >= showDeposit) isAdd = true;
        else isAdd = false;
        float speed = (recordDeposit - showDeposit) / 0.7f;
        while (true)
        {
            showDeposit += speed * Time.deltaTime;
            if (isAdd)
            {
                if (showDeposit >= recordDeposit)
                {
                    showDeposit = recordDeposit;
                    gambleGoldText.text = ((int)showDeposit).ToString();
                    break;
                }
            }
            else
            {
                if (showDeposit <= 0)
                {
                    showDeposit = 0;
                    gambleGoldText.text = ((int)showDeposit).ToString();
                    break;
                }
            }
            gambleGoldText.text = ((int)showDeposit).ToString();
            yield return null;
        }
    }
    public void GambleCoinScale()
    {
        isGambleScale = true;
        isMagnify = true;
    }
    /// <summary>
    /// Clears the stake mode and the counts for a new round and caches the fighters; the casts
    /// throw if GameController's players are of other types.
    /// </summary>
    public void Reset()
    {
        isGamble = false;
        isGoOn = false;
        reviveNum = 0;
        killNum = 0;
        goldText.text = gold.ToString();
        pc = (PlayerController)GameController.Instance.leftPlayer;
        ac = (AiController)GameController.Instance.rightPlayer;
    }
    public void AddGold(int _gold)
    {
        if (!isAddCoinStart)//第一次起跳需要赋一下lastGold
        {
            lastGold = gold;
        }
        gold += _gold;
        // Speed is measured from the shown value, so a new gain during a running count still
        // finishes within 0.7 seconds.
        addSpeed = (gold - lastGold) / 0.7f;
        isAddCoinStart = true;
        isAdd = true;
        audioSource.enabled = true;
    }
    public void ReduceGold(int _gold)
    {
        if (!isAddCoinStart)
        {
            lastGold = gold;
        }
        gold -= _gold;
        // Gold is clamped at 0, and the speed then uses the clamped total.
        if (gold < 0) gold = 0;
        addSpeed = (lastGold - gold) / 0.7f;
        isAddCoinStart = true;
        isAdd = false;
        audioSource.enabled = true;
    }
    /// <summary>
    /// Stops the counter and lowers only the shown value, clamped at 0; gold itself is unchanged.
    /// </summary>
    public void ReduceCurrentGold(int _gold)
    {
        lastGold -= _gold;
        if (lastGold < 0) lastGold = 0;
        isAddCoinStart = false;
        goldText.text = ((int)lastGold).ToString();
    }
    /// <summary>
    /// 豪赌时候用
    /// </summary>
    public void ReduceCurrentDeposit(int gold)
    {
        // Integer division halves the amount rounding down, so 7 takes off 3.
        showDeposit -= gold / 2;
        showDeposit = showDeposit < 0 ? 0 : showDeposit;
        gambleGoldText.text = showDeposit.ToString();
    }
    /// <summary>
    /// 豪赌时候用
    /// </summary>
    public void GambleGoldShow(int gold)
    {
        showDeposit += gold;
        // Capped at recordDeposit so the shown deposit never passes the stake.
        showDeposit = Mathf.Min(showDeposit, recordDeposit);
        gambleGoldText.text = ((int)showDeposit).ToString();
    }
    public void CurrentGoldShow(int _gold)
    {
        // Stops the counter and raises the shown value by hand, capped at the real total.
        isAddCoinStart = false;
        lastGold += _gold;
        lastGold = Mathf.Min(lastGold, gold);
        goldText.text = ((int)lastGold).ToString();
    }
    public void AddKillNum()
    {
        killNum += 1;
    }
    public void RecordStartTime()
    {
        gameStartDate = Time.time;
    }
    public void ContinuousHeadShot()
    {
        // Each consecutive head shot doubles the payout: 1, 2, 4, 8, until ContinuousHeadShotStop
        // sets it back to 0.
        if (headShotGold == 0)
        {
            AddGold(headShotGold += 1);
        }
        else
        {
            AddGold(headShotGold *= 2);
        }
    }
    public void ContinuousHeadShotStop()
    {
        headShotGold = 0;
    }
    /// <summary>
    /// 在当前30秒的时间内，时间越短金币越多，30秒后没有奖励
    /// </summary>
    /// <param name="time"></param>
    public void TimeToReward(float time)
    {
        // Measured from RecordStartTime. Example: 3 s gives 10, 7 s gives 6, 20 s gives 3, and 31
        // s gives nothing.
        float _time = time - gameStartDate;
        if (_time > 30) return;
        if (_time <= 5) AddGold(10);
        else if (_time <= 10) AddGold(6);
        else if (_time <= 30) AddGold(3);
    }
    public void End()
    {
        // Gamble loses all gold, GoOn removes only the gains above recordGold, and otherwise all
        // gold goes. In both stake modes the deposit display counts down to 0.
        if (isGamble)
        {
            ReduceGold(gold);
            recordDeposit = 0;
            StartCoroutine(DepositStatistics());
        }
        else if (isGoOn)
        {
            ReduceGold(gold - recordGold);
            recordDeposit = 0;
            StartCoroutine(DepositStatistics());
        }
        else
        {
            ReduceGold(gold);
        }
    }

    public void Win()
    {
        isWin = true;
        if (isGamble)
        {
            // Gamble pays double the stake, so a 50 stake adds 100. gold rises at once but the
            // counter is not started; lastGold is held at the old total, so CurrentGoldShow can
            // step the display up, capped at gold.
            showDeposit = (int)recordDeposit;
            lastGold = gold;
            gold += (int)recordDeposit * 2;
            targetGoldIcon = goldTransform;
            StartCoroutine(GambleWin(gambleTransform.position, -1, (int)recordDeposit * 2));
            recordDeposit = 0;
        }
        else if (isGoOn)
        {
            // GoOn returns the stake once through the animated counter, then GoOnWin counts the
            // deposit display down to 0.
            AddGold((int)recordDeposit);
            recordDeposit = 0;
            StartCoroutine(GoOnWin());
            Debug.Log("GoOn");
        }
    }

    public void Lose()
    {
        isWin = false;
        Debug.Log("输");
    }
    /// <summary>
    /// 豪赌
    /// </summary>
    public void Gamble()
    {
        isGamble = true;
        isGoOn = false;
        // All gold becomes the stake, and gold is set to 0 directly without the counter.
        recordDeposit = gold;
        gold = 0;
        targetGoldIcon = gambleTransform;
        StartCoroutine(GambleEnter((int)recordDeposit));
    }
    public void GoOn(int gold)
    {
        isGoOn = true;
        isGamble = false;
        StartCoroutine(GoOnEnter(gold));
    }
    /// <summary>
    /// Uses ac and pc cached by Reset, and ends any head-shot streak.
    /// </summary>
    private void PlayerAndAiReset()
    {
        ac.Resurgence();
        pc.RecoverState();
        headShotGold = 0;
    }
}
