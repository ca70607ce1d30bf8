/*
 * Pays random gold from 45 to 59, as the int Range excludes 60, and records each payout as a new
 * entry.
 */
using UnityEngine;
using System;

public class LimitKillStatistica : Statistica {
    public LimitKillStatistica() {
        type = BonesType.LimitKill;
    }
    public override int GetGold(bool isleft, HeroType herotype) {
        var gold = UnityEngine.Random.Range(45, 60);
        StatisticaManager.Instance.AddStatisticaData(isleft, type, ++index, gold);
        return gold;
    }

    public override void Reset() {

    }
}
