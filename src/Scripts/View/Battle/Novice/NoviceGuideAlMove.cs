/*
 * Movement side of the tutorial opponent: it builds the avatar and its NoviceGuideAIShoot, owns
 * the AiStateManager and ticks it only while isEnable is set and aimAtPlayer is 0. A nonzero
 * aimAtPlayer therefore hands control to the shooter's sweep. The class registers itself with
 * NoviceGuideController and listens to the left player's OnMove, forcing fire requests while that
 * player moves.
 */
using AI;
using AI.NoviceAI;
using Define;
using System.Collections;
using UnityEngine;

public class NoviceGuideAlMove : MoveBehaviour
{

    /// <summary>
    /// 是否瞄准敌人
    /// 0:未开始瞄准，1：需要瞄准,2:已瞄准
    /// </summary>
    public int aimAtPlayer { get; private set; }
    public AiStateManager aiStateManager;
    public bool isEnable;
    private void Start()
    {
        aimAtPlayer = 0;
        isEnable = false;

        aiStateManager = new AiStateManager(this);
        shootBehaviourEnabled = true;
        NoviceGuideController.Instance.noviceGuideAlMove = this;

        //监听玩家
        ((NoviceGuideMove)GameController.Instance.leftPlayer).OnMove += OnPlayerMove;
    }

    protected override void OnStart(ShootBehaviour sb)
    {
        maxHeigh = sb.playerProperty.TowerMax;
        minHeigh = sb.playerProperty.TowerMin;
        moveEnergyNum = sb.playerProperty.MoveEnegy;
        currentMoveEnergy = moveEnergyNum;
        audioSource = GetComponent<AudioSource>();
        // Starts at the midpoint of the tower range, e.g. min 2 and max 6 give height 4.
        height = minHeigh + (maxHeigh - minHeigh) / 2;
        Vector3 tempVector = transform.position;
        tempVector.y = height;
        transform.position = tempVector;
        canNotHit = true;

        shootBehaviourEnabled = false;
        operation.move = 0;
        operation.clientMove = false;
        ReStart(sb);

    }

    public override void SetInitPosition(IHeroType[] hero, Transform energyPos, float energySpacing, bool isLeft, params Talent[][] talents)
    {
        operation = new Operation(KeyCode.LeftControl, KeyCode.J, KeyCode.K, isLeft);

        string heroName = hero[0].GetHero().HeroType.ToString();
        AvatarSystem.Instance.InitHeroAvatar(heroName, heroName + "All", hero[0].heroSkin);
        AvatarSystem.Instance.Target.AddWeapon(heroName, hero[0].bulletSkin);
        GameObject temp = AvatarSystem.Instance.Target.gameObject;
        // The shooter is added to the avatar object rather than this one, and OnStart then reads
        // its playerProperty for height limits and move energy.
        shootBehaviour = temp.AddComponent<NoviceGuideAIShoot>();
        shootBehaviour.Init(this.transform, hero[0], operation, 0, talents[0]);
        OnStart(shootBehaviour);

        Singleton<TalouEnergyManager>.Instance.CreateTalouEnergy(isLeft ? UiController.Instance.leftEneryPos : UiController.Instance.rightEneryPos, moveEnergyNum, energySpacing, isLeft);

    }

    private void Update()
    {
        if (isEnable && aiStateManager != null)
        {
            if (aimAtPlayer == 0)
            {
                aiStateManager.Execute();
            }
        }
    }


    /// <summary>
    /// 点击技能按钮
    /// </summary>
    private void OnHeroSkillBtnClick()
    {
        if (shootBehaviour.IsTriggerSkill())
        {
            shootBehaviour.OnHeroSkillBtnClick(null);
        }
    }

    private void OnPlayerMove(Operation operation)
    {
        StartCoroutine(PlayerMoveTimer(operation));
    }
    /// <summary>
    /// 是否可以进行上下移动
    /// </summary>
    /// <returns></returns>
    public bool CanNotMove()
    {
        // Returns true when movement is possible: enabled, not hit and with energy for one move,
        // e.g. 3 energy against a cost of 1.
        if (!isMoveEnabled || isHit || currentMoveEnergy < consumeEnergyOnce)
        {
            return false;
        }
        return true;
    }

    public void SetAimAtPlayer(int value)
    {
        if (value == 1)
        {
            Debug.Log(aiStateManager.currentAiState);
        }
        // A request for 1 while aiming forces Fire before the value is stored.
        if (value == 1 && aiStateManager.currentAiState == AIState.Aim)
        {
            aiStateManager.Transition(AIState.Fire);
        }
        aimAtPlayer = value;
    }
    IEnumerator PlayerMoveTimer(Operation operation)
    {
        // Each OnMove starts its own loop, which requests Fire every 2 seconds for as long as that
        // operation's move stays 1.
        while (operation.move == 1)
        {
            aiStateManager.Transition(AIState.Fire);
            yield return new WaitForSeconds(2f);
        }
    }

    /// <summary>
    /// Hero exchange and revival do nothing for this opponent.
    /// </summary>
    public override void ExChangeHeroByCommand(int index) { }
    public override void ExChangeHeroByDie() { }

    public override void Resurgence() { }
}
