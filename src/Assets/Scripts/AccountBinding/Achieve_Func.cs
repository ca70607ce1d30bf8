// Missing from the first commit: the rows of the achievement tables (GameData/GameLogic/Achieve_&Func and Achieve_&Reward), one Achieve each.
using System.Collections.Generic;

namespace Define
{
    /// <summary>
    /// 成就条件表
    /// </summary>
    public class Achieve_Func
    {
        public static List<Achieve_Func> Set = new List<Achieve_Func>();
        public string AchieveID;
        public string Parent;
        public string NotReady;
        public string Hide;
        public string Function;
        public string Param_1;
        public string Param_2;
        public string Param_3;
    }

    /// <summary>
    /// 成就奖励表，和条件表一行对一行
    /// </summary>
    public class Achieve_Reward
    {
        public static List<Achieve_Reward> Set = new List<Achieve_Reward>();
        public int Coin;
        public int Fame;
        public string Title;
        public string Tower;
        public string Skin;
        public string Weapon;
        public string Prop;
    }
}
