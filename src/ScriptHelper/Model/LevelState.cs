// Missing from the first commit: what a PVE request (LevelControl, form field "PVE") asks the server: enter a mission or upgrade a research.
using ProtoBuf;

namespace Define
{
    [ProtoContract]
    public enum LevelState
    {
        ENTER_LEVEL,
        UP_LEVEL
    }
}
