// Missing from the first commit: the states of the AI opponents (the duel AI of AI.FightAI and the tutorial AI of AI.NoviceAI).
namespace AI
{
    public enum AIState
    {
        Idle,
        Move,
        Aim,
        MoveAim,
        Fire,
        Reload,
        Hit,
        Die
    }
}
