/*
 * Runs an AI fighter's aiming phase: entry sets the shooter's slider to aimed, picks a random aim
 * duration and a signed sweep speed, and each frame moves the shooter's aim value by that speed.
 * All timing is read from enterTime, which later steps shift to delay or hasten the switch to
 * Fire.
 */
using UnityEngine;

namespace AI.FightAI
{
	public class AimState : AIStateBase
	{
		protected float enterTime;
		protected float aimTime = 0;
		protected float aimSpeed = 0;
		protected float lastDirection = 0;
		protected float changeSpeedRate = 0;
		protected float minAimTime;
		protected bool isFire = false;
		public AimState (FightAIManager aiManager) : base (aiManager)
		{
			currentAiState = AIState.Aim;
			AddTransitionState (AIState.Fire);
			AddTransitionState (AIState.Reload);
			AddTransitionState (AIState.Hit);
			aimSpeed = 30;
			changeSpeedRate = 0.8f;
			minAimTime = 2.0f;
		}

		public override void OnStateEnter (FightAiMove aiMove, TransitionState transitionState)
		{
			aiMove.shootBehaviour.SetSliderValue ((int)SHOOTSTATE.AIMED);
			OnEnter (aiMove, transitionState);
		}

		public override void OnStateExecute (FightAiMove aiMove)
		{
			OnAim (aiMove);
		}

		public override void OnStateExit (FightAiMove move)
		{
		}

		public override bool CanNotTranstion ()
		{
			return aiManager.fightAiMove.shootBehaviour.CanNotAimEnter ();
		}

		public override void OnResume ()
		{
			enterTime = Time.time;
		}

		protected void OnEnter (FightAiMove aiMove, TransitionState transitionState)
		{
			isFire = false;
			currentTransitionState = transitionState;
			enterTime = Time.time;
			float distance = aiMove.CheckPositionDistance ();
			aimTime = Random.Range (1.5f, 3.0f);
			// The integer Random.Range excludes 10, so values 0 to 6 give a 70% chance of firing
			// shortly after entry.
			if (Random.Range (0, 10) < 7) {
				CheckFire (aiMove, distance);
			}
			lastDirection = aiMove.shootBehaviour.hero.AimDirection (distance);
			// Keeps the speed's magnitude but takes its sign from the aim direction.
			aimSpeed = Mathf.Abs (aimSpeed) * lastDirection;
		}

		protected void OnAim (FightAiMove aiMove)
		{
			float distance = aiMove.CheckPositionDistance ();
			float direction = aiMove.shootBehaviour.hero.AimDirection (distance);
			float currentTime = Time.time - enterTime;
			CheckAim (aiMove);
			// The early fire runs at most once per entry, only after minAimTime and only on frames
			// where the timeout did nothing.
			if (!OnTimeTransitionState (aiMove, currentTime, direction, distance) && !isFire && currentTime > minAimTime) {
				CheckFire (aiMove, distance);
			}
			CheckDirection (aiMove, direction, distance);
			aiMove.shootBehaviour.aimValue += aimSpeed * Time.deltaTime;
		}

		protected virtual bool OnTimeTransitionState (FightAiMove aiMove, float currentTime, float direction, float distance)
		{
			if (currentTime >= aimTime) {
				// lastDirection still holds the previous frame's value, because CheckDirection
				// updates it later in OnAim; a flip postpones firing by half a second.
				if (lastDirection != direction) {
					enterTime += 0.5f;
				} else {
					aiMove.Transition (AIState.Fire, TransitionState.Action);
				}
				return true;
			}
			return false;
		}

		protected virtual void OnActionTransitionState (FightAiMove aiMove)
        {
            if (Time.time - enterTime >= 0.8f)
            {
				aiMove.Transition (AIState.Fire, TransitionState.Action);
			}
		}
		protected void CheckAim (FightAiMove aiMove)
		{
			if (aiMove.shootBehaviour.slider != (int)SHOOTSTATE.AIMED && aiMove.shootBehaviour.CanNotAimEnter ()) {
				aiMove.shootBehaviour.SetSliderValue ((int)SHOOTSTATE.AIMED);
			}
		}

		private void CheckDirection (FightAiMove aiMove, float direction, float distance)
		{
			if (aiMove.fightAiShoot.CheckAimClamp ()) {
				if (Mathf.Abs (distance) >= 5.0f && lastDirection == direction) {
					aiMove.Transition (AIState.Fire, TransitionState.Action);
				} else {
					// Reaching the clamp when close or mid-flip reverses the sweep instead of
					// firing.
					aimSpeed = -aimSpeed;
				}
			}
			if (lastDirection != direction) {
				lastDirection = direction;
				aimSpeed = Mathf.Abs (aimSpeed) * lastDirection;
			}
		}

		private void CheckFire (FightAiMove aiMove, float distance)
		{
			isFire = true;
			// Backdates the timer so elapsed time is aimTime minus up to 0.3 s; for example, with
			// aimTime 2 and a draw of 0.1, the timeout fires 0.1 s later.
			enterTime = Time.time - aimTime + Random.Range (0.0f, 0.3f);
		}
	}
}
