/*
 * Adds and initialises a CreatePliceBullet component on the shooter; the per-frame and break hooks
 * do nothing.
 */
using UnityEngine;

/// <summary>
/// 员警技能
/// </summary>
public class PoliceCharacter : HeroCharacter {
    /// <summary>构造函数</summary>
    public PoliceCharacter(ShootBehaviour sb) : base(sb) {
        CreatePliceBullet cpb = sb.gameObject.AddComponent<CreatePliceBullet>();
        cpb.Init(sb);
    }
    public override void ApplyCharacter() { }

    public override void BreakCharacter() { }
}
