/*
 * Pays a fixed 15 gold per call and records each payout as a new entry.
 */
using UnityEngine;

public class MoveHeadshotStatistica : Statistica {
    public MoveHeadshotStatistica() {
        type = BonesType.MoveHeadHit;
    }
    public override int GetGold(bool isleft, HeroType herotype) {
        StatisticaManager.Instance.AddStatisticaData(isleft, type, ++index, 15);
        return 15;
    }

    public override void Reset() {

    }
}
