/*
 * Final AI state. On entry, in single fight mode, it shows the result screen and then resets the
 * AI manager. It adds no outgoing transitions and does nothing per frame.
 */
using UnityEngine;

namespace AI.FightAI
{
    public class DieState : AIStateBase
    {
        public DieState(FightAIManager aiManager)
            : base(aiManager)
        {
            currentAiState = AIState.Die;
        }

        public override void OnStateEnter(FightAiMove move, TransitionState transitionState)
        {
            base.OnStateEnter(move, transitionState);
            if (GameController.Instance.fightMode == FightMode.Single)
            {
                ResultManager.Instance.ResultShow(false, "networking", true);
            }
			aiManager.Reset ();
		}

        public override void OnStateExecute(FightAiMove move)
        {

        }

        public override void OnStateExit(FightAiMove move)
        {

        }

        public override bool CanNotTranstion()
        {
            // Always true here, whereas the aim states return a value based on the shooter's
            // condition.
            return true;
        }

        public override void OnResume()
        {

        }
    }
}
