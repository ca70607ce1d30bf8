/// <summary>
/// 所有天赋类
/// </summary>
public class Talent
{
    /// <summary>
    /// Everything is kept as text; each talent parses the params it needs in its constructor.
    /// </summary>
    public string ID;
    public string rate;
    public string param2;
    public string param3;
    public string param4;
    public string param5;
    public string param6;
    public string param7;

    public static int a;

    public Talent()
    {
    }
}
