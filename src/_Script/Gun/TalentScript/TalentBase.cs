/*
 * Base of every talent: binds a Talent record to a ShootBehaviour and parses its rate as a
 * percentage. By default a gate passes when a roll in 0 to 100 falls below rate. Subclasses supply
 * ExecuteTalent and may add ExecuteTalentAgain and Clear; equality is by talent ID.
 */
using Define;
using UnityEngine;

public abstract class TalentBase
{
    protected Talent talent;
    public ShootBehaviour shootBehaviour;
    public TalentType talentType;
    protected float rate;
    string ID;
    public TalentBase(ShootBehaviour sb, Talent talent)
    {
        this.talent = talent;
        ID = talent.ID;
        shootBehaviour = sb;
        // Without a rate field, rate stays 0.
        if (talent.rate != null)
            rate = float.Parse(talent.rate);
    }

    public virtual bool CanNotUseTalent()
    {
        return XRandom.Range(0f, 100f) < rate;
    }

    public virtual bool CanNotUseTalent(string tag, float damage, Bullet bullet)
    {
        return XRandom.Range(0f, 100f) < rate;
    }

    public abstract void ExecuteTalent();

    public virtual void ExecuteTalentAgain()
    {
    }

    public virtual void Clear()
    {

    }

    public override bool Equals(object obj)
    {
        TalentBase temp = obj as TalentBase;
        if (temp == null)
        {
            Debug.LogError("无法转换TalentBase类型");
            return false;
        }
        return ID == ((TalentBase)obj).ID;
    }
}
