/*
 * Keeps an enemy's states keyed by behavior and switches between them. Register states with
 * AddEnemyState, then call SetDefaultState before ChangeState or ExecuteCurrentState, since both
 * use currentState without a null check.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyStateManager
{
    public Dictionary<EnemyBehavior, EnemyState> enemyState;
    public EnemyState currentState { get; private set; }

    public EnemyStateManager()
    {
        enemyState = new Dictionary<EnemyBehavior, EnemyState>();
    }

    public void SetDefaultState(EnemyBehavior eb)
    {
        if (!enemyState.ContainsKey(eb))
        {
            Debug.LogError(eb + " 这个状态不存在");
            return;
        }
        // Sets the state directly, so OnStateEnter is not called for the default state.
        currentState = enemyState[eb];
    }

    public void AddEnemyState(EnemyBehavior eb, EnemyState es)
    {
        if (enemyState.ContainsKey(eb))
        {
            Debug.LogError(eb + "  该状态已经存在");
            return;
        }
        enemyState.Add(eb, es);
        // Tags the state with its own key so ChangeState can name it in its error message.
        es.currentBehavior = eb;
    }

    public void ChangeState(EnemyBehavior eb)
    {
        if (!enemyState.ContainsKey(eb))
        {
            Debug.LogError(eb + "  该Boss没有这个状态");
            return;
        }
        // Die skips the transition check, so any state can switch to Die.
        if (!currentState.IsChangeStateToTarget(eb) && eb != EnemyBehavior.Die)
        {
            Debug.LogError(currentState.currentBehavior + " 这个状态不能切换到 " + eb);
            return;
        }
        currentState.OnStateExit();
        currentState = enemyState[eb];
        currentState.OnStateEnter();
    }

    public void ExecuteCurrentState()
    {
        currentState.OnStateUpdate();
    }

    public enum EnemyBehavior
    {
        Approach,
        Idle,
        Fire,
        Skill,
        Die,
    }
}
