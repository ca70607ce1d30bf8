// Missing from the first commit: loads the achievement tables once and builds Achieve.Set from them (AchievementPanel).
namespace Define
{
    public static class AchieveManager
    {
        public static void Init()
        {
            if (Achieve_Func.Set.Count == 0)
            {
                Achieve_Func.Set = Data.GetJData<Achieve_Func>("Achieve", "&Func").contents;
                Achieve_Reward.Set = Data.GetJData<Achieve_Reward>("Achieve", "&Reward").contents;
            }
            Achieve.Init();
        }
    }
}
