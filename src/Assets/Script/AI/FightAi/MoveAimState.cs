/*
 * Aiming variant that can first step left while aiming. On entry it starts a leftward move when
 * CanNotMove allows, and picks a random moveTime below minAimTime. Once that time passes, the move
 * is set back to NUCLEAR, while the inherited OnAim keeps running the aim timers. Exit also clears
 * any left move still in place.
 */
using UnityEngine;

namespace AI.FightAI
{
    public class MoveAimState : AimState
    {
        private float moveTime;
        private bool isMove;

        public MoveAimState(FightAIManager aiManager)
            : base(aiManager)
        {
            currentAiState = AIState.MoveAim;
        }

        public override void OnStateEnter(FightAiMove move, TransitionState transitionState)
        {
            if (move.CanNotMove())
            {
                // A left move starts only when CanNotMove returns true; OnStateExecute stops it
                // after moveTime.
                move.operation.move = (int)DIRECTION.LEFT;
            }
            if (move.shootBehaviour.CanNotAimEnter())
            {
                move.shootBehaviour.SetSliderValue((int)SHOOTSTATE.AIMED);
            }
            // With minAimTime 2 this gives a float between 0 and 2 seconds, so stepping ends
            // before early fire becomes possible.
            moveTime = Random.Range(0, minAimTime);
            isMove = false;
            OnEnter(move, transitionState);
        }

        public override void OnStateExecute(FightAiMove aiMove)
        {
            CheckMove(aiMove);
            // Only a left move is cleared here; any other move value stays as whoever set it.
            if (Time.time - enterTime > moveTime && aiMove.operation.move == (int)DIRECTION.LEFT)
            {
                aiMove.operation.move = (int)DIRECTION.NUCLEAR;
            }
            OnAim(aiMove);
        }

        public override void OnStateExit(FightAiMove move)
        {
            if (move.operation.move == (int)DIRECTION.LEFT)
            {
                move.operation.move = (int)DIRECTION.NUCLEAR;
            }
        }

        public override bool CanNotTranstion()
        {
            // The state is available when either the move check or the aim check passes.
            return aiManager.fightAiMove.CanNotMove() || aiManager.fightAiMove.shootBehaviour.CanNotAimEnter();
        }

        public override void OnResume()
        {
            // Restarts both the aim timer and the move window, so a resumed state steps and aims
            // anew.
            enterTime = Time.time;
            moveTime = Random.Range(0f, minAimTime);
        }

        protected void CheckMove(FightAiMove aiMove)
        {
            aiMove.CheckEnergy();
        }
    }
}
