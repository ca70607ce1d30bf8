// Missing from the first commit: the states of the game's online flow (CrossScene.GameState), the orders the
// client sends to the match and sync servers, and the small types that CrossScene names.
using UnityEngine;

public enum MatchState
{
    Idle,
    FindPlayer,
    Matching,
    Confirming,
    Loading,
    Gaming,
    SingleTesting,
    AIConfirming,
    AIGaming
}

public enum Corder
{
    Ping,
    Match,
    GroupMatch,
    LeaveMatch,
    CancelConfirm,
    BattleServer,
    SyncInfo,
    QuitGame
}

public enum BulletHeroType
{
}

public class EternalUI : MonoBehaviour
{
}

public class HeroName
{
}

public class XCollider : MonoBehaviour
{
    public virtual void Awake()
    {
    }
}
