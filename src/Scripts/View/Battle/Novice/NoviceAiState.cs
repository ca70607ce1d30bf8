/*
 * Implements the states of a tutorial opponent's AI as subclasses of AIStateBase. Each state lists
 * the states it may move to in transitionStateList and reacts through enter, per-frame execute and
 * exit hooks that receive the NoviceGuideAlMove. Idle picks Move or Aim once a second. Move and
 * Aim run for a random time and then hand over to Idle or Fire, and Fire asks the shooter to fire.
 * Reload and Hit have no behaviour and are left only through transitions requested elsewhere.
 */
using UnityEngine;
namespace AI.NoviceAI
{
    public class IdleAiState : AIStateBase
    {
        private float lastTime;
        public IdleAiState(AiStateManager manager) : base(manager)
        {
            currentAIState = AIState.Idle;
            isExecute = false;
        }
        /// <summary>
        /// Starts false, so ExecuteState returns at once until another object sets it; until then
        /// Idle never chooses Move or Aim by itself.
        /// </summary>
        public bool isExecute;

        public override void AddTransitionState()
        {
            transitionStateList.Add(AIState.Move);
            transitionStateList.Add(AIState.Aim);
            transitionStateList.Add(AIState.Fire);
            transitionStateList.Add(AIState.Hit);
            transitionStateList.Add(AIState.Reload);
        }

        public override void ExecuteState(NoviceGuideAlMove aiMove)
        {
            if (!isExecute)
            {
                return;
            }
            // Decides at most once per second of game time, counted from entry (OnStateEnter
            // resets lastTime) or from the last decision.
            if (Time.time - lastTime >= 1f)
            {
                lastTime = Time.time;
                // Integer Random.Range excludes the upper bound and gives 0 to 9, so moveRate < 5
                // is a 50 percent chance; e.g. 3 with movement possible goes to Move, while 7, or
                // any roll when CanNotMove returns false, goes to Aim.
                int moveRate = Random.Range(0, 10);
                if (moveRate < 5 && aiMove.CanNotMove())
                {
                    aiStateManager.Transition(AIState.Move);
                }
                else
                {
                    aiStateManager.Transition(AIState.Aim);
                }

            }

        }

        public override void OnStateEnter(NoviceGuideAlMove aiMove)
        {
            lastTime = Time.time;
        }

        public override void OnStateExit(NoviceGuideAlMove aiMove, AIState target)
        {
            // Leaving for Fire prepares the shot first. Aim is centred at 50, and directFire is
            // set so the shooter's SetSliderValue(2) in FireAiState.OnStateEnter is accepted even
            // though its slider never reached 1.
            if (target == AIState.Fire)
            {
                aiMove.shootBehaviour.aimValue = 50;
                aiMove.shootBehaviour.Aim();
                ((NoviceGuideAIShoot)aiMove.shootBehaviour).directFire = true;
                aiStateManager.Transition(AIState.Fire);
            }
        }
    }

    public class MoveAiState : AIStateBase
    {
        private float moveTime;
        private float enterTime;
        private bool isMove;
        public MoveAiState(AiStateManager manager) : base(manager)
        {
            currentAIState = AIState.Move;
        }

        public override void AddTransitionState()
        {
            transitionStateList.Add(AIState.Idle);
            transitionStateList.Add(AIState.Hit);
            transitionStateList.Add(AIState.Reload);
        }

        public override void ExecuteState(NoviceGuideAlMove aiMove)
        {
            if (Time.time - enterTime >= moveTime)
            {
                aiStateManager.Transition(AIState.Idle);
            }
        }

        public override void OnStateEnter(NoviceGuideAlMove aiMove)
        {
            isMove = false;
            if (aiMove.CanNotMove())
            {
                // isMove records that this entry set move to 1, so OnStateExit writes move = 2
                // only in that case; the duration is a random float from 0 to 2 seconds.
                isMove = true;
                aiMove.operation.move = 1;
                enterTime = Time.time;
                moveTime = Random.Range(0, 2f);
            }
            else
            {
                // Without energy, while hit or with movement disabled, the state goes straight
                // back to Idle.
                aiStateManager.Transition(AIState.Idle);
            }
        }

