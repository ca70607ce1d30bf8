// Missing from the first commit: the duel AI's idle state, the one it starts in and comes back to after firing, being hit or reloading.
using UnityEngine;

namespace AI.FightAI
{
    /// <summary>
    /// Waits a random pause, then tries MoveAim half the time and otherwise Aim.
    /// </summary>
    public class IdleState : AIStateBase
    {
        private float enterTime;
        private float idleTime;

        public IdleState(FightAIManager aiManager) : base(aiManager)
        {
            currentAiState = AIState.Idle;
            // Only these four may follow Idle. While idle, the manager refuses any other request
            // except Die.
            AddTransitionState(AIState.Aim);
            AddTransitionState(AIState.MoveAim);
            AddTransitionState(AIState.Reload);
            AddTransitionState(AIState.Hit);
        }

        public override void OnStateEnter(FightAiMove move, TransitionState transitionState)
        {
            base.OnStateEnter(move, transitionState);
            OnResume();
        }

        public override void OnStateExecute(FightAiMove move)
        {
            // Waits idleTime seconds from enterTime; OnResume sets both.
            if (Time.time - enterTime < idleTime)
            {
                return;
            }
            //一半的机会边移动边瞄准
            if (Random.Range(0, 10) < 5 && aiManager.Transition(AIState.MoveAim, TransitionState.Action))
            {
                return;
            }
            // If MoveAim was skipped or refused, Aim is tried. If that also fails, the pause
            // restarts, so the next attempt comes after a fresh random wait.
            if (!aiManager.Transition(AIState.Aim, TransitionState.Action))
            {
                OnResume();
            }
        }

        public override void OnStateExit(FightAiMove move)
        {
        }

        public override bool CanNotTranstion()
        {
            // Idle can always be entered from any state that lists it.
            return true;
        }

        public override void OnResume()
        {
            enterTime = Time.time;
            // Unity's float Random.Range includes both ends, so idleTime lies in [0.3, 1.0]
            // seconds.
            idleTime = Random.Range(0.3f, 1.0f);
        }
    }
}
