// Stand-in for the game's data server: the player data a new account starts with, as the client's code reads it.
using System;
using System.Collections.Generic;
using Define;

namespace ServerStandIn
{
    public static class NewPlayer
    {
        // No name and Revolver locked: the client opens the naming panel, then the tutorial (UploadData.Upload,
        // MakeNamePanel), whose INIT_USER unlocks Revolver, Sniper and Bazooka.
        // Protobuf sends no empty list: one that the client reads without a null check gets content here.
        public static AllInfo Create(string userCode, int id)
        {
            var info = new AllInfo();
            info.ID = id;
            info.OnlyCode = userCode;
            info.Name = null;

            // Every HeroType name: SelectHeroList indexes playerown by Enum.GetNames(typeof(HeroType)).
            info.PlayerOwn = new PlayerOwn();
            info.PlayerOwn.playerown = new Dictionary<string, RoleInfo>();
            foreach (HeroType hero in Enum.GetValues(typeof(HeroType)))
            {
                info.PlayerOwn.playerown.Add(hero.ToString(), NewRole(hero));
            }
            GameServer.StarterWeapons(info.PlayerOwn.playerown[HeroType.Revolver.ToString()]);

            // HeroListInfo: config slots 0-2 are the group lineup, 3 the challenge hero.
            string[] lineup = { HeroType.Revolver.ToString(), HeroType.Sniper.ToString(), HeroType.Bazooka.ToString(), HeroType.Revolver.ToString() };
            info.FightConfig = new FightConfig();
            info.FightConfig.config = new Dictionary<int, HeroInfo>();
            info.HeroConfig = new HeroConfig();
            info.HeroConfig.heroConfig = new Dictionary<string, HeroInfo>();
            for (int i = 0; i < lineup.Length; i++)
            {
                info.FightConfig.config.Add(i, NewHeroInfo(lineup[i]));
                if (!info.HeroConfig.heroConfig.ContainsKey(lineup[i]))
                {
                    info.HeroConfig.heroConfig.Add(lineup[i], NewHeroInfo(lineup[i]));
                }
            }

            info.Towers = new Towers();
            info.Towers.towers = new List<string> { "1" };

            // Five title slots (TitlePanel), all empty, and three owned titles to fill them with.
            info.title = new Title();
            info.title.title = new List<string> { "", "", "", "", "" };
            info.titleSet = new titleSet();
            info.titleSet.titleset = new List<string> { "Swift", "Iron", "Wolves" };

            info.AchievementList = new AchievementList();
            info.AchievementList.achievemnetlist = new List<string>();
            info.Linked = new Linked();
            info.Linked.linekd = new List<string>();
            info.Shoplist = GameServer.NewShop();
            info.ShopFlushTime = GameServer.ShopNow();

            info.Statistics = NewStatistics();
            info.box = NewBoxes();

            info.Pve = new PVEMessage();
            info.Pve.Engery = 20;
            info.Pve.Max_Engery = 20;
            info.Pve.Technologys = new Dictionary<int, Technology>();
            return info;
        }

        static RoleInfo NewRole(HeroType hero)
        {
            var role = new RoleInfo();
            role.ID = hero.ToString();
            role.CurrentSkin = "Default";
            role.CurrentWeapon = "Default";
            role.SkinInfo = new List<string> { "Default" };
            role.isLock = true;

            // The default weapon, key "0" (HeroShow reads WeaponInfo["0"] for the weapon "Default").
            var weapon = new Weapon();
            weapon.Key = 0;
            weapon.Name = 0;
            weapon.Hero = hero;
            var featrue = new Featrue();
            featrue.Linears.Add(new Featrue.LinearValue(0.5f, 0.5f));
            weapon.Featrues.Add(featrue);
            role.WeaponInfo = new Dictionary<string, Weapon>();
            role.WeaponInfo.Add(weapon.Key.ToString(), weapon);
            return role;
        }

        static HeroInfo NewHeroInfo(string hero)
        {
            var info = new HeroInfo();
            info.hero = hero;
            info.skin = "Default";
            info.weapon = "Default";
            info.weaponSkin = "Default";
            info.tower = "1";
            info.talent = new List<string>();
            return info;
        }

        // Statistic["Summary"]["Add"] and ["Max"] are indexed directly by the client; "100100" opens the first PVE mission.
        static Statistics_1 NewStatistics()
        {
            var add = new Statistics_3();
            add.index_3 = new Dictionary<string, float> { { "Win", 0 }, { "Lose", 0 }, { "100100", 1 } };
            var max = new Statistics_3();
            max.index_3 = new Dictionary<string, float> { { "MaxWin", 0 } };
            var summary = new Statistics_2();
            summary.index_2 = new Dictionary<string, Statistics_3> { { "Add", add }, { "Max", max } };
            var statistics = new Statistics_1();
            statistics.index_1 = new Dictionary<string, Statistics_2> { { "Summary", summary } };
            return statistics;
        }

        // Slots: 0 fame box (30 min timer), 1 free box (15 min timer), 2 win box (Cost = wins of 10),
        // 3-6 the four battle-box slots, empty (Cost -1) but the first: a NORMAL box, locked, skipped for 100 coins.
        // StartTime 0: both timers have run out.
        static BoxList NewBoxes()
        {
            var boxes = new BoxList();
            boxes.blist = new List<Box>();
            boxes.blist.Add(NewBox(BoxStyle.FAMEBOX, 0));
            boxes.blist.Add(NewBox(BoxStyle.FREEBOX, 0));
            boxes.blist.Add(NewBox(BoxStyle.WINBOX, 0));
            for (int i = 0; i < 4; i++)
            {
                boxes.blist.Add(NewBox(BoxStyle.FIGHTBOX, -1));
            }
            boxes.blist[3].Cost = 100;
            boxes.blist[3].quality = BoxQuality.NORMAL;
            return boxes;
        }

        static Box NewBox(BoxStyle style, int cost)
        {
            var box = new Box();
            box.style = style;
            box.Cost = cost;
            box.StartTime = 0;
            return box;
        }
    }
}
