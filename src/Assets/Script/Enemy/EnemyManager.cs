// Missing from the first commit: the PVE scene's enemy manager: spawns the waves, the call-fire gunners and the boss, moves enemies and
// enemy bullets, keeps the towers' shared move energy (原力) and the kills, and ends the mission.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the PVE battle loop each frame. A timer picks a random enemy kind and asks for a wave.
/// Refresh spawns that wave, or the boss once enough rounds have passed in Mission mode. Live
/// enemies are moved and updated, and those out of hp or marked dead go to a dying list. There they
/// keep updating until isDie, then return to the pool, and enemy bullets are handled the same way.
/// forceGiven is copied to every player's move energy. End runs at most once: it starts the server
/// settlement and a return to "New Scene" that waits for it.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public static EnemyManager Instance { get; private set; }

    //场景中活着的怪物
    public List<Enemy> enemyGroup = new List<Enemy>();
    private List<Enemy> dieEnemys = new List<Enemy>();
    private List<EnemyBullet> enemyBullets = new List<EnemyBullet>();

    public Boss Boss;
    public bool isHasBoss;
    public bool isPause;
    //为true时刷新一波怪物
    public bool isRefresh;

    //怪物表(LoadDefineFile<EnemyObject>)中的名字,也是Resources/Enemy下的预制体名
    public string[] enemyNames = { "Enemy1", "Enemy2", "Enemy3", "Enemy4", "Enemy6" };
    public string bossName = "Boss1";
    //几波之后出Boss(无尽模式不出)
    public int bossRound = 5;
    public float refreshTime = 15;
    public float enemyX = -15;
    public float[] enemyY = { -2, 6 };

    //原力,移动和换人消耗
    public int forceGiven { get; private set; }
    //击杀记录(按种类)
    public Dictionary<int, int> strikeRecord = new Dictionary<int, int>();
    public int roundNum { get; private set; }
    private int enemyType;
    private float lastRefreshTime;
    private bool isEnd;
    private bool isSettled;

    private void Awake()
    {
        Instance = this;
        // Makes the first Update spawn a wave at once, since lastRefreshTime starts at 0.
        isRefresh = true;
    }

    //敌人子弹的对象池随场景销毁 (怪物的由GameController清空)
    private void OnDestroy()
    {
        GenericityPool<EnemyBullet>.Clear();
    }

    private void Update()
    {
        if (isPause)
        {
            return;
        }
        // Once a boss exists, timed waves stop, because Refresh is only ever requested here or by
        // isRefresh.
        if (!isHasBoss && Time.time - lastRefreshTime >= refreshTime)
        {
            SetEnemyType(Random.Range(0, enemyNames.Length));
            isRefresh = true;
        }
        if (isRefresh)
        {
            isRefresh = false;
            Refresh();
        }
        //Boss被打败, 关卡结束 (hp在Boss的Start里设置)
        if (isHasBoss && Boss != null && Boss.hp > 0 && Boss.currnetHp <= 0)
        {
            End();
        }
        // Walks backwards so RemoveAt does not skip the element after a removed one.
        for (int i = enemyGroup.Count - 1; i >= 0; i--)
        {
            Enemy enemy = enemyGroup[i];
            enemy.Move();
            enemy.OnUpdate();
            if (enemy.currnetHp <= 0 || enemy.isDie)
            {
                enemyGroup.RemoveAt(i);
                dieEnemys.Add(enemy);
            }
        }
        // A dying enemy still gets OnUpdate each frame until it sets isDie; only then is it handed
        // back to the pool.
        for (int i = dieEnemys.Count - 1; i >= 0; i--)
        {
            dieEnemys[i].OnUpdate();
            if (dieEnemys[i].isDie)
            {
                GenericityPool<Enemy>.SaveGameObject(dieEnemys[i]);
                dieEnemys.RemoveAt(i);
            }
        }
        for (int i = enemyBullets.Count - 1; i >= 0; i--)
        {
            enemyBullets[i].OnUpdate();
            if (enemyBullets[i].isDie)
            {
                GenericityPool<EnemyBullet>.SaveGameObject(enemyBullets[i]);
                enemyBullets.RemoveAt(i);
            }
        }
    }

    //下一次刷新的怪物种类
    public void SetEnemyType(int type)
    {
        // Keeps the index inside enemyNames, e.g. 7 with five names becomes 4, and -1 becomes 0.
        enemyType = Mathf.Clamp(type, 0, enemyNames.Length - 1);
    }

    private void Refresh()
    {
        lastRefreshTime = Time.time;
        // With bossRound 5, refreshes at roundNum 0 to 4 spawn waves, and the next one spawns the
        // boss instead. Returning early leaves roundNum unchanged.
        if (roundNum >= bossRound && !isHasBoss && Boss == null && HeroListInfo.Instance.pveModelInfo.pveMode == PveMode.Mission)
        {
            GenerateBoss();
            return;
        }
        // Waves grow by one enemy a round, e.g. roundNum 2 gives 5 enemies.
        int num = 3 + roundNum;
        for (int i = 0; i < num; i++)
        {
            // Enemies line up 2 units apart leftwards from enemyX (-15, -17, -19…), each at a
            // random height between enemyY[0] and enemyY[1].
            GenerateEnemy(enemyNames[enemyType], new Vector3(enemyX - i * 2, Random.Range(enemyY[0], enemyY[1]), 0));
        }
        roundNum++;
    }

    private Enemy GenerateEnemy(string enemyName, Vector3 pos)
    {
        Enemy enemy = GenericityPool<Enemy>.GetGameObject("Enemy", enemyName, pos, Quaternion.identity);
        // Receives the round number before the increment below, so the first wave gets 0.
        enemy.OnStart(enemyName, roundNum);
        enemyGroup.Add(enemy);
        return enemy;
    }

    private void GenerateBoss()
    {
        Boss = Instantiate(Resources.Load<Boss>("Enemy/" + bossName), new Vector3(enemyX, (enemyY[0] + enemyY[1]) / 2, 0), Quaternion.identity);
        Boss.Init(bossName);
        isHasBoss = true;
    }

    /// <summary>
    /// 支援射手, isLeft为true时是玩家的支援
    /// </summary>
    public void GenerateCallFire(bool isLeft, float y, string enemyName)
    {
        // The player's support appears mirrored on the right (x = 15 with the default enemyX); the
        // enemy's support appears at enemyX.
        GenerateEnemy(enemyName, new Vector3(isLeft ? -enemyX : enemyX, y, 0));
    }

    public EnemyBullet GenEnemyBullet(string bulletName, Vector3 pos, Quaternion qua)
    {
        EnemyBullet bullet = GenericityPool<EnemyBullet>.GetGameObject("Enemy/Bullet", bulletName, pos, qua);
        enemyBullets.Add(bullet);
        return bullet;
    }

    //击杀怪物获得原力
    public void AddForceGiven(int num)
    {
        forceGiven += num;
        SetPlayersEnergy();
    }

    public void ConsumeEnergy(int energy)
    {
        // Never goes below 0, e.g. 3 minus 5 leaves 0.
        forceGiven = Mathf.Max(0, forceGiven - energy);
        SetPlayersEnergy();
    }

    /// <summary>
    /// Overwrites rather than adds, so all players always show the same shared pool.
    /// </summary>
    private void SetPlayersEnergy()
    {
        if (SinglePlayerMove.players == null)
        {
            return;
        }
        for (int i = 0; i < SinglePlayerMove.players.Length; i++)
        {
            SinglePlayerMove.players[i].currentMoveEnergy = forceGiven;
        }
    }

    public void AddStrikeRecord(int kind)
    {
        int num;
        // TryGetValue leaves num at 0 for a kind not yet recorded, so the first kill stores 1.
        strikeRecord.TryGetValue(kind, out num);
        strikeRecord[kind] = num + 1;
    }

    //玩家全部阵亡或能量墙被打破
    public void End()
    {
        // Stops a second call from starting a second settlement and scene load.
        if (isEnd)
        {
            return;
        }
        isEnd = true;
        isPause = true;
        //Boss被打败为胜利
        bool isWin = Boss != null && Boss.hp > 0 && Boss.currnetHp <= 0;
        StartCoroutine(Settlement(isWin));
        StartCoroutine(BackToMain());
    }

    //关卡结算: 胜利时服务器和本地记录通关
    IEnumerator Settlement(bool isWin)
    {
        PveModelInfo info = HeroListInfo.Instance.pveModelInfo;
        Define.LevelControl control = new Define.LevelControl();
        // Packs difficulty, chapter and mission into one number, e.g. harder 1, chapter 3, mission
        // 4 gives 200304. Endless mode with harder 0 gives 100000.
        control.ID = (info.harder + 1) * 100000 + (info.pveMode == PveMode.Mission ? info.chapter * 100 + info.mission : 0);
        control.State = Define.LevelState.SETTLEMENT;
        control.OnlyCode = CrossScene.AllInfo.OnlyCode;
        control.Value = isWin ? "WIN" : "LOSE";
        Define.Request request = new Define.Request();
        request.bys = Define.DataZip.Serialize(control);
        WWWForm form = new WWWForm();
        form.AddField("PVE", JsonUtility.ToJson(request));
        WWW w = new WWW(UploadData.Server, form);
        yield return w;
        // Set before the response is read, so BackToMain can leave even if reading it throws.
        isSettled = true;
        Define.Response response = Define.DataZip.DeSerialize<Define.Response>(w.bytes);
        Debug.Log("PVE结算 " + control.ID + " " + control.Value + " " + response.Code);
        if (isWin && response.Code == Define.ResponseCode.PVE_SETTLEMENT_SUCCESS)
        {
            //本地的通关记录(选关界面据此开启下一关)
            CrossScene.AllInfo.Statistic.Add("Summary", control.ID.ToString());
        }
    }

    IEnumerator BackToMain()
    {
        // The return takes at least 3 seconds and then waits for the settlement request to come
        // back.
        yield return new WaitForSeconds(3f);
        while (!isSettled)
        {
            yield return null;
        }
        SceneManager.LoadScene("New Scene");
    }
}
