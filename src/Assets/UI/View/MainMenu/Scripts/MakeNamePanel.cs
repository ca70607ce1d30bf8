/*
 * Name-entry panel. Start finds the cancel, confirm and random buttons and the input field under
 * "Image", localises their labels and wires the click handlers. Confirm ignores an empty name,
 * rejects a display length of 15 or more with a toast, and otherwise runs UploadData.ReName in a
 * coroutine. It loads the NoviceGuide scene only when the static RenameSuccess flag is true
 * afterwards. Random fills the field from RandomName.Name(), and cancel clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class MakeNamePanel : MonoBehaviour
{
    private Button cancel;
    private Button confirm;
    private InputField nameinput;
    private Button randomname;
    public string teamname;

    //判断改名是否成功
    public static bool RenameSuccess = false;

    private void Start()
    {
        //返回
        cancel = transform.Find("Image/ButtonCancel").GetComponent<UnityEngine.UI.Button>();
        cancel.transform.GetComponentInChildren<UnityEngine.UI.Text>().text = Multilingual.GetLanguage("Btn_Back");
        cancel.onClick.AddListener(this.Clickcancel);

        //确认
        confirm = transform.Find("Image/ButtonConfirm").GetComponent<UnityEngine.UI.Button>();
        confirm.transform.GetComponentInChildren<UnityEngine.UI.Text>().text = Multilingual.GetLanguage("Btn_Sure");
        confirm.onClick.AddListener(this.Clickconfirm);

        //随机名
        randomname = transform.Find("Image/ButtonRandom").GetComponent<UnityEngine.UI.Button>();
        randomname.onClick.AddListener(Clickrandom);

        //名字栏
        nameinput = transform.Find("Image/InputField").GetComponent<UnityEngine.UI.InputField>();
        nameinput.transform.Find("Placeholder").GetComponent<UnityEngine.UI.Text>().text = Multilingual.GetLanguage("UI_Nameinput");
    }
    void Clickcancel()
    {
        nameinput.text = string.Empty;
        Debug.Log("取消");
    }
    void Clickconfirm()
    {
        // teamname takes the typed text even when the checks below then reject it.
        teamname = nameinput.text;
        if (nameinput.text.Length == 0)
        {
            return;
        }
        // Uses display length, not character count: 14 passes and 15 is rejected.
        if (Define.CutString.GetDisplayLenth(nameinput.text) >= 15)
        {
            Toust.Pull(Language.GetText("Toust_Name_Out_Range"));
            return;
        }
        StartCoroutine(OnConfirmClick(nameinput.text));
        Debug.Log("!!!!!!!!!!!!!!");
    }
    private IEnumerator OnConfirmClick(string text)
    {
        // RenameSuccess is static and not set in this class, so it holds whatever value was last
        // written to it once ReName has finished.
        yield return UploadData.ReName(text);
        if (RenameSuccess)
        {
            SceneManager.LoadScene("NoviceGuide");
        }
    }
    void Clickrandom()
    {
        int a = Random.Range(0, 100);
        int b = Random.Range(0, 100);
        nameinput.text = a.ToString() + b.ToString();
        // This assignment comes last, so the field shows the value from RandomName.Name().
        nameinput.text = RandomName.Name();
    }


}
