/*
 * Builds the tutorial's step chain and lets callers run a step by key or advance through the
 * chain, turning each step into a call that enables one kind of player input on the tutorial
 * mover. Init links the steps idle → move → fire → aim → skill and starts at idle. Only the Move,
 * Fire1 and Skill steps can be run by key. Each step's Execute calls back into the manager, which
 * forwards to NoviceGuideMove. That is where the button listeners and the aim and fire flags are
 * actually set.
 */
using System.Collections.Generic;

public class NoviceGuideManager
{
    /// <summary>
    /// Holds only the Move, Fire1 and Skill steps, so keys for idle, aim or any other step are not
    /// found here.
    /// </summary>
    private Dictionary<NoviceGuideController.NoviceStep, GuideStepBase> StateDict;   // 状态字典
    /// <summary>
    /// Receives every Register* call; it is the only object that touches the scene.
    /// </summary>
    private NoviceGuideMove noviceGuideMove;   // 场景物体脚本
    private GuideStepBase currentGuideState;

    public NoviceGuideManager(NoviceGuideMove move)
    {
        noviceGuideMove = move;
        Init();  // 初始化
    }
    public GuideStepBase CurrentGuideState { get { return currentGuideState; } }

    private void Init()
    {
        // The order of SetNextGuideState calls below sets the chain's progression. Reordering them
        // changes which step follows which.
        StateDict = new Dictionary<NoviceGuideController.NoviceStep, GuideStepBase>();  // 声明状态字典
        IdleStep idle = new IdleStep(this);  // 声明IDle
        AimStep aim = new AimStep(this);   // 声明Aim
        MoveStep move = new MoveStep(this);   // 声明Move
        FireStep fire = new FireStep(this);   // 声明Fire
        SkillStep skill = new SkillStep(this);   // 声明skill
        currentGuideState = idle;   // 当前的状态为静止
        idle.SetNextGuideState(move);
        move.SetNextGuideState(fire);
        fire.SetNextGuideState(aim);
        aim.SetNextGuideState(skill);
        StateDict.Add(NoviceGuideController.NoviceStep.Move, move);
        StateDict.Add(NoviceGuideController.NoviceStep.Fire1, fire);
        StateDict.Add(NoviceGuideController.NoviceStep.Skill,skill);
    }

    public void SetcurrentGuideState(GuideStepBase step) { currentGuideState = step; }

    public void ExecuteNextGuideState()
    {
        // Advancing is delegated to the current step, which decides its own successor.
        currentGuideState.ExecuteNextGuideState();
    }

    public void ExecuteNextGuideState(NoviceGuideController.NoviceStep step)
    {
        GuideStepBase guideStep;
        // A key with no entry is ignored silently, so running an unregistered step has no effect.
        if (StateDict.TryGetValue(step, out guideStep))
        {
            guideStep.Execute();
        }
    }

    public void RegisterMoveEvent()
    {
        noviceGuideMove.RegisterMoveEvent();
    }

    public void RegisterAimEvent()
    {
        noviceGuideMove.RegisterAimEvent();
    }

    public void RegisterFireEvent()
    {
        noviceGuideMove.RegisterFireEvent();
    }

    public void RegisterSkillEvent()
    {
        noviceGuideMove.RegisterSkillEvent();
    }
}

/// <summary>
/// 初始状态
/// </summary>
public class IdleStep : GuideStepBase
{
    public IdleStep(NoviceGuideManager manager) : base(manager) { }

    public override void Execute()
    {
    }
}

public class MoveStep : GuideStepBase
{
    public MoveStep(NoviceGuideManager manager) : base(manager) { }

    public override void Execute()
    {
        manager.RegisterMoveEvent();
    }
}

public class AimStep : GuideStepBase
{
    public AimStep(NoviceGuideManager manager) : base(manager) { }

    public override void Execute()
    {
        manager.RegisterAimEvent();
    }
}
public class FireStep : GuideStepBase
{
    public FireStep(NoviceGuideManager manager) : base(manager) { }

    public override void Execute()
    {
        // Running the fire step also enables aiming, so the shot can be aimed.
        manager.RegisterAimEvent();
        manager.RegisterFireEvent();
    }
}
public class SkillStep : GuideStepBase
{
    public SkillStep(NoviceGuideManager manager) : base(manager) { }

    public override void Execute()
    {
        manager.RegisterSkillEvent();
    }
}
