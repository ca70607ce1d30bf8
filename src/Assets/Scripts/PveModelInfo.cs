// Missing from the first commit: the PVE level chosen in MissionSelectPanel (difficulty, chapter, mission, mode).
public enum PveMode
{
    Mission,
    Endless
}

public class PveModelInfo
{
    //难度
    public int harder;
    //章节
    public int chapter;
    //关卡
    public int mission;
    public PveMode pveMode;
}
