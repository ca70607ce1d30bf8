/*
 * Applies purchases to the player data held in CrossScene and charges coins for them. Each buying
 * method updates a role's record under CrossScene.AllInfo.PlayerOwn. When TalentPanelManager.TPM
 * exists, it also updates that talent panel. It then deducts a price, usually the Coin column read
 * through Define.Json.GetValue from the Shop or Talent table. Every deduction goes through
 * ChangeCoin as a negative amount.
 */
using UnityEngine;
using System; //引入命名空间

public static class Purchease
{
    public static PurcheaseWindow PW;

    public static void PurcheaseSuccess()
    {

    }

    public static void ChangeCoin(int Num)
    {
        CrossScene.CoinChange(Num);
    }

    public static void AddSNW(string ID)
    {
        // IDs take the form Type_Role_Item, so "Skin_R_S" becomes AddSkin("R", "S"). An ID that
        // does not split into exactly three parts changes nothing and costs nothing.
        string[] name = ID.Split(char.Parse("_"));
        if (name.Length == 3)
        {
            if (name[0] == "Skin")
            {
                AddSkin(name[1], name[2]);
            }
            else if (name[0] == "Weapon")
            {
                AddWeapon(name[1], name[2]);
            }
            // The price comes from the Shop row whose ID equals the full ID. It is charged for any
            // three-part ID, including prefixes other than Skin or Weapon.
            int Cost = int.Parse(Define.Json.GetValue("Shop", "ID", ID, "Coin"));
            ChangeCoin(-Cost);
        }
    }

    public static void AddSkin(string Role, string Skin)
    {
        // The check keeps each skin listed once per role, so buying a skin the role already owns
        // leaves the list unchanged.
        if (!CrossScene.AllInfo.PlayerOwn.playerown[Role].SkinInfo.Contains(Skin))
        {
            CrossScene.AllInfo.PlayerOwn.playerown[Role].SkinInfo.Add(Skin);
        }
    }

    public static void AddWeapon(string Role, string Weapon)
    {

    }

    public static void AddTalent(string ID, string Role, long Time)
    {
        // name[1] is the talent key in the role's TalentList and name[2] is the new level, so
        // "T_X_2" sets talent X to level 2.
        string[] name = ID.Split(char.Parse("_"));
        CrossScene.AllInfo.PlayerOwn.playerown[Role].TalentList[name[1]].Level = int.Parse(name[2]);
        TimeSpan ts = TimeSpan.FromSeconds(int.Parse(Define.Json.GetValue("Talent", "ID", ID, "TimeCost")) / 1000);
        // This stores the caller's Time, and AddTalent_ later sets the same field back to 0.
        CrossScene.AllInfo.PlayerOwn.playerown[Role].TalentList[name[1]].LearnTime = Time;
        int Cost = int.Parse(Define.Json.GetValue("Talent", "ID", ID, "Coin"));
        if (TalentPanelManager.TPM != null)
        {
            // If the selected icon sits in the list, the icon itself is marked as timing;
            // otherwise its EquipTar is marked.
            if (TalentPanelManager.TPM.Selected.SelectedTar.Location == TalentIcon.TalentPos.List)
            {
                TalentPanelManager.TPM.Selected.SelectedTar.isTiming = true;
            }
            else
            {
                TalentPanelManager.TPM.Selected.SelectedTar.EquipTar.isTiming = true;
            }
        }
        ChangeCoin(-Cost);
    }

    /// <summary>
    /// Unlike AddTalent, this charges the caller's Num instead of a table price and resets
    /// LearnTime to 0. It refreshes every panel entry named after the talent, plus the selected
    /// target when that matches.
    /// </summary>
    public static void AddTalent_(string ID, string Role,int Num)
    {
        string[] name = ID.Split(char.Parse("_"));
        CrossScene.AllInfo.PlayerOwn.playerown[Role].TalentList[name[1]].Level = int.Parse(name[2]);
        CrossScene.AllInfo.PlayerOwn.playerown[Role].TalentList[name[1]].LearnTime = 0;
        if (TalentPanelManager.TPM != null)
        {
            for (int i = 0; i < TalentPanelManager.TPM.TalentList.Count; i++)
            {
                if (TalentPanelManager.TPM.TalentList[i].Name == name[1])
                {
                    TalentPanelManager.TPM.TalentList[i].Refresh();
                }
            }
            if (TalentPanelManager.TPM.Selected.SelectedTar != null && TalentPanelManager.TPM.Selected.SelectedTar.Name == name[1])
            {
                TalentPanelManager.TPM.Selected.SelectedTar.Refresh();
            }
        }
        ChangeCoin(-Num);
    }

    public static void UnLockVicePage(string Role)
    {
        CrossScene.AllInfo.PlayerOwn.playerown[Role].ViceTPage.isLock = false;
        if (TalentPanelManager.TPM != null)
        {
            TalentPanelManager.TPM.VicePageLock.SetActive(false);
        }
        // The vice page is priced by a single fixed Shop row, while UnLockHero looks up the row
        // "Role_" plus the role name.
        int Cost = int.Parse(Define.Json.GetValue("Shop", "ID", "UnLockVicePage", "Coin"));
        ChangeCoin(-Cost);
    }
    public static void UnLockHero(string Role)
    {
        CrossScene.AllInfo.PlayerOwn.playerown[Role].isLock = false;
        int Cost = int.Parse(Define.Json.GetValue("Shop", "ID", "Role_"+Role, "Coin"));
        ChangeCoin(-Cost);
    }

    public static void UnLockSocket()
    {
        // Only the first of the three PVE sockets holding "LOCK" is freed, by setting it to null.
        // With no locked socket the call does nothing, and it never charges coins.
        for (int i = 0; i < 3; i++)
        {
            if (CrossScene.AllInfo.PVESocket[i] == "LOCK")
            {
                CrossScene.AllInfo.PVESocket[i] = null;
                break;
            }
        }
    }

    /// <summary>
    /// isMain chooses the main or the vice talent page. The page's three socket IDs are cleared
    /// and, when the panel is open, the matching UI sockets are emptied and the reset button
    /// hidden.
    /// </summary>
    public static void ResetTalentPage(bool isMain,string Role)
    {
        if (isMain)
        {
            for (int i = 0; i < 3; i++)
            {
                CrossScene.PlayerOwn[Role].MainTPage.Sockets[i].ID = null;
                if (TalentPanelManager.TPM != null)
                {
                    TalentPanelManager.TPM.MainTalent[i].SocketEmpty();
                }
            }
            if (TalentPanelManager.TPM != null)
            {
                TalentPanelManager.TPM.MainReset.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                CrossScene.PlayerOwn[Role].ViceTPage.Sockets[i].ID = null;
                if (TalentPanelManager.TPM != null)
                {
                    TalentPanelManager.TPM.ViceTalent[i].SocketEmpty();
                }
            }
            if (TalentPanelManager.TPM != null)
            {
                TalentPanelManager.TPM.ViceReset.SetActive(false);
            }
        }
    }

}
