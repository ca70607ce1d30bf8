/*
 * Pays 8 + 2*(1 + n) gold for the nth headshot since Reset, so 12 for the first and 14 for the
 * second.
 */
using UnityEngine;

public class HeadshotStatistica : Statistica {
    int headShot;
    public HeadshotStatistica() {
        type = BonesType.HeadHit;
        headShot = 0;
    }
    public override int GetGold(bool isleft, HeroType herotype) {
        headShot++;
        // From the second headshot the type becomes MuiltHeadHit; only the first adds an entry.
        if (headShot == 2)
        {
            type = BonesType.MuiltHeadHit;
        }
        StatisticaManager.Instance.StatisticaHeroContinuity(isleft, herotype, headShot);

        var gold = 8 + 2 * (1 + headShot);
        if (headShot == 1) StatisticaManager.Instance.AddStatisticaData(isleft, type, ++index, gold);

        return gold;
    }

    public override void Reset() {
        type = BonesType.HeadHit;
        headShot = 0;
    }
}
