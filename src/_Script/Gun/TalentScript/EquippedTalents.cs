// Missing from the first commit: the hand-on from the hero page's talent page to the battle set-ups. Each hero's
// talents are the sockets of its active page (main, else vice) in CrossScene.PlayerOwn, at the level learnt (one
// less while the next level is still being learnt), read as Define.PveGroup reads them; the rows come from
// TalentManager.LoadTalentData. A hero the player does not hold, or an empty socket, brings none. The set-ups of
// the battles played here (local duel, against the AI, PVE) hand them to the player's side; online the battle
// server plays the battle.
using System.Collections.Generic;

public static class EquippedTalents
{
    /// <summary>
    /// 每个英雄装备的天赋（三个英雄一组）
    /// </summary>
    public static Talent[][] Of(IHeroType[] heroes)
    {
        Talent[][] talents = new Talent[3][];
        for (int i = 0; i < talents.Length; i++)
        {
            List<Define.SingleRole.Talent> list = new List<Define.SingleRole.Talent>();
            if (i < heroes.Length)
            {
                list = Of(heroes[i].GetHero().HeroType.ToString());
            }
            talents[i] = Singleton<TalentManager>.Instance.LoadTalentData(list);
        }
        return talents;
    }

    public static List<Define.SingleRole.Talent> Of(string hero)
    {
        List<Define.SingleRole.Talent> list = new List<Define.SingleRole.Talent>();
        Define.RoleInfo role;
        if (CrossScene.AllInfo.PlayerOwn == null || CrossScene.PlayerOwn == null || !CrossScene.PlayerOwn.TryGetValue(hero, out role))
        {
            return list;
        }
        Define.TalentPage page = role.MainTPage.isActive ? role.MainTPage : role.ViceTPage;
        foreach (Define.TalentSocket socket in page.Sockets)
        {
            Define.TalentX learnt;
            if (socket == null || socket.ID == null || !role.TalentList.TryGetValue(socket.ID, out learnt))
            {
                continue;
            }
            int level = learnt.LearnTime == 0 ? learnt.Level : learnt.Level - 1;
            if (level > 0)
            {
                list.Add(new Define.SingleRole.Talent { Name = socket.ID, Level = level });
            }
        }
        return list;
    }
}
