/*
 * Pays no gold and records nothing; Reset does nothing.
 */
using UnityEngine;

public class SkillKillStatistica : Statistica {
    public override int GetGold(bool isleft, HeroType herotype) {
        return 0;
    }

    public override void Reset() {

    }
}
