/*
 * Pays 3 or 4 gold at random, as the int Range excludes 5, recording each payout as a new entry.
 */
using UnityEngine;
using System;

public class MoveFireStatistica : Statistica {
    public MoveFireStatistica() {
        type = BonesType.MoveHit;
    }
    public override int GetGold(bool isleft, HeroType herotype) {
        var gold = UnityEngine.Random.Range(3, 5);
        StatisticaManager.Instance.AddStatisticaData(isleft, type, ++index, gold);
        return gold;
    }

    public override void Reset() {

    }
}
