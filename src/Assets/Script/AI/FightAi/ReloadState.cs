/*
 * Reload state with no behaviour of its own. Entry runs only the base logic and nothing happens
 * per frame. It can move to Idle or Hit, and FightAiShoot enters it from PrepareReload.
 */
using UnityEngine;

namespace AI.FightAI
{
	public class ReloadState : AIStateBase
	{
		public ReloadState (FightAIManager aiManager) : base (aiManager)
		{
			currentAiState = AIState.Reload;
			AddTransitionState (AIState.Idle);
			AddTransitionState (AIState.Hit);
		}

		public override void OnStateEnter (FightAiMove move, TransitionState transitionState)
		{
			base.OnStateEnter (move, transitionState);
		}

		public override void OnStateExecute (FightAiMove move)
		{
		}

		public override void OnStateExit (FightAiMove move)
		{
		}

		public override bool CanNotTranstion ()
		{
			// Always true, as in the Fire, Hit and Die states.
			return true;
		}

		public override void OnResume ()
		{
		}
	}
}
