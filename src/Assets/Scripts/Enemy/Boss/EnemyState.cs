// Missing from the first commit: a state of a boss's EnemyStateManager: what it does on enter, each frame and on exit, and the states it may change to.
using System;
using System.Collections.Generic;

public class EnemyState
{
    public EnemyStateManager.EnemyBehavior currentBehavior;

    private Action onEnter;
    private Action onUpdate;
    private Action onExit;
    private List<EnemyStateManager.EnemyBehavior> targetBehaviors;

    public EnemyState(Action onEnter, Action onUpdate, Action onExit, params EnemyStateManager.EnemyBehavior[] targetBehaviors)
    {
        this.onEnter = onEnter;
        this.onUpdate = onUpdate;
        this.onExit = onExit;
        this.targetBehaviors = new List<EnemyStateManager.EnemyBehavior>(targetBehaviors);
    }

    public bool IsChangeStateToTarget(EnemyStateManager.EnemyBehavior eb)
    {
        return targetBehaviors.Contains(eb);
    }

    public void OnStateEnter()
    {
        if (onEnter != null)
        {
            onEnter();
        }
    }

    public void OnStateUpdate()
    {
        if (onUpdate != null)
        {
            onUpdate();
        }
    }

    public void OnStateExit()
    {
        if (onExit != null)
        {
            onExit();
        }
    }
}
