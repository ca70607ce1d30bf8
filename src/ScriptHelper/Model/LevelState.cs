// Missing from the first commit: what a PVE request (LevelControl, form field "PVE") asks the server: enter a mission, upgrade a research, or settle a mission
// played (sent by EnemyManager at the end).
using ProtoBuf;

namespace Define
{
    [ProtoContract]
    public enum LevelState
    {
        ENTER_LEVEL,
        UP_LEVEL,
        SETTLEMENT
    }
}
