// Missing from the first commit: the enums of the duel AI (how a state is entered, the aim slider's values, the tower's move command).
namespace AI.FightAI
{
    public enum TransitionState
    {
        Action
    }

    //瞄准滑条的状态,与ShootBehaviour.slider的值相同
    public enum SHOOTSTATE
    {
        DEFAULT = 0,
        AIMED = 1,
        FIRED = 2
    }

    //塔的移动指令,与Operation.move的值相同
    public enum DIRECTION
    {
        LEFT = 1,
        NUCLEAR = 2
    }
}
