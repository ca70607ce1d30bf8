/*
 * The AI's fire state: on entry it asks the shooter to fire by setting its slider to FIRED. On a
 * FightAiShoot this works only when the slider is already AIMED. Otherwise the slider resets to
 * DEFAULT. The state can then move to Idle, Reload or Hit.
 */
using UnityEngine;

namespace AI.FightAI
{
	public class FireState : AIStateBase
	{
		public FireState (FightAIManager aiManager) : base (aiManager)
		{ 
			currentAiState = AIState.Fire;
			AddTransitionState (AIState.Idle);
			AddTransitionState (AIState.Reload);
			AddTransitionState (AIState.Hit);
		}

		public override void OnStateEnter (FightAiMove move, TransitionState transitionState)
		{
			base.OnStateEnter (move, transitionState);
			move.shootBehaviour.SetSliderValue ((int)SHOOTSTATE.FIRED);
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
