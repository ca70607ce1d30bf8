/*
 * Owns one instance of each novice-guide AI state and switches between them, calling the old
 * state's exit hook and then the new state's enter hook. Each call to Execute runs the current
 * state. It starts in Idle, entering it during construction.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AI.NoviceAI
{
    /// <summary>
    /// 新手引导AI管理类
    /// </summary>
    public class AiStateManager
    {

        public Dictionary<AIState, AIStateBase> aiBaseDict;

        //当前状态
        public AIState currentAiState { get; private set; }

        //当前状态基类
        private AIStateBase currentAiStateBase;

        private NoviceGuideAlMove aiMove;

        public AiStateManager(NoviceGuideAlMove aiMove)
        {
            // Each state is built with this manager before aiMove is stored; states get aiMove
            // through their hooks instead.
            aiBaseDict = new Dictionary<AIState, AIStateBase>
            {
                //添加了状态对应的状态基类
                { AIState.Idle, new IdleAiState(this)},
                { AIState.Move, new MoveAiState(this)},
                { AIState.Aim, new AimAiState(this)},
                { AIState.Fire, new FireAiState(this)},
                { AIState.Reload, new ReloadAiState(this)},
                { AIState.Hit, new HitAiState(this)}
            };
            this.aiMove = aiMove;
            //一开始初始化改为Idle状态
            currentAiState = AIState.Idle;
            currentAiStateBase = aiBaseDict[currentAiState];
            currentAiStateBase.OnStateEnter(aiMove);
        }

        public void Transition(AIState state)
        {
            // Asking for the current state does nothing, and a state absent from the dictionary is
            // ignored.
            if (currentAiState == state)
            {
                return;
            }
            AIStateBase aiStateBase;
            if (aiBaseDict.TryGetValue(state, out aiStateBase))
            {
                // currentAiState changes before OnStateExit runs, so reading it from the exit hook
                // already gives the target state.
                currentAiState = state;
                currentAiStateBase.OnStateExit(aiMove, state);
                currentAiStateBase = aiStateBase;
                currentAiStateBase.OnStateEnter(aiMove);
            }
        }

        //获取状态
        public AIStateBase GetAiStateBase(AIState aistate)
        {
            // Throws KeyNotFoundException for an unregistered state.
            return aiBaseDict[aistate];
        }

        //执行当前状态
        public void Execute()
        {
            if (currentAiStateBase != null)
            {
                currentAiStateBase.ExecuteState(aiMove);
            }
        }
    }
}
