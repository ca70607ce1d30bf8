// Missing from the first commit: BDTriggle, when a bullet hands on the debuffs it carries
// (SBullet.BuffCarryer, filled from the RawRole bullet table's DebuffOn... columns).
namespace PVPServer.share.Logic
{
    public enum BDTriggle
    {
        Hit,
        HitBody,
        HitHead,
        SkillHit,
        FirmHitting
    }
}
