/*
 * Idle behaviour for the AI: every 1.5 seconds it rolls a number and picks the next state (Idle,
 * Move or Aim) from a cumulative weight table built at construction, then hands that choice to the
 * controller.
 */
using AI;
using System.Collections.Generic;
using UnityEngine;

namespace AI.State
{
    /// <summary>
    /// Idle状态，平时处于这个状态
    /// </summary>
    public class IdleState : AiState
    {
        private MoveBehaviour player;
        private float timer;
        /// <summary>
        /// 状态列表，包含Move，Idle，Aim,不会包含其他状态
        /// </summary>
        private List<AiState> stateList = new List<AiState>();
        /// <summary>
        /// 检测玩家状态的频率
        /// </summary>
        private float timeRate = 1.5f;
        public IdleState(int weight)
        {
            this.weight = weight;
            playerState = PlayerState.Idle;
        }
        /// <summary>
        /// The three weights become running totals in AddState, so with (4, 3, 3) the stored
        /// weights are 4, 7 and 10; the sum should reach 10 so every roll finds a state.
        /// </summary>
        public IdleState(AiController ac, params int[] weight)
        {
            this.ac = ac;
            player = GameController.Instance.leftPlayer;
            AddState(new IdleState(weight[0]));
            AddState(new MoveState(weight[1]));
            AddState(new AimState(weight[2]));
        }
        public override void ChangeState()
        {
            // r is 1 to 10 inclusive, since the integer Range excludes its maximum; the first
            // entry whose running total is at least r wins, so with 4, 7, 10 a roll of 1-4 gives
            // Idle, 5-7 Move and 8-10 Aim.
            int r = UnityEngine.Random.Range(1, 11);
            for (int i = 0; i < stateList.Count; i++)
            {
                if (r <= stateList[i].weight)
                {
                    ac.ChangeCurrentState(stateList[i].playerState);
                    break;
                }
            }
        }
        public override bool CanNotChangeState()
        {
            return true;
        }
        public override void OnStatProceed()
        {
            // timer builds up frame time and is zeroed on each roll, so a roll happens roughly
            // every timeRate seconds while this state is current.
            timer += Time.deltaTime;
            if (timer > timeRate)
            {
                timer = 0;
                ChangeState();
            }
        }
        private void AddState(AiState state)
        {
            if (stateList.Count == 0)
            {
                stateList.Add(state);
            }
            else
            {
                // Adds the previous running total to the new state's own weight, so the list stays
                // in ascending order, which the first-match search in ChangeState needs.
                state.weight += stateList[stateList.Count - 1].weight;
                stateList.Add(state);
            }
        }
    }
}
