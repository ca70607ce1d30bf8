// Missing from the first commit: the orders a server sends to the client (Order.Server), as ProcessMine.ProcessOrder handles them.
public enum Sorder
{
    Nothing,
    GameInfo,
    GameStart,
    PingBack,
    GameEnd,
    OnlineCheck,
    CheckBack,
    SyncInfo,
    BattleServer,
    MatchAI,
    ConfirmingState
}
