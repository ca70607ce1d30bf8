/*
 * Drives one side of a fight by AI instead of player input, reusing the movement, energy and
 * hero-swap logic of MoveBehaviour. SetInitPosition builds an avatar and a FightAiShoot for every
 * hero, keeps only the first active, and then calls OnStart to place the tower and reset energy.
 * Start creates the FightAIManager, Update runs it every frame, and its states are set up only
 * after a two-second coroutine delay. When a hero dies, the next one is swapped in and the AI
 * states are set up again. When none are left, the group result is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using AI;
using AI.FightAI;

public class FightAiMove : MoveBehaviour
{
    //AI控制管理类
    public FightAIManager aiStateManager { get; private set; }

    /// <summary>
    /// Typed copy of shootBehaviour, set again after every swap so AI states can reach FightAiShoot
    /// members without casting.
    /// </summary>
    public FightAiShoot fightAiShoot;

	void Start () 
    {
        aiStateManager = new FightAIManager(this);
        shootBehaviourEnabled = true;
	}

    protected override void OnStart(ShootBehaviour sb)
    {
        base.OnStart(sb);
        maxHeigh = sb.playerProperty.TowerMax;
        minHeigh = sb.playerProperty.TowerMin;
        moveEnergyNum = sb.playerProperty.MoveEnegy;
        currentMoveEnergy = moveEnergyNum;
        audioSource = GetComponent<AudioSource>();
        // Starts the tower halfway up its range: with TowerMin 2 and TowerMax 6, height = 2 + (6 -
        // 2) / 2 = 4.
        height = minHeigh + (maxHeigh - minHeigh) / 2;
        Vector3 pos = transform.position;
        pos.y = height;
        transform.position = pos;
        canNotHit = true;
        shootBehaviourEnabled = false;
        // Clears any move command so the AI starts from rest until its states choose a direction.
        operation.move = 0;
        operation.clientMove = false;
        ReStart(sb);
    }

    public override void SetInitPosition(IHeroType[] hero, Transform energyPos, float energySpacing, bool isLeft, params Talent[][] talents)
    {
        heroNum = hero.Length;
        // The Operation must exist before the loop, because each FightAiShoot.Init receives it.
        operation = new Operation(KeyCode.LeftControl, KeyCode.J, KeyCode.K, isLeft);
        GameObject gameObj = null;
        for (int i = 0; i < heroNum; i++)
        {
            string heroName = hero[i].GetHero().HeroType.ToString();
            AvatarSystem.Instance.InitHeroAvatar(heroName, heroName + "All",hero[i].heroSkin);
            gameObj = AvatarSystem.Instance.Target.gameObject;
            // This local shadows the field of the same name; the field is set only after the loop.
            FightAiShoot fightAiShoot = gameObj.AddComponent<FightAiShoot>() as FightAiShoot;
            AvatarSystem.Instance.Target.AddWeapon(heroName,hero[i].bulletSkin);
            fightAiShoot.Init(this.transform, hero[i], operation, i, talents[i]);
            heroList.Add(fightAiShoot);
            // Only hero 0 stays active; the others wait disabled until a swap brings them in.
            if (i > 0)
            {
                fightAiShoot.gameObject.SetActive(false);
                fightAiShoot.enabled = false;
            }
        }

        // ls counts heroes still alive; ExChangeHeroByDie decrements it.
        ls = hero.Length;
        shootBehaviour = heroList[0];
        fightAiShoot = shootBehaviour as FightAiShoot;
        currentHeroIndex = 0;
        lastHeroIndex = currentHeroIndex;
        OnStart(shootBehaviour);
        Singleton<TalouEnergyManager>.Instance.CreateTalouEnergy(isLeft ? UiController.Instance.leftEneryPos : UiController.Instance.rightEneryPos, moveEnergyNum, energySpacing, isLeft);
        // Gives the scene two seconds before the AI manager picks its first state.
        InitAimManager(2.0f);
    }

    void Update()
    {
        aiStateManager.Execute();
    }

    public void InitAimManager(float time)
    {
        StartCoroutine(InitAiManager(time));
    }

    IEnumerator InitAiManager(float time)
    {
        yield return new WaitForSeconds(time);
        aiStateManager.InitState();
    }

    public void Transition(AIState state, TransitionState transitionState)
    {
        aiStateManager.Transition(state, transitionState);
    }

    /// <summary>
    /// Returns true when the AI is able to move: movement is enabled, it is not hit, and its energy
    /// is at least one step's cost.
    /// </summary>
    public bool CanNotMove()
    {
        return isMoveEnabled && !isHit && !(currentMoveEnergy < consumeEnergyOnce);
    }

    public float CheckPositionDistance()
    {
        // Positive when this side stands higher than the left player, negative when lower.
        return transform.position.y - GameController.Instance.leftPlayer.transform.position.y;
    }

    public void CheckEnergy()
    {
        // Keeps the move command consistent with energy: a LEFT move turns into NUCLEAR once
        // moving becomes impossible, and any other command becomes LEFT as soon as moving is
        // possible again.
        if (operation.move == (int)DIRECTION.LEFT)
        {
            if (!CanNotMove())
            {
                operation.move = (int)DIRECTION.NUCLEAR;
            }
        }
        else
        {
            if (CanNotMove())
            {
                operation.move = (int)DIRECTION.LEFT;
            }
        }
    }

    public override void ExChangeHeroByDie()
    {
        ls--;
        if (switchBtn != null)
        {
            switchBtn.SetBtnDieState(currentHeroIndex);
        }
        if (ls > 0)
        {
            StartCoroutine(OnExChangeHeroByDie());
        }
        else
        {
            // isDeadAll is raised only in these two scenes, but the result screen is shown in
            // every scene.
            if (GameController.Instance.currentScene == "daytime_nobody" ||
               GameController.Instance.currentScene == "networking")
            {
                isDeadAll = true;
            }
            ResultManager.Instance.GroupResultShow(operation.isLeft);
            print("全部阵亡");
        }
    }

	IEnumerator OnExChangeHeroByDie()
	{
        yield return ExChangeHero(2.0f, 0);
        // Once the swap has finished, the cached FightAiShoot is updated and the AI states restart
        // for the new hero.
        fightAiShoot = shootBehaviour as FightAiShoot;
		aiStateManager.InitState ();
	}

    public override void ExChangeHeroByCommand(int index)
    {
    }

    public override void Resurgence()
    {
    }
}
