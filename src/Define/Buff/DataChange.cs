// Missing from the first commit: DataChange, one change that a buff makes when it is triggered; the buff
// engine hands lists of them back (BuffManager.On/Clean, BaseBuff.On/OnStart, SubBuff.BuffEffect).
namespace Define.Buff
{
    public class DataChange
    {
    }
}
