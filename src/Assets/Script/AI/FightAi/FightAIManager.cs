// Missing from the first commit: the duel AI's state machine, made by FightAiMove and driven from its Update.
using System.Collections.Generic;

namespace AI.FightAI
{
    /// <summary>
    /// 对战AI管理类
    /// </summary>
    public class FightAIManager
    {
        public FightAiMove fightAiMove { get; private set; }

        private Dictionary<AIState, AIStateBase> aiStateDict;

        //当前状态基类,为空时AI不行动
        private AIStateBase currentAiStateBase;

        /// <summary>
        /// Every state is built once here and reused. The machine stays inactive, with
        /// currentAiStateBase null, until InitState is called.
        /// </summary>
        public FightAIManager(FightAiMove fightAiMove)
        {
            this.fightAiMove = fightAiMove;
            aiStateDict = new Dictionary<AIState, AIStateBase>();
            AddState(new IdleState(this));
            AddState(new AimState(this));
            AddState(new MoveAimState(this));
            AddState(new FireState(this));
            AddState(new HitState(this));
            AddState(new ReloadState(this));
            AddState(new DieState(this));
        }

        private void AddState(AIStateBase state)
        {
            // A later state with the same CurrentAiState replaces the earlier one in the
            // dictionary.
            aiStateDict[state.CurrentAiState] = state;
        }

        //开始(或重新开始)行动,从Idle状态开始
        public void InitState()
        {
            // Exiting the running state first lets InitState restart a machine that is already
            // acting.
            if (currentAiStateBase != null)
            {
                currentAiStateBase.OnStateExit(fightAiMove);
            }
            currentAiStateBase = aiStateDict[AIState.Idle];
            currentAiStateBase.OnStateEnter(fightAiMove, TransitionState.Action);
        }

        public void Execute()
        {
            if (currentAiStateBase != null)
            {
                currentAiStateBase.OnStateExecute(fightAiMove);
            }
        }

        //返回是否切换成功,死亡状态任何时候都可以进入
        public bool Transition(AIState state, TransitionState transitionState)
        {
            AIStateBase target;
            if (!aiStateDict.TryGetValue(state, out target))
            {
                // An unregistered state fails and leaves the current state untouched.
                return false;
            }
            // Asking for the state that is already running does not exit and re-enter it; OnResume
            // restarts it in place, so IdleState picks a new idle time.
            if (currentAiStateBase == target)
            {
                currentAiStateBase.OnResume();
                return true;
            }
            // Die skips every check, even when there is no current state. Any other target needs a
            // running state that lists it and a target whose CanNotTranstion returns true.
            if (state != AIState.Die && (currentAiStateBase == null || !currentAiStateBase.IsTransitionState(state) || !target.CanNotTranstion()))
            {
                return false;
            }
            if (currentAiStateBase != null)
            {
                currentAiStateBase.OnStateExit(fightAiMove);
            }
            currentAiStateBase = target;
            currentAiStateBase.OnStateEnter(fightAiMove, transitionState);
            return true;
        }

        //停止行动,等待下一次InitState
        public void Reset()
        {
            if (currentAiStateBase != null)
            {
                currentAiStateBase.OnStateExit(fightAiMove);
            }
            // With null, Execute does nothing. Only InitState or a Transition to Die starts the
            // machine again.
            currentAiStateBase = null;
        }
    }
}
