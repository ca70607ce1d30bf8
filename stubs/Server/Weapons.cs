// Stand-in for the game's data server: WEAPON (SelectWeaponList), UPRANK (a weapon upgraded with others) and SELL
// (others dismantled for coins), answered from the player's weapons with the game's own Define.Weapon rules.
using System.Collections.Generic;
using System.Text;
using Define;

namespace ServerStandIn
{
    public partial class GameServer
    {
        // values[0] is the hero's chosen weapon, the rest the weapons given up (keys in Role's WeaponInfo).
        // UPRANK: the others' SellExp_ goes to the first, for Weapon.SellUpdateCoin(exp) coins; bys is the exp (UTF-8).
        // SELL: the others are gone and their SellCoin is paid.
        Response WeaponControlled(WeaponControl control)
        {
            AllInfo player;
            if (string.IsNullOrEmpty(control.OnlyCode) || !Players.TryGetValue(control.OnlyCode, out player))
            {
                return Answer(ResponseCode.LOGIN_RESPONSE_ACCOUNT_UNLOGIN);
            }
            RoleInfo role;
            if (control.Role == null || !player.PlayerOwn.playerown.TryGetValue(control.Role, out role))
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_DATAILLEGAL);
            }
            List<string> keys = control.values ?? new List<string>();
            if (keys.Count < 2 || new HashSet<string>(keys).Count != keys.Count)
            {
                return Answer(ResponseCode.GAMECONTROL_RESPONSE_DATAILLEGAL);
            }
            foreach (string key in keys)
            {
                if (!role.WeaponInfo.ContainsKey(key))
                {
                    return Answer(ResponseCode.WEAPON_NOT_EXIST);
                }
            }
            Weapon main = role.WeaponInfo[keys[0]];
            List<Weapon> others = new List<Weapon>();
            for (int i = 1; i < keys.Count; i++)
            {
                others.Add(role.WeaponInfo[keys[i]]);
            }
            switch (control.state)
            {
                case WeaponState.UPRANK:
                    if (main.Level().z < 0)
                    {
                        return Answer(ResponseCode.WEAPON_EXP_FULL);
                    }
                    int exp = 0;
                    foreach (Weapon other in others)
                    {
                        exp += other.SellExp_();
                    }
                    int cost = Weapon.SellUpdateCoin(exp);
                    if (player.GoldCoin < cost)
                    {
                        return Answer(ResponseCode.GOLDCOIN_NOT_ENOUGHT);
                    }
                    player.GoldCoin -= cost;
                    main.Exp += exp;
                    main.LoadWeaponATKTable();
                    RemoveWeapons(role, keys);
                    Response updated = Answer(ResponseCode.WEAPON_UPDATE);
                    updated.bys = Encoding.UTF8.GetBytes(exp.ToString());
                    return updated;
                case WeaponState.SELL:
                    foreach (Weapon other in others)
                    {
                        player.GoldCoin += other.SellCoin();
                    }
                    RemoveWeapons(role, keys);
                    return Answer(ResponseCode.WEAPON_SELL);
                default:
                    return Answer(ResponseCode.GAMECONTROL_RESPONSE_UNKNOW);
            }
        }

        /// <summary>A new player's Revolver also has four plain weapons, "1" to "4" (skins 001 to 004), to choose
        /// from, upgrade with and dismantle.</summary>
        public static void StarterWeapons(RoleInfo role)
        {
            for (int key = 1; key <= 4; key++)
            {
                var weapon = new Weapon();
                weapon.Key = key;
                weapon.Name = key;
                weapon.Hero = HeroType.Revolver;
                var featrue = new Featrue();
                featrue.Linears.Add(new Featrue.LinearValue(0.5f, 0.5f));
                weapon.Featrues.Add(featrue);
                role.WeaponInfo.Add(key.ToString(), weapon);
            }
        }

        static void RemoveWeapons(RoleInfo role, List<string> keys)
        {
            for (int i = 1; i < keys.Count; i++)
            {
                role.WeaponInfo.Remove(keys[i]);
            }
        }
    }
}
