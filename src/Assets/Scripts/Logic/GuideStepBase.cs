// Missing from the first commit: the base of the tutorial steps (IdleStep, MoveStep, FireStep, AimStep, SkillStep) that NoviceGuideManager chains.

/// <summary>
/// 新手引导步骤基类
/// </summary>
public abstract class GuideStepBase
{
    protected NoviceGuideManager manager;
    private GuideStepBase nextGuideState;   // 下一个步骤

    public GuideStepBase(NoviceGuideManager manager)
    {
        this.manager = manager;
    }

    public void SetNextGuideState(GuideStepBase step)
    {
        nextGuideState = step;
    }

    public abstract void Execute();

    public void ExecuteNextGuideState()
    {
        if (nextGuideState == null)
        {
            return;
        }
        manager.SetcurrentGuideState(nextGuideState);
        nextGuideState.Execute();
    }
}
