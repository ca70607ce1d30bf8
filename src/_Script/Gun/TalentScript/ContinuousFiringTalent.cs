/*
 * A Fire talent whose two gates always pass and whose ExecuteTalent does nothing, so applying it
 * leaves the shooter unchanged.
 */
using UnityEngine;

public class ContinuousFiringTalent : TalentBase
{
    public ContinuousFiringTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Fire;
    }

    public override bool CanNotUseTalent()
    {
        return true;
    }

    public override bool CanNotUseTalent(string tag, float damage, Bullet bullet)
    {
        return true;
    }

    public override void ExecuteTalent()
    {

    }
}
