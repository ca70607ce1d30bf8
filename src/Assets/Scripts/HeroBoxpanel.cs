/*
 * Shows progress for the box at index 2 of CrossScene.AllInfo.box.blist and opens it. setcontent
 * reads that box's Cost as a win count: 10 or more is capped to 10 and marks the box openable, and
 * a negative value means it is already open. A click opens the BoxOpen panel only when the box is
 * openable, then writes -1 to Cost so later setcontent calls show the opened text.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using Define;
using Random = UnityEngine.Random;

//英雄宝箱面板
public class HeroBoxpanel : MonoBehaviour {
    private Button herobox;
    private Text number;
    private int count;
    private bool boxstate;
    private BoxOpenPanel boxopenpanel;

    private void Awake() {
        herobox = transform.Find("Btn-Receive").GetComponent<Button>();
        herobox.onClick.AddListener(ShowHeroinfo);
        number = transform.Find("TextTime").GetComponent<Text>();
    }

    public void setcontent() {
        Define.Box herodata = CrossScene.AllInfo.box.blist[2];
        count = herodata.Cost;
        if (count >= 10) {
            count = 10;
            boxstate = true;
            number.text = Multilingual.GetLanguage("Toggle_RwordGet");
        } else {
            boxstate = false;
        }
        // Cost 7 shows "7/10 WINS" and is not openable. Cost 12 shows "10/10 WINS" and is
        // openable. Cost -1 shows the opened text.
        if (count >= 0) {
            number.text = count + "/10 WINS";
        } else {
            number.text = Multilingual.GetLanguage("Box_Heroopened");
        }
    }

    private void ShowHeroinfo() {
        //判断有无获得钥匙，如果有就打开界面
        if (boxstate) {
            BoothManager.Instance.PanelPush("BoxOpen", transform.root);
            // The panel is looked up after the push and then cached for later clicks.
            if (boxopenpanel == null) {
                boxopenpanel = (BoxOpenPanel)BoothManager.Instance.GetPanel("BoxOpen");
            }
            boxopenpanel.showboxopen(2, BoxControlState.TIMEOPEN, null);
            // -1 marks the box as opened, which matches the negative branch in setcontent.
            CrossScene.AllInfo.box.blist[2].Cost = -1;
            boxstate = false;
            herobox.interactable = false;
            number.text = Multilingual.GetLanguage("Box_Heroopened");
        } else
            return;
    }
}
