// Missing from the first commit: the battle modes (1 hero, 3 heroes, the 1v1 duel, challenge, PVE).
/// <summary>
/// 战斗模式
/// </summary>
public enum FightMode
{
    Single,
    Group,
    Common,
    Challenge,
    Pve
}
