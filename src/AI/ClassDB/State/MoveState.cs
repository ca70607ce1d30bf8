/*
 * Move behaviour for the AI: on entry it picks a random duration and sets operation.move to 1,
 * then each frame sets it to 2 once the time is up or move energy falls below the cost of one
 * move.
 */
using AI;
using UnityEngine;

namespace AI.State
{
    /// <summary>
    /// 移动状态
    /// </summary>
    public class MoveState : AiState
    {
        private float timer;
        private float moveTime;
        public MoveState(int weight)
        {
            this.weight = weight;
            playerState = PlayerState.Move;
        }
        public MoveState(AiController ac, int weight)
        {
            this.ac = ac;
            this.weight = weight;
        }
        public override void OnStateEnter()
        {
            // Duration is drawn from 0.3 to 0.8 seconds for each entry, and timer starts again
            // from zero.
            moveTime = Random.Range(0.3f, 0.8f);
            timer = 0;
            ac.operation.move = 1;
        }
        /// <summary>
        /// 此处做条件判断，消耗完能量或者时间到达，转换状态
        /// </summary>
        public override void OnStatProceed()
        {
            timer += Time.deltaTime;
            // Runs every frame, so operation.move is set to 2 again on each frame after either
            // condition holds.
            if (ac.currentMoveEnergy < ac.consumeEnergyOnce || timer >= moveTime) ac.operation.move = 2;
        }
        public override void ChangeState()
        {
            ac.operation.move = 2;
        }
        /// <summary>
        /// 可以移动，能量要大于或等于一次的消耗,状态必须是惯性状态或Idle状态,是否处于被打击状态
        /// </summary>
        public override bool CanNotChangeState()
        {
            // Passes only if a 1-10 roll is at most weight (with weight 3 that is rolls 1-3, about
            // 30%), energy covers one move, the controller is in Inertia or Idle, and the current
            // hero is not hit.
            return UnityEngine.Random.Range(1, 11) <= weight &&
                ac.currentMoveEnergy >= ac.consumeEnergyOnce &&
                (ac.playerState == PlayerState.Inertia || ac.playerState == PlayerState.Idle)
                && !ac.shootBehaviour.isHit;
        }
    }
}
