/*
 * Base for gold rules; index counts each instance's recorded entries and type labels them.
 */
using UnityEngine;

public abstract class Statistica {
    protected int index;
    public BonesType type;

    public abstract int GetGold(bool isleft, HeroType herotype);

    public abstract void Reset();

}
