/*
 * Spawns moving heal and bomb objects at random intervals at one side of the play area. A static
 * table of settings rows, keyed by ID and read through Define.Json, drives every choice. Start
 * fills the table once; FixedUpdate counts down and calls SpawnMovingThing, which picks a key by
 * SPWeight and passes it to Spawn. The heal and bomb builders then place and configure the object.
 * The "Setting" row must be loaded before the first FixedUpdate, because it supplies the interval
 * bounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovingThingSpawn : MonoBehaviour
{
    /// <summary>
    /// Seconds until the next spawn. The inspector value sets the first delay, and a spawn happens
    /// once the countdown drops below zero.
    /// </summary>
    public float NextSpawnTime;

    public GameObject Heal;
    public GameObject Bomb;
    public GameObject Rd;
    /// <summary>
    /// Lets SpawnRd reach the object that Spawn_Rd created, so it can rescale it.
    /// </summary>
    private GameObject LastSpawned;

    /// <summary>
    /// This table is static, so every spawner shares it. A null weight in a row leaves that row out
    /// of the matching weighted pick.
    /// </summary>
    public static Dictionary<string, MovingThingInfo> Info = new Dictionary<string, MovingThingInfo>();
    public class MovingThingInfo
    {
        public string ID;
        public float? SpawnRdTimeMax;
        public float? SpawnRdTimeMin;
        public float? Size;
        public int? SPWeight;
        public int? RDWeight;
        public int? Heal;
        public int? Damage;
        public float? Range;
        public float? MinSpeed;
        public float? MaxSpeed;
    }

    /// <summary>
    /// This property throws if "Setting" was never added, and the .Value in FixedUpdate throws if
    /// the bound is null.
    /// </summary>
    public float? SpawnRdTimeMax { get { return Info["Setting"].SpawnRdTimeMax; } }
    public float? SpawnRdTimeMin { get { return Info["Setting"].SpawnRdTimeMin; } }

    // Use this for initialization
    void Start()
    {
        //检测
        if (Info.ContainsKey("Setting"))
            return;

        // Only the first spawner to start loads the rows, because Dictionary.Add throws on a
        // duplicate key.
        AddInfo("Setting");
        AddInfo("MovingThing_Random");
        AddInfo("MovingThing_Heal_Small");
        AddInfo("MovingThing_Heal_Mid");
        AddInfo("MovingThing_Heal_Large");
        AddInfo("MovingThing_Bomb");
    }
    void FixedUpdate()
    {
        NextSpawnTime -= Time.fixedDeltaTime;

        if (NextSpawnTime < 0)
        {
            SpawnMovingThing();
            // The next delay is drawn between the two bounds of the "Setting" row.
            NextSpawnTime = Define.MRandom.Range(SpawnRdTimeMin.Value, SpawnRdTimeMax.Value);
        }
    }
    /// <summary>
    /// MovingThing做一个概率
    /// </summary>
    public void SpawnMovingThing()
    {
        // 概率系数
        int RandomFactor = 0;
        foreach (string key in Info.Keys)
        {
            if (Info[key].SPWeight != null) RandomFactor += Info[key].SPWeight.Value;
        }

        // Weighted pick. With weights 2 and 3 the total is 5. A Round of 3.5 skips the first key
        // (cumulative 2) and picks the second (cumulative 5).
        float Round = Define.MRandom.Range(0f, RandomFactor);
        int Present = 0;
        foreach (string key in Info.Keys)
        {
            if (Info[key].SPWeight != null)
            {
                Present += Info[key].SPWeight.Value;
                if (Round < Present)
                {
                    Spawn(key);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// 刷新一个物体，从给定集合随机选
    /// </summary>
    /// <param name="Name"></param>
    public void Spawn(string Name)
    {
        // Range(0,2) > 1 acts as a coin flip for the side. A key that matches no branch spawns
        // nothing.
        if (Name.Contains("MovingThing_Heal_"))
            SpawnHeal_(Define.MRandom.Range(0f, 2f) > 1f, Name, Heal);
        else if (Name == "MovingThing_Bomb")
            SpwanBomb(Define.MRandom.Range(0f, 2f) > 1f, Bomb);
        else if (Name == "MovingThing_Random")
            SpawnRd(Define.MRandom.Range(0f, 2f) > 1f);
    }

    /// <summary>
    /// Routes the same way as Spawn but uses the Rd prefab. It has no branch for
    /// "MovingThing_Random", so picking that key here spawns nothing.
    /// </summary>
    public void Spawn_Rd(string Name)
    {

        if (Name.Contains("MovingThing_Heal_"))
            SpawnHeal_(Define.MRandom.Range(0f, 2f) > 1f, Name, Rd);
        else if (Name == "MovingThing_Bomb")
            SpwanBomb(Define.MRandom.Range(0f, 2f) > 1f, Rd);
    }

    public void SpawnHeal_(bool Left, string Size, GameObject Prefab)
    {
        // X is +16 when Left equals CrossScene.isLeft and -16 otherwise, and Y is random between
        // -1.5 and 5. MoveToRight is set to !Left.
        Vector3 SpawnPos = new Vector3((Left == CrossScene.isLeft ? 1f : -1f) * 16f
            , Define.MRandom.Range(-1.5f, 5f), 0);
        GameObject MyMovingHeal = Instantiate(Prefab, SpawnPos, Quaternion.Euler(-90, 0, 0));
        LastSpawned = MyMovingHeal;
        // Adds the behaviour when the prefab lacks it, so the Rd prefab can stand in.
        if (MyMovingHeal.GetComponent<MovingHeal>() == null)
            MyMovingHeal.AddComponent<MovingHeal>();
        MovingHeal ToMH = MyMovingHeal.GetComponent<MovingHeal>();
        // The Size parameter is the settings key, not a size value.
        ToMH.HealNum = Info[Size].Heal.Value;
        MyMovingHeal.transform.localScale = Vector3.one*Info[Size].Size.Value;
        MyMovingHeal.GetComponent<MovingHeal>().MoveToRight = !Left;
        MyMovingHeal.GetComponent<MovingHeal>().MovingSpeed = Define.MRandom.Range(Info[Size].MinSpeed.Value, Info[Size].MaxSpeed.Value);
    }
    public void SpwanBomb(bool Left, GameObject Prefab)
    {
        Vector3 SpawnPos = new Vector3((Left == CrossScene.isLeft ? 1f : -1f) * 16f, Define.MRandom.Range(-1.5f, 5f), 0f);
        GameObject MyMovingBomb = Instantiate(Prefab, SpawnPos, Quaternion.Euler(-90, 0, 0));
        LastSpawned = MyMovingBomb;
        if (MyMovingBomb.GetComponent<MovingBomb>() == null) MyMovingBomb.AddComponent<MovingBomb>();
        MyMovingBomb.transform.localScale = Vector3.one*Info["MovingThing_Bomb"].Size.Value;
        MyMovingBomb.GetComponent<MovingBomb>().MoveToRight = !Left;
        MyMovingBomb.GetComponent<MovingBomb>().MovingSpeed = Define.MRandom.Range(Info["MovingThing_Bomb"].MinSpeed.Value, Info["MovingThing_Bomb"].MaxSpeed.Value);
        MyMovingBomb.GetComponent<MovingBomb>().Damage = Info["MovingThing_Bomb"].Damage.Value;
        // The range is truncated to an int.
        MyMovingBomb.GetComponent<MovingBomb>().Range = (int)Info["MovingThing_Bomb"].Range.Value;
    }
    public void SpawnRd(bool Left)
    {
        Vector3 SpawnPos = new Vector3((Left == CrossScene.isLeft ? 1f : -1f) * 16f
            , Define.MRandom.Range(-1.5f, 5f), 0);
        // Cleared first so that an empty pick rescales nothing.
        LastSpawned = null;


        int RandomFactor = 0;
        foreach (string key in Info.Keys)
        {
            if (Info[key].RDWeight != null) RandomFactor += Info[key].RDWeight.Value;
        }

        float Round = Define.MRandom.Range(0f, RandomFactor);
        int Present = 0;


        foreach (string key in Info.Keys)
        {
            if (Info[key].RDWeight != null)
            {
                Present += Info[key].RDWeight.Value;
                if (Round < Present)
                {
                    Spawn_Rd(key);
                    break;
                }
            }
        }
        // Replaces the scale set from the picked row with the "MovingThing_Random" size.
        if (LastSpawned != null)
            LastSpawned.transform.localScale = Vector3.one*Info["MovingThing_Random"].Size.Value;
    }

    public void AddInfo(string ID)
    {
        Info.Add(ID, Define.Json.GetClass<MovingThingInfo>("MovingThing", "ID", ID));
    }
    public static void UpdateInfo(string ID)
    {
        // Indexer assignment inserts or replaces, so UpdateAll can reload all six rows without the
        // duplicate-key throw that AddInfo would hit.
        Info[ID] = (Define.Json.GetClass<MovingThingInfo>("MovingThing", "ID", ID));
    }
    public static void UpdateAll()
    {
        UpdateInfo("Setting");
        UpdateInfo("MovingThing_Random");
        UpdateInfo("MovingThing_Heal_Small");
        UpdateInfo("MovingThing_Heal_Mid");
        UpdateInfo("MovingThing_Heal_Large");
        UpdateInfo("MovingThing_Bomb");
    }
}
