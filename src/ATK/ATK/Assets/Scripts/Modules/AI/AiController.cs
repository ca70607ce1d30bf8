using UnityEngine;
using System.Collections;
using AI;
using System.Collections.Generic;

public class AiController : MoveBehaviour
{
    private AiState currentState;
    private Dictionary<PlayerState, AiState> aiStates = new Dictionary<PlayerState, AiState>();
    private float timer;
    private float detectionTime;
    public int heroIndex;
    [System.NonSerialized]
    [HideInInspector]
    public List<AiShoot> heroList;
    private IHeroType[] heroTypeArray;
    private Hero[] heroArray = new Hero[] { new SniperHeroProperty(), new NinjiaHeroProperty(), new BazookaHeroProperty(), new RevolverHeroProperty() };
    private void Start()
    {
        RewardManager.Instance.Reset();
        audioSource = GetComponent<AudioSource>();
        detectionTime = 1.5f;
        aiStates[PlayerState.Idle] = new AI.State.IdleState(this, 4, 3, 3);
        aiStates[PlayerState.Move] = new AI.State.MoveState(this, 3);
        aiStates[PlayerState.Aim] = new AI.State.AimState(this, 3);
        aiStates[PlayerState.Fire] = new AI.State.FireState(this, 5);
        currentState = aiStates[PlayerState.Idle];
        StartCoroutine(WaitAIEnabled());
    }
    private IEnumerator WaitAIEnabled()
    {
        enabled = false;
        yield return new WaitForSeconds(2.0f);
        enabled = true;
    }

    public override void SetInitPosition(IHeroType[] hero, Transform energyPos, float energySpacing, bool isLeft, params Talent[][] talentArray)
    {
        if (LanguageText.TextDic.Count==0)
        {
            LanguageText.ReadLanguage("SimChinese");
        }
        operation = new Operation(KeyCode.RightControl, KeyCode.RightArrow, KeyCode.LeftArrow, isLeft);
        AddHeroType();
        RandomHeroTypeArray();
        heroList = new List<AiShoot>(heroTypeArray.Length);
        AiShoot aiShoot = null;
        for (int i = 0; i < heroTypeArray.Length; i++)
        {
            aiShoot = GetRole(heroTypeArray[i]).AddComponent<AiShoot>();
            heroList.Add(aiShoot);
            base.heroList.Add(aiShoot);
            aiShoot.Init(transform, heroTypeArray[i], operation, i);
            aiShoot.gameObject.SetActive(false);
        }
        heroIndex = 0;
        shootBehaviour = heroList[0];
        shootBehaviour.gameObject.SetActive(true);
        Singleton<TalouEnergyManager>.Instance.CreateTalouEnergy(energyPos, moveEnergyNum, energySpacing, isLeft);
        BoxCollider bc = gameObject.AddComponent<BoxCollider>();
        bc.center = new Vector3(-2.8f, 9.6f, 0);
        bc.isTrigger = true;
        bc.size = new Vector3(6.5f, 2.2f, 1.5f);
    }

    private void AddHeroType()
    {
        heroTypeArray = new IHeroType[heroArray.Length];
        GameObject[] skinArray;
        GameObject[] weapon = Resources.LoadAll<GameObject>(new SniperHeroProperty().URL + "/Weapon/");
        for (int i = 0; i < heroTypeArray.Length; i++)
        {
            skinArray = Resources.LoadAll<GameObject>(heroArray[i].URL + "/Skin/");
            weapon = Resources.LoadAll<GameObject>(heroArray[i].URL + "/Weapon/");
            heroTypeArray[i] = Singleton<HeroManager>.Instance.GetHeroType(heroArray[i].HeroType.ToString(), skinArray[UnityEngine.Random.Range(0, skinArray.Length)].name, weapon[UnityEngine.Random.Range(0, weapon.Length)].name, "Forest");
        }
    }

    public GameObject GetRole(IHeroType hero)
    {
        var skinPath = hero.GetHero().URL + "/Skin/" + hero.heroSkin;
        string weaponPath;
        GameObject[] weapon = Resources.LoadAll<GameObject>(hero.GetHero().URL + "/Weapon/");
        weaponPath = hero.GetHero().URL + "/Weapon/" + weapon[UnityEngine.Random.Range(0, weapon.Length)].name;
        GameObject skinGo = Resources.Load<GameObject>(skinPath);
        GameObject weaponGo = Resources.Load<GameObject>(weaponPath);
        GameObject heroGo = Instantiate(skinGo, transform);
        GameObject pos = heroGo.GetComponentInChildren<WeaponPos>().gameObject;
        GameObject weaponChild = Instantiate(weaponGo, pos.transform);
        ResetTransForm(weaponChild.transform);
        ResetTransForm(heroGo.transform);
        return heroGo;
    }
    public void ResetTransForm(Transform tr)
    {
        tr.transform.localPosition = Vector3.zero;
        tr.transform.localRotation = Quaternion.identity;
        tr.transform.localScale = Vector3.one;
    }
    public void RandomHeroTypeArray()
    {
        for (int i = 0; i < heroTypeArray.Length; i++)
        {
            int r = UnityEngine.Random.Range(0, heroTypeArray.Length);
            IHeroType temp = heroTypeArray[r];
            heroTypeArray[r] = heroTypeArray[i];
            heroTypeArray[i] = temp;
        }
    }
    public void RandomHeroList()
    {
        for (int i = 0; i < heroList.Count; i++)
        {
            int r = UnityEngine.Random.Range(0, heroList.Count);
            AiShoot temp = heroList[r];
            heroList[r] = heroList[i];
            heroList[i] = temp;
        }
    }
    public override void ExChangeHeroByDie()
    {
        if (heroIndex++ < heroList.Count - 1)
        {//开始换人
            StartCoroutine(ExChangeHero(2.2f, 0));
        }
        else
        {
            RewardManager.Instance.Win();
        }
    }
    public override void Resurgence()
    {
        RandomHeroList();
        currentMoveEnergy = moveEnergyNum;
        Singleton<TalouEnergyManager>.Instance.OpenEnergy(operation.isLeft, currentMoveEnergy);
        heroIndex = 0;
        for (int i = 0; i < heroList.Count; i++)
        {
            heroList[i].enabled = true;
            heroList[i].Resurgence();
        }
        heroList[0].Reset();
        shootBehaviour = heroList[0];
    }

    public override void StateChange(PlayerState state)
    {
        base.StateChange(state);
        currentState = GetAiState(state);
    }
    public void ChangeCurrentState(PlayerState state)
    {
        StateChange(state);
        if (currentState != null) currentState.OnStateEnter();
    }
    public void ChangeCurrentStateByCondition(PlayerState state)
    {
        if (!aiStates[state].CanNotChangeState()) return;
        ChangeCurrentState(state);
    }
    public AiState GetAiState(PlayerState state)
    {
        AiState aiState = null;
        if (aiStates.ContainsKey(playerState))
        {
            aiStates.TryGetValue(GetPlayerState(), out aiState);
        }
        return aiState;
    }
    public override void ExChangeHeroByCommand(int index)
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Bullet") && col.GetComponent<Bullet>().shootBehaviour != shootBehaviour)
        {
            ChangeCurrentStateByCondition(PlayerState.Move);
        }
    }

    protected override void OnStart(ShootBehaviour sb)
    {
    }
}
