// Missing from the first commit: BuffManagerType, whose buffs a BuffManager holds (one hero's, or the
// whole player's side).
namespace Define.Buff
{
    public enum BuffManagerType
    {
        Hero,
        Palyer
    }
}
