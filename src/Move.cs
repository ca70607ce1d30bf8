// Missing from the first commit: the values of Operation.move (the code also writes them as the raw ints 0, 1, 2).
/// <summary>
/// 移动操作
/// </summary>
public enum Move
{
    None = 0,
    Start = 1,
    Stop = 2
}
