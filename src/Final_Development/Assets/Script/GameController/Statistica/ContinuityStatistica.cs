/*
 * Pays gold for hits counted since Reset, reporting the count on every call: the first pays 0 and
 * the nth after it 3 + 2*(1 + n), so the second pays 9 and the third 11.
 */
using UnityEngine;

public class ContinuityStatistica : Statistica {
    int HitNum;
    public ContinuityStatistica() {
        type = BonesType.MuiltHit;
        HitNum = 0;
    }
    public override int GetGold(bool isleft, HeroType herotype) {
        HitNum++;
        StatisticaManager.Instance.StatisticaHeroContinuity(isleft, herotype, HitNum);
        if (HitNum > 1)
        {
            var gold = 3 + 2 * (1 + HitNum);
            // The entry is recorded once per run, at the second hit.
            if (HitNum == 2) StatisticaManager.Instance.AddStatisticaData(isleft, type, ++index, HitNum);
            return gold;
        }
        else
        {
            return 0;
        }

    }

    public override void Reset() {
        HitNum = 0;
    }
}