        public override void OnStateExit(NoviceGuideAlMove aiMove, AIState target)
        {
            if (target == AIState.Idle && isMove)
            {
                aiMove.operation.move = 2;
            }
        }
    }

    public class AimAiState : AIStateBase
    {

        private float aimTime;
        private float enterTime;
        public AimAiState(AiStateManager manager) : base(manager)
        {
            currentAIState = AIState.Aim;
        }

        public override void AddTransitionState()
        {
            transitionStateList.Add(AIState.Fire);
            transitionStateList.Add(AIState.Hit);
            transitionStateList.Add(AIState.Reload);
        }

        public override void ExecuteState(NoviceGuideAlMove aiMove)
        {
            // The Fire request does not end this call, so aimValue is still adjusted below on the
            // same frame.
            if (Time.time - enterTime >= aimTime)
            {
                aiStateManager.Transition(AIState.Fire);
            }

            // aimValue drifts by 10 units per second. It falls while the left player stands at or
            // above this AI and rises otherwise, so one second below the player takes it from 50
            // to 60.
            if (GameController.Instance.leftPlayer.transform.position.y >= aiMove.transform.position.y)
            {

                aiMove.shootBehaviour.aimValue -= 10f * Time.deltaTime;
            }
            else
            {
                aiMove.shootBehaviour.aimValue += 10f * Time.deltaTime;
            }

        }

        public override void OnStateEnter(NoviceGuideAlMove aiMove)
        {
            // Slider 1 starts aiming only if the shooter's slider is 0; the aim lasts a random 0
            // to 1.5 seconds.
            aiMove.shootBehaviour.SetSliderValue(1);
            aimTime = Random.Range(0, 1.5f);
            enterTime = Time.time;
        }

        public override void OnStateExit(NoviceGuideAlMove aiMove, AIState target)
        {
        }
    }

    public class FireAiState : AIStateBase
    {
        public FireAiState(AiStateManager manager) : base(manager)
        {
            currentAIState = AIState.Fire;
            transitionStateList.Add(AIState.Reload);
        }

        public override void AddTransitionState()
        {
            transitionStateList.Add(AIState.Idle);
            transitionStateList.Add(AIState.Reload);
            transitionStateList.Add(AIState.Hit);
        }

        public override void ExecuteState(NoviceGuideAlMove aiMove)
        {
        }

        public override void OnStateEnter(NoviceGuideAlMove aiMove)
        {
            // Firing itself happens in the shooter's FixedUpdate once slider 2 is accepted.
            // directFire is cleared right after, so later fire requests need slider 1 again.
            aiMove.shootBehaviour.SetSliderValue(2);
            ((NoviceGuideAIShoot)aiMove.shootBehaviour).directFire = false;
        }

        public override void OnStateExit(NoviceGuideAlMove aiMove, AIState target)
        {
        }
    }

    /// <summary>
    /// Reload and Hit have empty hooks; the AI stays in them until something else, such as the
    /// shooter's InIdle, requests Idle.
    /// </summary>
    public class ReloadAiState : AIStateBase
    {
        public ReloadAiState(AiStateManager manager) : base(manager)
        {
            currentAIState = AIState.Reload;
        }

        public override void AddTransitionState()
        {
            transitionStateList.Add(AIState.Idle);
            transitionStateList.Add(AIState.Hit);
        }

        public override void ExecuteState(NoviceGuideAlMove aiMove)
        {

        }

        public override void OnStateEnter(NoviceGuideAlMove aiMove)
        {

        }

        public override void OnStateExit(NoviceGuideAlMove aiMove, AIState target)
        {

        }
    }

    public class HitAiState : AIStateBase
    {
        public HitAiState(AiStateManager manager) : base(manager)
        {
            currentAIState = AIState.Hit;
        }

        public override void AddTransitionState()
        {
            transitionStateList.Add(AIState.Idle);
            transitionStateList.Add(AIState.Reload);
        }

        public override void ExecuteState(NoviceGuideAlMove aiMove)
        {

        }

        public override void OnStateEnter(NoviceGuideAlMove aiMove)
        {

        }

        public override void OnStateExit(NoviceGuideAlMove aiMove, AIState target)
        {

        }
    }
}
