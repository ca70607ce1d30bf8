/*
 * Saves login credentials in PlayerPrefs under numbered keys and reads them back as
 * LocalAccountAndPassword records. Saved accounts form an append-only list whose length is kept
 * under allUserLength. A single visitor record and a separately selected record each have fixed
 * keys of their own. GetAllUserAndVisiterMsg merges the visitor record with the saved list.
 */
using UnityEngine;

public class LocalAccountAndPassword
{
    public string localAccount;
    public string localPassword;
}


public static class LocalUserData
{
    public static void AddUserMsg(string account, string password)
    {
        // GetInt returns 0 when the counter is missing, so the first account goes to slot 0. A
        // repeated account is appended again, not merged.
        int index = PlayerPrefs.GetInt("allUserLength");
        PlayerPrefs.SetString(index + "_account", account);
        PlayerPrefs.SetString(index + "_password", password);
        PlayerPrefs.SetInt("allUserLength", index + 1);
    }

    public static LocalAccountAndPassword[] GetAllUserMsg()
    {
        int length = PlayerPrefs.GetInt("allUserLength");
        // Returns null, not an empty array, when nothing is saved.
        if (length == 0) return null;

        LocalAccountAndPassword[] _localUserMsg = new LocalAccountAndPassword[length];
        for (int i = 0; i < _localUserMsg.Length; i++)
        {
            _localUserMsg[i] = new LocalAccountAndPassword();
            _localUserMsg[i].localAccount = PlayerPrefs.GetString(i + "_account");
            _localUserMsg[i].localPassword = PlayerPrefs.GetString(i + "_password");
        }

        return _localUserMsg;
    }

    public static LocalAccountAndPassword[] GetAllUserAndVisiterMsg()
    {
        //如果有访客记录，将访客记录放在第零个位置
        int visiterNum = PlayerPrefs.GetInt("visiterLength");
        int allUserNum = PlayerPrefs.GetInt("allUserLength");

        int allNum = visiterNum + allUserNum;
        LocalAccountAndPassword[] _localMsg = new LocalAccountAndPassword[allNum];
        // A present visitor record sits at index 0 and saved accounts shift up by one. With 1
        // visitor and 2 accounts, the result is the visitor, then slot 0, then slot 1.
        // GetAllUserMsg rebuilds the whole array on each pass of the loop.
        if (visiterNum == 1)
        {
            for (int i = 0; i < allNum; i++)
            {
                if (i == 0)
                {
                    _localMsg[0] = GetVisiterMsg();
                }
                else
                {
                    _localMsg[i] = GetAllUserMsg()[i - 1];
                }
            }

        }
        else if (visiterNum == 0)
        {
            // With no visitor this returns whatever GetAllUserMsg gives, including null for an
            // empty list.
            _localMsg = GetAllUserMsg();
        }

        return _localMsg;
    }

    public static void SetVisiterMsg(string account, string password)
    {
        PlayerPrefs.SetString("visiter_account", account);
        PlayerPrefs.SetString("visiter_password", password);
        // The visitor slot is single: a new call overwrites the earlier credentials and the
        // counter stays at 1.
        PlayerPrefs.SetInt("visiterLength", 1);
    }

    public static LocalAccountAndPassword GetVisiterMsg()
    {
        LocalAccountAndPassword _visiterAccount = new LocalAccountAndPassword();
        // Missing keys read back as empty strings, so a record is returned even when none was
        // stored.
        _visiterAccount.localAccount = PlayerPrefs.GetString("visiter_account");
        _visiterAccount.localPassword = PlayerPrefs.GetString("visiter_password");

        return _visiterAccount;
    }

    public static void SetSelectedMsg(string account, string password)
    {
        PlayerPrefs.SetString("selected_account", account);
        PlayerPrefs.SetString("selected_password", password);
    }

    public static LocalAccountAndPassword GetSelectedMsg()
    {
        LocalAccountAndPassword _selectedAccount = new LocalAccountAndPassword();
        _selectedAccount.localAccount = PlayerPrefs.GetString("selected_account");
        _selectedAccount.localPassword = PlayerPrefs.GetString("selected_password");

        return _selectedAccount;
    }
}
