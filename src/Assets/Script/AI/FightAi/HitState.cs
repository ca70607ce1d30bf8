/*
 * State the AI is in while it reacts to a hit. It runs only the base entry logic and allows moves
 * to Idle or Reload. FightAiShoot enters it from Hit and leaves it for Idle in HitEnd.
 */
using UnityEngine;

namespace AI.FightAI
{
	public class HitState : AIStateBase
	{
		public HitState (FightAIManager aiManager) : base (aiManager)
		{
			currentAiState = AIState.Hit;
			AddTransitionState (AIState.Idle);
			AddTransitionState (AIState.Reload);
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
			return true;
		}

		public override void OnResume ()
		{
		}
	}
}
