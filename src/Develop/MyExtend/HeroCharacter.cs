/*
 * Base for per-hero charge skills: it holds the shooter, its movement behaviour and the hero's
 * role data for the subclasses' per-frame ApplyCharacter and reset BreakCharacter.
 */
using UnityEngine;

/// <summary>
/// 角色技能
/// </summary>
public abstract class HeroCharacter {
    protected MoveBehaviour moveBehaviour;

    protected ShootBehaviour shootBehaviour;
    public PVPServer.share.Logic.RawRole Data;
    protected bool isbreak;
    protected bool isApply;
    public abstract void ApplyCharacter();
    public abstract void BreakCharacter();
    public HeroCharacter(ShootBehaviour sb) {
        isApply = false;
        isBreak = false;
        shootBehaviour = sb;
        this.moveBehaviour = sb.moveBehaviour;
        Data = global::Data.RawRole[sb.hero.GetHero().HeroType];
    }
    public bool isBreak {
        get {
            return isbreak;
        }

        set {
            // A break can only be flagged while a charge is applied. Setting false is ignored, so
            // subclasses clear isbreak directly.
            if (isApply && value) {
                isbreak = value;
            }
        }
    }
}
