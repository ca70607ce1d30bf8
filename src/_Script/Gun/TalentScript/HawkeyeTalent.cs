/*
 * An Initialize talent that lengthens the aim line by adding param2, parsed as an integer, to its
 * local x scale on each ExecuteTalent call.
 */
using UnityEngine;

public class HawkeyeTalent : TalentBase
{
    public HawkeyeTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Initialize;
    }

    public override bool CanNotUseTalent()
    {
        return true;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.aimLine.transform.localScale += new Vector3(int.Parse(talent.param2), 0, 0);
    }
}
