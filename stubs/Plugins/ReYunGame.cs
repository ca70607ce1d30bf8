// Stand-in for the ReYun game analytics SDK: the calls are written to the log; nothing is sent.
public class ReYunGame
{
    public enum Gender
    {
        m,
        f,
        reyun_o
    }

    public static readonly ReYunGame Instance = new ReYunGame();

    public void Game_Login(string account, Gender gender, string age, string serverId, int level, string role)
    {
        UnityEngine.Debug.Log("[ReYun] login " + account);
    }

    public void Game_Register(string account, Gender gender, string age, string serverId, string accountType, string role)
    {
        UnityEngine.Debug.Log("[ReYun] register " + account);
    }

    public void Game_SetEconomy(string item, int number, float price)
    {
        UnityEngine.Debug.Log("[ReYun] economy " + item + " x" + number + " " + price);
    }
}
