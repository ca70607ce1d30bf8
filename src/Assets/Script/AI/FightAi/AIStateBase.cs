// Missing from the first commit: the base of the duel AI's states (AimState, MoveAimState, FireState, HitState, ReloadState, DieState, IdleState).
using System.Collections.Generic;

namespace AI.FightAI
{
    /// <summary>
    /// Each subclass sets currentAiState in its constructor and lists, through AddTransitionState,
    /// the states it may hand over to. FightAIManager keys its states by CurrentAiState, so two
    /// subclasses with the same value would overwrite each other.
    /// </summary>
    public abstract class AIStateBase
    {
        protected FightAIManager aiManager;

        //当前状态
        protected AIState currentAiState;

        //进入当前状态的方式
        protected TransitionState currentTransitionState;

        //当前状态可以切换过去的状态
        private List<AIState> transitionStateList;

        public AIState CurrentAiState
        {
            get
            {
                return currentAiState;
            }
        }

        public AIStateBase(FightAIManager aiManager)
        {
            this.aiManager = aiManager;
            transitionStateList = new List<AIState>();
        }

        protected void AddTransitionState(AIState state)
        {
            // Duplicates are ignored, so registering a state twice leaves one entry.
            if (!transitionStateList.Contains(state))
            {
                transitionStateList.Add(state);
            }
        }

        /// <summary>
        /// FightAIManager.Transition refuses any target not listed here, except Die.
        /// </summary>
        public bool IsTransitionState(AIState state)
        {
            return transitionStateList.Contains(state);
        }

        /// <summary>
        /// Overrides should call this base so that currentTransitionState records how the state was
        /// entered.
        /// </summary>
        public virtual void OnStateEnter(FightAiMove move, TransitionState transitionState)
        {
            currentTransitionState = transitionState;
        }

        public abstract void OnStateExecute(FightAiMove move);

        public abstract void OnStateExit(FightAiMove move);

        //返回true表示可以进入这个状态
        public abstract bool CanNotTranstion();

        //重新回到当前状态
        public abstract void OnResume();
    }
}
