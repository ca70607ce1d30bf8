// Missing from the first commit: BuffType, the kind of a tower buff pick-up (Buff, TowerInfo, TowerManager);
// read from the server's names "Tbuff_<kind>" (NetTowerBuff.Name), the kinds of EffShowType. Heal is 0:
// Buff.GenerateBuffEffect plays the "hpMp" sound for buffType 0.
public enum BuffType
{
    Heal,
    Atk,
    Aim
}
