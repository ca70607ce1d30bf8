/// <summary>
/// 天赋：意志顽强
/// 描述：能量充足且被击中头部时，消耗能量降低单发受到的伤害
/// </summary>

public class StrongWillTalent : TalentBase
{
    private int energy;
    private float damageReduction;

    public StrongWillTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Hit;
        energy = int.Parse(talent.param2);
        // Stored as a multiplier: a param3 of 30 keeps 0.7 of the damage.
        damageReduction = 1f - float.Parse(talent.param3) / 100f;
    }

    public override bool CanNotUseTalent()
    {
        // Fires only on a head hit while the move energy is at least the cost; no energy is
        // consumed here.
        return shootBehaviour.moveBehaviour.currentMoveEnergy >= energy && shootBehaviour.isHead;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.moveBehaviour.canNotHit = false;
        shootBehaviour.moveBehaviour.ConsumeEnergy(energy);
        shootBehaviour.damage *= damageReduction;
    }

    public override void Clear()
    {
        // Sets canNotHit back to true after the hit handled by ExecuteTalent, whatever its value
        // was before.
        shootBehaviour.moveBehaviour.canNotHit = true;
    }
}
