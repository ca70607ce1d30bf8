using UnityEngine;

/// <summary>
/// Maps a skin name to a HeroSkin subclass for each hero. The name chooses the class only for
/// Sniper ("White") and Ninjia ("Saoqi"). Every other hero always gets its default class. The name
/// is always passed on, so any name other than "Default" still loads stat bonuses in the HeroSkin
/// constructor.
/// </summary>
public class HeroSkinManager : Singleton<HeroSkinManager>
{
    public HeroSkin GetRevolverSkin(string skinName, ShootBehaviour sb)
    {
        return new RevolverDefaultHeroSkin(sb, skinName, HeroType.Revolver);
    }

    public HeroSkin GetBazookaSkin(string skinName, ShootBehaviour sb)
    {       
        return new BazookaDefaultHeroSkin(sb, skinName, HeroType.Bazooka);        
    }

    public HeroSkin GetSniperSkin(string skinName, ShootBehaviour sb)
    {
        HeroSkin skin = null;
        // The match is exact and case-sensitive; any other name, "Default" included, falls to the
        // default class.
        switch (skinName)
        {
            case "White":
                skin = new SniperGirlWhiteHeroSkin(sb, skinName,HeroType.Sniper); 
                break;
            default:
                skin = new SniperGirlDefaultHeroSkin(sb, skinName, HeroType.Sniper); 
                break;
        }
        return skin;
    }

    public HeroSkin GetNinjiaSkin(string skinName, ShootBehaviour sb)
    {
        HeroSkin skin = null;
        // Only "Saoqi" chooses the other Ninjia class, and both classes get the same skill.
        switch (skinName)
        {
            case "Saoqi":
                skin = new NinjiaSaoqiHeroSkin(sb, skinName,HeroType.Ninjia);
                break;
            default:
                skin = new NinjiaDefaultHeroSkin(sb, skinName, HeroType.Ninjia);
                break;
        }
        return skin;
    }

    public HeroSkin GetFireMagicSkin(string skinName, ShootBehaviour sb)
    {
        HeroSkin skin = null;
        switch (skinName)
        {
            // The only case is default, so any name gives the default Firemagic class.
            default:
                skin = new FireMagicDefaultHeroSkin(sb, skinName, HeroType.Firemagic); 
                break;
        }
        return skin;
    }

    public HeroSkin GetBowManSkin(string skinName,ShootBehaviour sb)
    {
        // The class is fixed, so skinName only decides whether stat bonuses load.
        return new BowmanDefaultHeroSkin(sb, skinName, HeroType.Bowman);
    }

    public HeroSkin GetPoliceSkin(string skinName, ShootBehaviour sb)
    {
        return new PoliceDefaultHeroSkin(sb, skinName, HeroType.Police);
    }

    public HeroSkin GetBlackmanSkin(string skinName, ShootBehaviour sb)
    {
        return new BlackmanDefaultHeroSkin(sb, skinName, HeroType.Blackman);
    }

    public HeroSkin GetClownSkin(string skinName, ShootBehaviour sb)
    {
        return new ClownDefaultHeroSkin(sb, skinName, HeroType.Clown);
    }

    public HeroSkin GetQigongSkin(string skinName, ShootBehaviour sb)
    {
        return new QigongDefaultHeroSkin(sb, skinName, HeroType.Qigong);
    }
}
