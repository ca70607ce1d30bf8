public class UserLandMessage
{
    //玩家ID
    int ID { get; set; }
    /// <summary>
    /// 账号
    /// </summary>
    public string Account { get; set; }
    /// <summary>
    /// 密码
    /// </summary>
    public string Password { get; set; }
    /// <summary>
    /// 电话
    /// </summary>
    string phone { get; set; }
    /// <summary>
    /// 邮箱
    /// </summary>
    string email { get; set; }
    //拥有竿子的数目
    int herocount { get; set; }
    int seeAdNum { get; set; }
    /// <summary>
    /// 金币数目
    /// </summary>
    long goldcoin { get; set; }
    string name { get; set; }
    /// <summary>
    /// 1970年到现在的时间
    /// </summary>
    long RegisterTime { get; set; }

    public string IsBan;

    string otheAttribute { get; set; }
    /// <summary>
    /// 1970年到现在的时间
    /// </summary>
    long LastTime { get; set; }

    public string OnlyCode { get; set; }

    public string ServerID { get; set; }
}
