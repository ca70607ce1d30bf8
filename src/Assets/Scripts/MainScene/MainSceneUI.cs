/*
 * Drives a two-player local hero-selection screen. The up/down buttons for each side move that
 * side's selection through `MainSceneControl`, but only while the side is not ready. The ready
 * buttons store a hero in `RoleEnd` based on the focused model's name and toggle that side's ready
 * flag. Once both sides are ready, `Update` spawns the countdown object once and starts a roughly
 * three-second coroutine that loads the Loading scene. The back button loads Login straight away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MainSceneUI : MonoBehaviour {
    /// <summary>
    /// Static flag set to true once any instance has run `Start`.
    /// </summary>
    public static bool bbbb = false;
    public MainSceneControl mainSceneControl;
    public FoucsHandle foucsHandleL;
    public FoucsHandle foucsHandleR;
    Button btnRightUp;
    Button btnRightDown;
    Button btnLeftUp;
    Button btnLeftDown;
    Button btnReadyLeft;
    Button btnReadyRight;
    public Sprite ready_on;
    public Sprite ready_out;
    public bool readyStateL;
    public bool readyStateR;
    public GameObject count321;
    private bool once = false;
    public GameObject backStart;
    

    /// <summary>
    /// Buttons are found by child name, so renaming a child breaks this with a null reference.
    /// `backStart` must be assigned in the Inspector.
    /// </summary>
    void Start() {
        btnRightUp = transform.Find("BtnRightUp").GetComponent<Button>();
        btnRightDown = transform.Find("BtnRightDown").GetComponent<Button>();
        btnLeftUp = transform.Find("BtnLeftUp").GetComponent<Button>();
        btnLeftDown = transform.Find("BtnLeftDown").GetComponent<Button>();
        btnReadyLeft = transform.Find("BtnReadyLeft").GetComponent<Button>();
        btnReadyRight = transform.Find("BtnReadyRight").GetComponent<Button>();

        EventTriggerListener.Get(btnRightUp.gameObject).onClick = OnBtnRightUpClick;
        EventTriggerListener.Get(btnRightDown.gameObject).onClick = OnBtnRightDownClick;
        EventTriggerListener.Get(btnLeftUp.gameObject).onClick = OnBtnLeftUpClick;
        EventTriggerListener.Get(btnLeftDown.gameObject).onClick = OnBtnLeftDownClick;
        EventTriggerListener.Get(btnReadyLeft.gameObject).onClick = OnBtnReadyLeftClick;
        EventTriggerListener.Get(btnReadyRight.gameObject).onClick = OnBtnReadyRightClick;
        EventTriggerListener.Get(backStart.gameObject).onClick = OnBackStartClick;
        bbbb = true;
    }
    void Update() {
        Ready();
    }
    private void Ready() {
        Image imgL = btnReadyLeft.GetComponent<Image>();
        Image imgR = btnReadyRight.GetComponent<Image>();
        // `once` keeps the countdown and the scene load from starting again on later frames after
        // both sides are ready.
        if ((readyStateL && readyStateR)&&!once) {
            GameObject obj = Instantiate(count321, new Vector3(0, 1, 19.6f), Quaternion.identity);
            StartCoroutine(WaitEnter());
            once = true;
        }
    }
    /// <summary>
    /// Plays the "321" sound three times, one second apart, and loads "Loading" one second after
    /// the last play.
    /// </summary>
    IEnumerator WaitEnter() {
        SoundManager.instance.Play("321");
        yield return new WaitForSeconds(1);
        SoundManager.instance.Play("321");
        yield return new WaitForSeconds(1);
        SoundManager.instance.Play("321");
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("Loading");
    }
    private void OnBackStartClick(GameObject go)
    {
        SceneManager.LoadScene("Login");
    }

    private void OnBtnRightUpClick(GameObject go) {
        if (readyStateR) return;
        SoundManager.instance.Play("pickHero");
        mainSceneControl.MoveRightUp();
    }
    private void OnBtnRightDownClick(GameObject go) {
        if (readyStateR) return;
        SoundManager.instance.Play("pickHero");
        mainSceneControl.MoveRightDown();
    }
    private void OnBtnLeftUpClick(GameObject go) {
        if (readyStateL) return;
        SoundManager.instance.Play("pickHero");
        mainSceneControl.MoveLeftUp();
    }
    private void OnBtnLeftDownClick(GameObject go) {
        if (readyStateL) return;
        SoundManager.instance.Play("pickHero");
        mainSceneControl.MoveLeftDown();
    }
    /// <summary>
    /// The hero is chosen from the focused model's clone name before the ready check, so
    /// un-readying also rewrites `leftHero`. A name not in the list leaves the previous hero. Once
    /// both sides are ready, this returns early, so neither side can un-ready.
    /// </summary>
    private void OnBtnReadyLeftClick(GameObject go) {
        if (foucsHandleL.current.name == "Cowboy_longHand_Tpose_01(Clone)") {
            RoleEnd.leftHero = new RevolverHero("Default", "Default", "Forest");
        } else if (foucsHandleL.current.name == "BazookaDefault(Clone)") {
            RoleEnd.leftHero = new BazookaHero("Default", "Default", "Forest");
        } else if (foucsHandleL.current.name == "SniperGirl_Tpose(Clone)") {
            RoleEnd.leftHero = new SniperHero("Default", "Default", "Forest");
        }
        if (readyStateL && readyStateR) return;
        readyStateL = !readyStateL;
        // A ready side shows `ready_out` and an unready side shows `ready_on`. The sound clip
        // follows the new state.
        go.GetComponent<Image>().sprite = (readyStateL) ? ready_out : ready_on;
        SoundManager.instance.Play((readyStateL) ? "readyBtn_On" : "readyBtn_Off");
    }
    /// <summary>
    /// Mirrors the left-side handler for `rightHero` and `readyStateR`, under the same early return
    /// once both sides are ready.
    /// </summary>
    private void OnBtnReadyRightClick(GameObject go) {
        if (foucsHandleR.current.name == "Cowboy_longHand_Tpose_01(Clone)") {
            RoleEnd.rightHero = new RevolverHero("Default", "Default", "Forest");
        } else if (foucsHandleR.current.name == "BazookaDefault(Clone)") {
            RoleEnd.rightHero = new BazookaHero("Default", "Default", "Forest");
        } else if (foucsHandleR.current.name == "SniperGirl_Tpose(Clone)") {
            RoleEnd.rightHero = new SniperHero("Default", "Default", "Forest");
        }
        if (readyStateL && readyStateR) return;
        readyStateR = !readyStateR;
        go.GetComponent<Image>().sprite = (readyStateR) ? ready_out : ready_on;
        SoundManager.instance.Play((readyStateR) ? "readyBtn_On" : "readyBtn_Off");
    }
}
