/*
 * A purchase confirmation dialog: Confirm switches the panel into a waiting state and starts an
 * UploadData coroutine chosen by the prefix of GID before the first underscore. PurcheaseSuccess
 * shows a translated toast and closes the window. PurcheaseFail shows a toast and restores the
 * buttons through Idle so the purchase can be tried again. GRole and isQuickUp refine which
 * request is sent.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurcheaseWindow : MonoBehaviour
{
    public GameObject ConfirmBtn, CancelBtn, Waiting, Text;
    public Text MainText;
    public string GID;
    public string GRole;
    public bool isQuickUp;
    public string Tar;
    public int CurrentNum;
    public void Idle()
    {
        Waiting.SetActive(false);
        ConfirmBtn.SetActive(true);
        CancelBtn.SetActive(true);
        Text.SetActive(true);
    }
    /// <summary>
    /// Hiding both buttons while a request runs keeps Confirm from starting a second coroutine
    /// before a result arrives.
    /// </summary>
    public void WaitforResp()
    {
        Waiting.SetActive(true);
        ConfirmBtn.SetActive(false);
        CancelBtn.SetActive(false);
        Text.SetActive(false);
    }
    public void PurcheaseSuccess()
    {
        Toust.Pull(LanguageText.GetTranslation("UI_PurcheaseSuccess"));
        gameObject.SetActive(false);
    }
    public void PurcheaseFail()
    {
        Toust.Pull(LanguageText.GetTranslation("UI_PurcheaseFail"));
        Idle();
    }
    public void ClickCancel()
    {
        gameObject.SetActive(false);
    }
    public void ClickConfirm()
    {
        WaitforResp();
        TryPurchease();
    }
    public void TryPurchease()
    {
        // The prefix before the first underscore selects the request, so "Skin_X" or "Weapon_X"
        // goes to BuySNW with the whole GID. For "ResetTalentPage_true" the second part parses to
        // isMain = true; bool.Parse throws unless that part reads true or false. An unknown prefix
        // starts nothing and leaves the waiting state shown.
        string[] types = GID.Split(char.Parse("_"));
        if (types[0] == "Skin"||types[0]=="Weapon")
        {
            BuySNW(GID);
        }
        if (types[0]=="Talent")
        {
            // isQuickUp picks the BuyTalent_ request instead of BuyTalent; both receive the full
            // GID and GRole.
            if (isQuickUp)
            {
                BuyTalent_(GID, GRole);
            }
            else
            {
                BuyTalent(GID, GRole);
            }
        }
        if (types[0]=="TalentPage")
        {
            UnLockTalentPage(GRole);
        }
        if (types[0]=="ResetTalentPage")
        {
            ResetTalentPage(bool.Parse(types[1]),GRole);
        }
    }
    public void BuySNW(string ID)
    {
        StartCoroutine(UploadData.BuySNW(ID));
    }
    public void BuyTalent(string ID, string Role)
    {
        StartCoroutine(UploadData.BuyTalent(ID, Role));
    }
    public void BuyTalent_(string ID, string Role)
    {
        StartCoroutine(UploadData.BuyTalent_(ID, Role));
    }
    public void UnLockTalentPage(string Role)
    {
        StartCoroutine(UploadData.UnLockVicePage(Role));
    }
    public void ResetTalentPage(bool isMain,string Role)
    {
        StartCoroutine(UploadData.ResetTalentPage(isMain, Role));
    }
}
