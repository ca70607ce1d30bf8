/*
 * AI state for firing: it is allowed only while the controller is in Aim and its hit flag is
 * clear.
 */
using UnityEngine;

namespace AI.State
{
    public class FireState : AiState
    {
        public FireState(AiController ac, int weight)
        {
            this.ac = ac;
            this.weight = weight;
        }
        public override void OnStateEnter()
        {

        }
        /// <summary>
        /// 可以射击，必须是Aim状态，没有被击中
        /// </summary>
        public override bool CanNotChangeState()
        {
            return ac.playerState == PlayerState.Aim && !ac.isHit;
        }
    }
}
