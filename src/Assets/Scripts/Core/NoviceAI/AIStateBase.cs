/*
 * Base for the novice-guide AI states. Each state lists the states it may move to, and only those
 * requests reach the shared AiStateManager.
 */
using System.Collections.Generic;

namespace AI.NoviceAI
{
    public abstract class AIStateBase
    {

        //状态内部控制的状态需要加入的列表
        protected List<AIState> transitionStateList;

        protected AIState currentAIState;

        protected AiStateManager aiStateManager;


        public AIState CurrentAIState
        {
            get
            {
                return currentAIState;
            }

            
        }

        
        public abstract void AddTransitionState();
        public abstract void OnStateEnter(NoviceGuideAlMove aiMove);
        public abstract void ExecuteState(NoviceGuideAlMove aiMove);
        public abstract void OnStateExit(NoviceGuideAlMove aiMove,AIState target);


        /// <summary>
        /// AddTransitionState runs from this base constructor, before the subclass constructor
        /// body. It can use the list and manager set just above, but not fields the subclass sets
        /// itself.
        /// </summary>
        public AIStateBase(AiStateManager manager)
        {
            transitionStateList = new List<AIState>();
            this.aiStateManager = manager;
            AddTransitionState();
        }

        public void Transition(AIState state)
        {
            // A request for a state not in the list is ignored.
            if (!transitionStateList.Contains(state))
            {
                return;
            }
            aiStateManager.Transition(state);
        }
        
    }
}
