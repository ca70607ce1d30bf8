using UnityEngine;

/// <summary>
/// Base for hero skins. The constructor loads a SkinProperty row for any skin id other than
/// "Default". The two SkinPropertyApply overloads then fold that row into the ShootBehaviour's
/// stats, or into a skill's cost. Subclasses set the model and sound names and choose the skill.
/// </summary>
public abstract class HeroSkin
{
    protected ShootBehaviour shootBehaviour;
    //英雄皮肤
    protected string heroSkin;
    //死亡音效
    protected string dieSound;
    //换弹音效
    protected string reloadSound;
    //命中头部音效
    protected string headHitSound;
    //加伤百分比
    protected int[] addDamage;

    /// <summary>
    /// This stays null for "Default" skins and when the lookup fills nothing, and both apply
    /// methods then do nothing.
    /// </summary>
    protected SkinProperty skinProperty;

    public string id;

    public HeroSkin(ShootBehaviour shootBehaviour, string Id, HeroType heroType)
    {
        this.shootBehaviour = shootBehaviour;
        id = Id;
        // "Default" skips the table lookup, so a default skin never changes any stats.
        if (Id == "Default")
        {
            return;
        }
        // The row key joins the hero and the id, so a Sniper with "White" looks up
        // "Skin_Sniper_White".
        Singleton<JsonDateManager>.Instance.GetInfo(ref skinProperty, Singleton<JsonDateManager>.Instance.SkinPropertyInfo, "ID", "Skin_" + heroType.ToString() + "_" + Id);
    }


    public string HeroSKIN
    {
        get 
        {
            return heroSkin;
        }
    }

    public string DieSound
    {
        get
        {
            return dieSound;
        }
    }

    public int[]  AddDamage
    {
        get
        {
            return addDamage;
        }
    }

    public abstract HeroSkill GetHeroSkill();

    public string ReloadSound
    {
        get
        {
            return reloadSound;
        }
    }

    public string HeadHitSound
    {
        get
        {
            return headHitSound;
        }
    }

    public virtual void SkinPropertyApply()
    {
        // The bonuses are added on each call, so calling this twice applies them twice.
        if (id == "Default" || skinProperty == null)
        {
            return;
        }
        Vector3 localScale = shootBehaviour.aimLine.transform.localScale;
        // AimLine, ReloadSpeed and FireSpeed are percents: AimLine 20 multiplies the x scale by
        // 1.2.
        localScale.x *= (1+skinProperty.AimLine /100f);
        shootBehaviour.aimLine.transform.localScale = localScale;
        shootBehaviour.hp += skinProperty.Hp;
        shootBehaviour.extraAttributes.addDamage += skinProperty.Damage;
        shootBehaviour.extraAttributes.reloadSpeed *= (1+skinProperty.ReloadSpeed /100f);
        shootBehaviour.bulletCapacity += skinProperty.BulletCapacity;
        shootBehaviour.extraAttributes.addBulletSpeed += skinProperty.BulletSpeed;
        shootBehaviour.extraAttributes.fireSpeed *= (1+skinProperty.FireSpeed / 100f);
        // This one is assigned, not added, so it replaces any earlier value.
        shootBehaviour.extraAttributes.notConsumeMoveEnergyRate = skinProperty.MoveConsumeRate;
    }

    public virtual void SkinPropertyApply(HeroSkill skill)
    {
        if (skinProperty == null)
        {
            return;
        }
        // The cost cut happens only when the random draw is below SkillConsumeRate.
        if( Define.XRandom.Range(0, 100f) < skinProperty.SkillConsumeRate )
        {
            // The check keeps the cost from going below zero: with consume 5 and SkillConsume 2 it
            // becomes 3, but with consume 1 it stays 1.
            if( skill.consume >= skinProperty.SkillConsume )
                skill.consume -= skinProperty.SkillConsume;
        }
    }
}
