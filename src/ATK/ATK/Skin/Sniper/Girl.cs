/*
 * Holds optional per-skin stat values and the sniper girl skins. SkinProperty keeps each stat as a
 * nullable field whose property reads 0 when unset. Both skins name themselves Default, build
 * their die, reload and head-hit sound keys from the hero type, and give the same sniper skill.
 * The White skin also adds a talent that carries the skin's HitTime.
 */
using UnityEngine;

public class SkinProperty
{
    private int? hp;
    private int? aimLine;
    private int? bulletSpeed;
    private int? damage;
    private int? reloadSpeed;
    private int? skillConsumeRate;
    private int? skillConsume;
    private int? bulletCapacity;
    private int? fireSpeed;
    private int? moveConsumeRate;
    private float? hitTime;
    private float? storageTime;
    /// <summary>
    /// Unset stats read as 0 rather than null, so callers cannot tell an unset stat from an
    /// explicit 0.
    /// </summary>
    public int Hp { get { return hp ?? 0; } set { hp = value; } }
    public int AimLine { get { return aimLine ?? 0; } set { aimLine = value; } }
    public int BulletSpeed { get { return bulletSpeed ?? 0; } set { bulletSpeed = value; } }
    public int Damage { get { return damage ?? 0; } set { damage = value; } }
    public int ReloadSpeed { get { return reloadSpeed ?? 0; } set { reloadSpeed = value; } }
    public int SkillConsumeRate { get { return skillConsumeRate ?? 0; } set { skillConsumeRate = value; } }
    public int SkillConsume { get { return skillConsume ?? 0; } set { skillConsume = value; } }
    public int BulletCapacity { get { return bulletCapacity ?? 0; } set { bulletCapacity = value; } }
    public int FireSpeed { get { return fireSpeed ?? 0; } set { fireSpeed = value; } }
    public int MoveConsumeRate { get { return moveConsumeRate ?? 0; } set { moveConsumeRate = value; } }
    public float HitTime
    {
        get
        {
            return hitTime ?? 0;
        }

        set
        {
            hitTime = value;
        }
    }

    public float StorageTime
    {
        get
        {
            return storageTime ?? 0;
        }

        set
        {
            storageTime = value;
        }
    }

    public override string ToString()
    {
        // Gives ten comma-separated values; hp is passed as the raw field, so an unset hp prints
        // as an empty first value, while HitTime and StorageTime are left out.
        return string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8},{9}", 
            hp, AimLine, BulletSpeed, Damage, ReloadSpeed, SkillConsumeRate, SkillConsume, BulletCapacity, FireSpeed, MoveConsumeRate);
    }
}

public class SniperGirlDefaultHeroSkin : HeroSkin
{
    public SniperGirlDefaultHeroSkin(ShootBehaviour sb, string skin, HeroType heroType)
        : base(sb, skin, heroType)
    {
        this.heroSkin = "Default";
        // Sound keys are built from the enum name, e.g. HeroType.Sniper gives Sniper_die,
        // Sniper_reload and Sniper_headhit.
        this.dieSound = heroType + "_die";
        this.reloadSound = heroType + "_reload";
        this.headHitSound = heroType + "_headhit";
    }

    public override HeroSkill GetHeroSkill()
    {
        return new SniperParcloseSkill(shootBehaviour, "Sniper_001");
    }
}

public class SniperGirlWhiteHeroSkin : HeroSkin
{
    public SniperGirlWhiteHeroSkin(ShootBehaviour sb, string skin, HeroType heroType)
        : base(sb, skin, heroType)
    {
        this.heroSkin = "Default";
        this.dieSound = heroType + "_die";
        this.reloadSound = heroType + "_reload";
        this.headHitSound = heroType + "_headhit";
    }

    public override HeroSkill GetHeroSkill()
    {
        return new SniperParcloseSkill(shootBehaviour, "Sniper_001");
    }

    public override void SkinPropertyApply()
    {
        // The base apply runs first, then a HardHeroSkinTalent is added to the shooter's talents,
        // with HitTime passed as a string in param2.
        base.SkinPropertyApply();
        Talent talent = new Talent();
        talent.param2 = skinProperty.HitTime.ToString();
        HardHeroSkinTalent hht = new HardHeroSkinTalent(shootBehaviour, talent);
        shootBehaviour.talentList.Add(hht);
    }
}
