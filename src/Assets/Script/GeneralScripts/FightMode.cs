// Missing from the first commit: the battle modes. The one-hero duel goes by three names in the callers (Single in
// GameController, Common in PlayerShoot.Die, Challenge in GameModePanel and HeroListInfo, each picking the one-hero
// slot HeroInfoDict[3]), so they are one value; Group is three heroes a side, Pve the PVE mission.
/// <summary>
/// 战斗模式
/// </summary>
public enum FightMode
{
    Single,
    Group,
    Pve,
    Common = Single,
    Challenge = Single
}
