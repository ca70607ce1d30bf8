/*
 * Runs a scripted tutorial as a Unity component, moving through the steps of NoviceStep in their
 * declared order and freezing or releasing the player and the AI around each explanation. Each
 * step opens with a paged dialog on the step panel, then shows an in-game tip and an effect, and
 * ends once gameplay code has called StepExecute for that step as many times as stepNum asks.
 * Closing dialogs and dismissable tips run through coroutines that poll isSpecialTipsShow. A pause
 * counter, isEnable, tracks nested freezes. At the end, a server request unlocks heroes and grants
 * rewards before the next scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AI;
using AI.NoviceAI;
using UnityEngine.SceneManagement;

public class NoviceGuideController : MonoBehaviour
{
    /// <summary>
    /// Order matters: NextStepEnterByNoviceStep advances from each value to the next one declared,
    /// from None through End.
    /// </summary>
    public enum NoviceStep
    {
        None,
        Move,
        Fire1,
        Fire2,
        Fire3,
        ExChangeHero,
        Skill,
        Energy,
        Fight,
        Buff,
        End
    }

    /// <summary>
    /// ToString of these members builds the language key "Novice_" + name in SpecialTipsShow, so
    /// renaming a member changes which text is looked up.
    /// </summary>
    public enum PlayerAndAiState
    {
        Move,
        Fire1,
        Fire2,
        Fire3,
        Reload,
        Hit,
        ExChangeHero,
        Skill,
        Energy,

        Fight1,
        Fight2,

        AiStart
    }

    /// <summary>
    /// Start means the step's opening dialog is being read, and End means its closing dialog is
    /// being read. OnStartStepBtn picks its action from this once the dialog pages run out.
    /// </summary>
    public enum StepState
    {
        Start,
        End,
    }

    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static NoviceGuideController Instance;
    private float startTime;
    /// <summary>
    /// Set true by SpecialTipsShow and cleared only in OnDownTipsBtn. Coroutines poll it each frame
    /// to wait for a tip to close.
    /// </summary>
    private bool isSpecialTipsShow;

    private StepState currentStepState;
    private NoviceStep currentStep;
    /// <summary>
    /// stepNum is how many StepExecute calls finish the current step, set by each OnNoviceStep
    /// handler. currentStepNum counts those calls and is reset in NextStepEnterByNoviceStep.
    /// </summary>
    private int stepNum;
    private int currentStepNum;

    private RectTransform startBtnTransform;
    private Button startBtn;
    private Text startBtnText;
    /// <summary>
    /// Vertical offset of 2000 used to push panels off screen and bring them back by adding or
    /// subtracting it.
    /// </summary>
    private Vector2 startBtnOffect;

    private RectTransform downTipsPanel;
    private Button downTipsBtn;
    private Text DownTips;
    private Text DownTitle;

    private Text KnowBtnText;
    private Text ExplainText;
    private Text NextStepBtnText;
    private Text InstructorText;

    public NoviceGuideMove noviceGuideMove;
    public NoviceGuideAlMove noviceGuideAlMove;

    /// <summary>
    /// Pages of the current dialog, in reading order. SetStepText appends pages and
    /// SetStartBtnText() takes them from the front.
    /// </summary>
    private List<string> currentStateDialog = new List<string>();

    private Effect effect;
    public GameObject readyFireEffect;
    public GameObject FinishPanel;
    private Text finishText;
    private Button switchUiSceneBtn;
    private Transform EffectPoint;
    /// <summary>
    /// Pause depth. Pause adds one and Resume takes one away, and play is enabled again only when
    /// it returns to 0.
    /// </summary>
    public int isEnable { get; private set; }

    private int level;

    public NoviceStep CurrentStep
    {
        get { return currentStep; }
    }

    #region 系统函数

    void Awake()
    {
        Instance = this;
        currentStep = NoviceStep.None;
    }

	/// <summary>
	/// The Find paths must match the UI hierarchy. A failed Find returns null, and the GetComponent
	/// call chained on it then throws.
	/// </summary>
	void Start ()
    {
        #region 找到脚本需要控制的Button和Text
        //右侧-步骤
        startBtnTransform = UiController.Instance.viceUiTransform.Find("Btn-StartStep").GetComponent<RectTransform>();
        NextStepBtnText = startBtnTransform.transform.Find("Text/Button/Text").GetComponent<Text>();
        InstructorText = startBtnTransform.Find("Image/Text").GetComponent<Text>();
        startBtnText = startBtnTransform.transform.Find("Text").GetComponent<Text>();
        startBtn = startBtnText.transform.Find("Button").GetComponent<Button>();

        //右侧-解说 下层
        downTipsPanel = UiController.Instance.viceUiTransform.Find("Btn-DownTips").GetComponent<RectTransform>();
        downTipsBtn = UiController.Instance.viceUiTransform.Find("Btn-DownTips/Button").GetComponent<Button>();
        KnowBtnText = downTipsPanel.Find("Button/Text").GetComponent<Text>();
        ExplainText = downTipsPanel.Find("Explain/Text").GetComponent<Text>();
        DownTips = downTipsPanel.transform.Find("Text").GetComponent<Text>();
        DownTitle = downTipsPanel.transform.Find("Title/Text").GetComponent<Text>();

        EffectPoint = transform.Find("EffectPoint").transform;

        switchUiSceneBtn = FinishPanel.transform.Find("Button").GetComponent<Button>();
        finishText = FinishPanel.transform.Find("Button/Text").GetComponent<Text>();
        #endregion

        // The tips panel starts 2000 units down, so its y is below 0. SpecialTipsShow uses that
        // negative y to tell that the panel is hidden.
        startBtnOffect = new Vector2(0, 2000);
        downTipsPanel.anchoredPosition -= startBtnOffect;

        downTipsBtn.onClick.AddListener(delegate 
        {
            SoundManager.instance.Play("btn-sure");
            OnDownTipsBtn();
        });
        switchUiSceneBtn.onClick.AddListener(OnChangeSceneClick);

        // The labels are filled only once Multilingual reports that it has finished loading.
        StartCoroutine(SetStartButton());

        // Kept so that OnNoviceStepEnd can report how many seconds the tutorial took.
        startTime = Time.time;
        CMPlaySDKUtils.Instance.ReportFirstData(7, 0);
    }

    void OnDestroy()
    {
        FunctionExtend.Clear();
    }

    void Update()
    {
        // Debug key that logs the position of the current step effect.
        if (Input.GetKeyDown(KeyCode.A))
        {
            Debug.LogError(effect.transform.position);
        }
    }

    #endregion

    /// <summary>
    /// If the Revolver is still locked, QuickUp sends the upload and then loads the scene;
    /// otherwise the scene loads as soon as the hero is unlocked. The button stays disabled until
    /// NoviceEnd re-enables it after its request.
    /// </summary>
    public void OnChangeSceneClick()
    {
        SoundManager.instance.Play("btn-sure");
        switchUiSceneBtn.interactable = false;
        if (CrossScene.AllInfo.PlayerOwn.playerown[HeroType.Revolver.ToString()].isLock)
            StartCoroutine(QuickUp());
        else
            StartCoroutine(WaitHeroUnlock());
    }

    #region 生成删除步骤特效
    /// <summary>
    /// Takes the effect from the pool, plays it under this transform and sets its local depth to
    /// -50 with the given rotation. Only the most recent effect is stored in the effect field, so
    /// DeleteEffect removes that one.
    /// </summary>
    public void CreateStepEffect(string prefabName, Vector3 vec, Vector3 angles)
    {
        effect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", prefabName, vec, Quaternion.identity);
        effect.PlayAndDontDestroy(transform);
        effect.transform.localScale = Vector3.one;

        vec = effect.transform.localPosition;
        vec.z = -50;
        effect.transform.localPosition = vec;
        effect.transform.localEulerAngles = angles;
    }

    /// <summary>
    /// Does nothing unless the given step is the current one, so a late call from an earlier step
    /// cannot remove the new step's effect.
    /// </summary>
    public void DeleteEffect(NoviceStep step)
    {
        if (currentStep != step)
            return;

        if (effect != null)
        {
            effect.Destroy();
            effect = null;
        }
    }
    #endregion

    #region 功能函数

    /// <summary>
    /// After 2 seconds, lowers alpha by 0.06 every 0.05 seconds. From alpha 1, the 17th pass
    /// reaches -0.02, about 0.85 seconds. The button is then moved down by the offset, and the
    /// alpha is left at zero.
    /// </summary>
    IEnumerator TextGradient(Text text)
    {
        yield return new WaitForSeconds(2f);
        while (true)
        {
            Color col = text.color;
            col.a -= 0.06f;
            text.color = col;

            if (col.a <= 0)
            {
                downTipsBtn.rectTransform().anchoredPosition -= startBtnOffect;
                yield break;
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Assigns only when the text differs, which avoids a needless UI text rebuild.
    /// </summary>
    public void SetStartBtnText(string text, int num = 0)
    {
        if (startBtnText.text != text)
            startBtnText.text = text;

        if (num == 0)
            return;
    }

    /// <summary>
    /// Shows the front page and removes it. The list must not be empty, because index 0 of an empty
    /// list throws; OnStartStepBtn checks Count before calling this.
    /// </summary>
    private void SetStartBtnText(int num = 0)
    {
        startBtnText.text = currentStateDialog[0];
        currentStateDialog.RemoveAt(0);
        if (num == 0)
            return;
    }    

    /// <summary>
    /// Splits the localized text on '|' into pages. For example, "A|B|C" shows A at once and queues
    /// B and C for the next two clicks. Split always returns at least one page.
    /// </summary>
    private void SetStepText(string textName, int num = 0)
    {
        currentStateDialog.AddRange(Multilingual.GetLanguage(textName).Split('|'));
        SetStartBtnText(num);
    }

    /// <summary>
    /// Both parts must be present, so the text needs at least one '|'; with none, text[1] throws.
    /// The pause happens only when the panel was hidden, so re-showing a tip that is already
    /// visible adds no pause depth.
    /// </summary>
    private void SpecialTipsShow(PlayerAndAiState state, bool isHide = true)
    {
        isSpecialTipsShow = true;        

        if (downTipsPanel.anchoredPosition.y < 0)
        {
            Pause();
            downTipsPanel.anchoredPosition = new Vector2(0, 200);
        }

        string[] text = Multilingual.GetLanguage("Novice_" + state).Replace("\\n", "\n").Split('|');
        DownTitle.text = text[0];
        DownTips.text = text[1];

        // With isHide true, the player must click the dismiss button, and OnDownTipsBtn then
        // resumes play. With isHide false, play is fully resumed and the tip stays on screen while
        // the player acts, until OnCurrentStepEnd closes it.
        if (isHide)
        {
            if (!downTipsBtn.gameObject.activeSelf)
            {
                downTipsBtn.gameObject.SetActive(true);
            }
        }
        else
        {
            // This ends because Resume clamps the counter to 0. For example, a depth of 2 takes
            // two passes.
            while (isEnable > 0)
            {
                Resume();
            }

            downTipsBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows each tip with its dismiss button in turn, and opens the next one only after the player
    /// closes the current one.
    /// </summary>
    private IEnumerator RepeatSpecialTipsShow(bool isHide = true, params PlayerAndAiState[] state)
    {
        for (int i = 0; i < state.Length; i++)
        {
            SpecialTipsShow(state[i], true);
            while (isSpecialTipsShow)
                yield return null;
        }
    }


    /// <summary>
    /// Same sequence, then waits time seconds and ends the current step. The Fight step uses it
    /// with a 3-second wait after its two tips.
    /// </summary>
    private IEnumerator RepeatSpecialTipsShow(float time, bool isHide = true, params PlayerAndAiState[] state)
    {
        for (int i = 0; i < state.Length; i++)
        {
            SpecialTipsShow(state[i], true);
            while (isSpecialTipsShow)
                yield return null;
        }

        yield return OnCurrentStepEnd(time);
    }


    /// <summary>
    /// Waits the optional delay and then for any open tip to close. Only then does it bring the
    /// step panel back to (0,130), queue the dialog for textName and run action. If nothing is
    /// showing and time is 0, it all runs at once within StartCoroutine.
    /// </summary>
    private IEnumerator WaitSpecialTipsHide(float time, string textName, System.Action action = null)
    {
        if (time > 0)
        {
            yield return new WaitForSeconds(time);
        }
        while (isSpecialTipsShow)
        {
            yield return null;
        }

        startBtnTransform.anchoredPosition = new Vector2(0, 130);

        if (textName != null)
        {
            SetStepText(textName);
        }

        if (action != null)
            action();        
    }

    private void MoveTo(RectTransform trans, Vector2 target)
    {
        StartCoroutine(moveTo(trans, target));
    }

    /// <summary>
    /// Moves at 100 units per second in the direction fixed at the start. It snaps to target once
    /// closer than one first-frame step, for example 2 units at a deltaTime of 0.02. If the target
    /// already equals the start, the distance of 0 snaps it on the first pass.
    /// </summary>
    private IEnumerator moveTo(RectTransform trans, Vector2 target)
    {
        float speed = 100f;
        float distance = speed * Time.deltaTime;
        Vector2 normal = (target - trans.anchoredPosition).normalized;

        while (true)
        {
            trans.anchoredPosition += normal * speed * Time.deltaTime;

            if (Vector2.Distance(trans.anchoredPosition, target) < distance)
            {
                trans.anchoredPosition = target;
                yield break;
            }

            yield return null;
        }
    }
    #endregion

    #region 通用逻辑
    /// <summary>
    /// Each call must be matched by a Resume. Besides freezing shooting and the AI, it zeroes the
    /// movement input and resets the operation panel's touch data, so held input does not carry
    /// over.
    /// </summary>
    public void Pause()
    {
        isEnable++;
        noviceGuideMove.shootBehaviourEnabled = false;
        noviceGuideMove.operation.move = 0;
        noviceGuideMove.playerOperationPanel.ResetEventData();

        noviceGuideAlMove.isEnable = false;
    }

    /// <summary>
    /// Shooting and the AI come back only when the depth returns to 0, and extra calls cannot drive
    /// the depth below 0.
    /// </summary>
    private void Resume()
    {
        isEnable--;
        if (isEnable <= 0)
        {
            noviceGuideMove.shootBehaviourEnabled = true;
            noviceGuideAlMove.isEnable = true;
            isEnable = 0;
        }
    }

    /// <summary>
    /// NoviceEnd clears the lock after a successful upload. Until then this polls every frame, and
    /// the scene does not load.
    /// </summary>
    private IEnumerator WaitHeroUnlock()
    {
        while (CrossScene.AllInfo.PlayerOwn.playerown[HeroType.Revolver.ToString()].isLock)
        {
            yield return null;
        }

        SceneManager.LoadScene("New Scene");
    }
    #endregion

    public void OnQuickUpClick()
    {
        StartCoroutine(QuickUp());
    }

    /// <summary>
    /// If the upload failed, the Revolver stays locked and this stops without loading. NoviceEnd
    /// has re-enabled the button, so the player can try again.
    /// </summary>
    private IEnumerator QuickUp()
    {
        yield return NoviceEnd();
        if (CrossScene.AllInfo.PlayerOwn.playerown[HeroType.Revolver.ToString()].isLock)
            yield break;
        yield return WaitHeroUnlock();
    }
    #region 开始步骤

    /// <summary>
    /// Waits for localization so that every label and the first dialog come from loaded text.
    /// Clicking the start button begins the tutorial.
    /// </summary>
    private IEnumerator SetStartButton()
    {
        while (!Multilingual.isFinish)
        {
            yield return null;
        }

        KnowBtnText.text = Multilingual.GetLanguage("Novice_KnowBtn");
        NextStepBtnText.text = Multilingual.GetLanguage("Novice_NextStepBtn");
        ExplainText.text = Multilingual.GetLanguage("Novice_Explain");
        InstructorText.text = Multilingual.GetLanguage("Novice_Instructor");

        SetStartBtnText(Multilingual.GetLanguage("Novice_Start"));
        startBtn.onClick.AddListener(delegate 
        {
            StartCoroutine(WaitStart());
        });
    }

    /// <summary>
    /// Removes the listener first so that repeated clicks cannot start the tutorial twice. After
    /// the 2-second ready effect, ChangeStep brings the panel back, and from then on the same
    /// button pages through the dialogs.
    /// </summary>
    private IEnumerator WaitStart()
    {
        startBtnTransform.anchoredPosition += startBtnOffect;
        startBtn.onClick.RemoveAllListeners();
        UiController.Instance.PlayReadFireEffect(readyFireEffect);

        yield return new WaitForSeconds(2f);
        ChangeStep(NoviceStep.Move);

        startBtn.onClick.AddListener(OnStartStepBtn);
    }

    /// <summary>
    /// Hides the tips panel and releases one pause. It is also called for tips shown with isHide
    /// false, where the depth is already 0 and stays 0.
    /// </summary>
    public void OnDownTipsBtn()
    {
        Resume();
        downTipsPanel.anchoredPosition -= startBtnOffect;
        isSpecialTipsShow = false;
    }

    /// <summary>
    /// While pages remain, a click shows the next page. In Start state, the last click hides the
    /// panel, releases the pause taken for the dialog and sets up the task. In End state, it moves
    /// to the next step.
    /// </summary>
    private void OnStartStepBtn()
    {
        SoundManager.instance.Play("btn-sure");

        if (currentStateDialog.Count == 0)
        {
            switch (currentStepState)
            {
                case StepState.Start:
                    startBtnTransform.anchoredPosition += startBtnOffect;
                    Resume();
                    OnAfterStartStep(currentStep);
                    break;
                case StepState.End:
                    NextStepEnter();
                    break;
            }
        }
        else
        {
            SetStartBtnText();
        }
    }

    /// <summary>
    /// 设置下一个引导的状态和参数，或直接处理下一个引导
    /// </summary>
    /// <param name="step"></param>
    private void OnAfterStartStep(NoviceStep step)
    {        
        // Effect positions are world coordinates for CreateStepEffect. Fire2 has already shown its
        // own tip in NextStepEnterByNoviceStep, so here it shows the Fire3 tip text. For Energy,
        // the coroutine ends the step as soon as no tip is open, with no StepExecute needed.
        switch (step)
        {
            case NoviceStep.Move:
                UiController.Instance.leftMoveButton.GetComponent<animate>().startanimate(animatekind.scale, 1, 1.5f, new float[] { 0.4f, 0.2f, 0.2f });

                SpecialTipsShow(PlayerAndAiState.Move, false);
                
                CreateStepEffect("UI_Click", new Vector3(6.1f, -3.7f, 60), new Vector3(0, 180, 0));
                noviceGuideMove.CreateMoveTargetEffect(5.5f, -90);
                break;
            case NoviceStep.Fire1:
                CreateStepEffect("UI_Click", new Vector3(-2.7f, 0.7f, 60), Vector3.zero);

                SpecialTipsShow(PlayerAndAiState.Fire1, false);
                break;
            case NoviceStep.Fire2:
                CreateStepEffect("UI_aimlineMove", new Vector3(-3.5f, 1.3f, 60), Vector3.zero);

                SpecialTipsShow(PlayerAndAiState.Fire3, false);
                break;
            case NoviceStep.Fire3:
                ((AI.NoviceAI.IdleAiState)noviceGuideAlMove.aiStateManager.GetAiStateBase(AIState.Idle)).isExecute = true;
                break;
            case NoviceStep.ExChangeHero:
                CreateStepEffect("UI_Click", new Vector3(6.8f, 0, 60), new Vector3(0, 180, 0));
                UiController.Instance.leftSwitchBtn.GetComponent<animate>().startanimate(animatekind.scale, 1, 1.5f, new float[] { 0.4f, 0.2f, 0.2f });

                SpecialTipsShow(PlayerAndAiState.ExChangeHero, false);
                break;
            case NoviceStep.Skill:
                CreateStepEffect("UI_Click", new Vector3(4.3f, -3.7f, 60), new Vector3(0, 180, 0));
                UiController.Instance.transform.Find("LeftButtonGroup/Skill").GetComponent<animate>().startanimate(animatekind.scale, 1, 1.5f, new float[] { 0.4f, 0.2f, 0.2f });

                SpecialTipsShow(PlayerAndAiState.Skill, false);

                noviceGuideAlMove.SetAimAtPlayer(1);
                break;
            case NoviceStep.Energy:
                CreateStepEffect("Guide_EnergyArea1", new Vector3(5.4f, 1.8f, 60.4f), Vector3.zero);

                StartCoroutine(WaitSpecialTipsHide(0, null, OnCurrentStepEnd));
                break;
            case NoviceStep.Fight:
                StartCoroutine(RepeatSpecialTipsShow(3, true, PlayerAndAiState.Fight1, PlayerAndAiState.Fight2));
                break;
            case NoviceStep.Buff:
                DeleteEffect(NoviceStep.Buff);
                break;
        }
    }    

    private IEnumerator OnCurrentStepEnd(float time)
    {
        yield return new WaitForSeconds(time);
        OnCurrentStepEnd();
    }

    /// <summary>
    /// Switches to End, clears the step's tip and effect, and queues the closing dialog.
    /// ExChangeHero and Fight skip that dialog and enter the next step at once. The Pause at the
    /// end runs after that, so the next step's dialog also opens paused.
    /// </summary>
    private void OnCurrentStepEnd()
    {
        currentStepState = StepState.End;

        switch (currentStep)
        {
            case NoviceStep.Move:
                OnDownTipsBtn();
                noviceGuideMove.DeleteMoveTargetEffect(true);
                DeleteEffect(currentStep);
                startBtnTransform.anchoredPosition = new Vector2(0, 130);
                OnNoviceStepMove(currentStep, false);
                break;
            case NoviceStep.Fire1:
                OnDownTipsBtn();
                DeleteEffect(currentStep);
                // The Reload tip pauses again because OnDownTipsBtn has just hidden the panel.
                // OnNoviceStepFire1 then waits 2.5 seconds and for this tip to close before
                // showing the end text.
                SpecialTipsShow(PlayerAndAiState.Reload, true);
                OnNoviceStepFire1(currentStep, false);
                break;
            case NoviceStep.Fire2:
                OnDownTipsBtn();
                DeleteEffect(currentStep);
                startBtnTransform.anchoredPosition = new Vector2(0, 130);
                OnNoviceStepFire2(currentStep, false);
                break;
            case NoviceStep.Fire3:
                SpecialTipsShow(PlayerAndAiState.Hit);
                StartCoroutine(WaitSpecialTipsHide(0,"Novice_Coin_Start"));
                break;
            case NoviceStep.ExChangeHero:
                DeleteEffect(currentStep);
                OnNoviceStepExChangeHero(currentStep, false);
                break;
            case NoviceStep.Skill:
                OnDownTipsBtn();
                startBtnTransform.anchoredPosition = new Vector2(0, 130);
                DeleteEffect(currentStep);
                OnNoviceStepSkill(currentStep, false);

                noviceGuideAlMove.SetAimAtPlayer(0);
                break;
            case NoviceStep.Energy:
                startBtnTransform.anchoredPosition = new Vector2(0, 130);
                OnNoviceStepEnergy(currentStep, false);
                break;
            case NoviceStep.Fight:
                startBtnTransform.anchoredPosition = new Vector2(0, 130);
                NextStepEnter();
                break;
            case NoviceStep.Buff:
                startBtnTransform.anchoredPosition = new Vector2(0, 130);
                OnNoviceStepBuff(currentStep, false);
                break;
            case NoviceStep.End:
                OnNoviceStepEnd();
                break;
        }

        // The depth is taken here while the closing dialog is read. The next ChangeStep sees End
        // state and adds none, so this single pause is the one released by the Start-state click.
        Pause();
    }

    /// <summary>
    /// Only the very first step, entered while the state still holds its default of Start, pauses
    /// here. Later steps rely on the pause left by OnCurrentStepEnd. Fight also removes the Energy
    /// area effect.
    /// </summary>
    private void ChangeStep(NoviceStep step)
    {
        if (currentStep == step)
            return;

        if (step != NoviceStep.End)
            startBtnTransform.anchoredPosition = new Vector2(0, 130);

        currentStep = step;

        switch (currentStep)
        {
            case NoviceStep.Move:
                OnNoviceStepMove(currentStep, true);
                break;
            case NoviceStep.Fire1:
                OnNoviceStepFire1(currentStep, true);
                break;
            case NoviceStep.Fire2:
                OnNoviceStepFire2(currentStep, true);
                break;
            case NoviceStep.Fire3:
                OnNoviceStepFire3(currentStep, true);
                break;
            case NoviceStep.ExChangeHero:
                OnNoviceStepExChangeHero(currentStep, true);
                break;
            case NoviceStep.Skill:
                OnNoviceStepSkill(currentStep, true);
                break;
            case NoviceStep.Energy:
                OnNoviceStepEnergy(currentStep, true);
                break;
            case NoviceStep.Fight:
                DeleteEffect(currentStep);
                OnNoviceStepFight(currentStep, true);
                break;
            case NoviceStep.Buff:
                OnNoviceStepBuff(currentStep, true);
                break;
            case NoviceStep.End:
                OnNoviceStepEnd();
                break;
        }

        if (currentStep != NoviceStep.End)
        {
            noviceGuideMove.noviceGuideManager.ExecuteNextGuideState(currentStep);

            if (currentStepState == StepState.Start)
                Pause();
        }

        currentStepState = StepState.Start;
    }

    /// <summary>
    /// Called by gameplay code each time the player performs the step's action. The call that
    /// reaches stepNum ends the step; for example, Fire1 needs 6. Later calls fail the &gt;= check,
    /// so a step cannot end twice.
    /// </summary>
    public void StepExecute(NoviceStep step)
    {
        if (currentStep == NoviceStep.End || currentStep == NoviceStep.None)
            return;

        if (currentStep != step)
            return;

        if (currentStepNum >= stepNum)
            return;

        currentStepNum++;

        if (currentStepNum == stepNum)
        {
            OnCurrentStepEnd();
        }
    }

    /// <summary>
    /// Same counting, but the step ends after time seconds.
    /// </summary>
    public void StepExecute(NoviceStep step, float time)
    {
        if (currentStep == NoviceStep.End || currentStep == NoviceStep.None)
            return;

        if (currentStep != step)
            return;

        if (currentStepNum >= stepNum)
            return;

        currentStepNum++;

        if (currentStepNum == stepNum)
        {
            StartCoroutine(OnCurrentStepEnd(time));
        }
    }

    /// <summary>
    /// Setting None first stops the same-step guard in ChangeStep from blocking. It also makes
    /// StepExecute ignore calls during a gap, such as the tip shown between Fire1 and Fire2.
    /// </summary>
    private void NextStepEnter()
    {
        NoviceStep step = currentStep;
        currentStep = NoviceStep.None;
        NextStepEnterByNoviceStep(step);
    }

    private void NextStepEnterByNoviceStep(NoviceStep step)
    {
        currentStepNum = 0;

        switch (step)
        {
            case NoviceStep.None:
                ChangeStep(NoviceStep.Move);
                break;
            case NoviceStep.Move:
                ChangeStep(NoviceStep.Fire1);
                break;
            case NoviceStep.Fire1:
                // The step panel is hidden while the Fire2 tip is read, and Fire2 begins only
                // after that tip is dismissed.
                startBtnTransform.anchoredPosition += startBtnOffect;
                SpecialTipsShow(PlayerAndAiState.Fire2);
                StartCoroutine(WaitSpecialTipsHide(0, null, () => 
                {
                    ChangeStep(NoviceStep.Fire2);
                }));
                break;
            case NoviceStep.Fire2:
                ChangeStep(NoviceStep.Fire3);
                break;
            case NoviceStep.Fire3:
                ChangeStep(NoviceStep.ExChangeHero);
                break;
            case NoviceStep.ExChangeHero:
                ChangeStep(NoviceStep.Skill);
                break;
            case NoviceStep.Skill:
                ChangeStep(NoviceStep.Energy);
                break;
            case NoviceStep.Energy:
                ChangeStep(NoviceStep.Fight);
                break;
            case NoviceStep.Fight:
                ChangeStep(NoviceStep.Buff);
                break;
            case NoviceStep.Buff:
                ChangeStep(NoviceStep.End);
                break;
        }
    }

    /// <summary>
    /// Sends the upload and shows the finish panel at once, without waiting for the response.
    /// </summary>
    public void End()
    {
        Debug.Log("----------结束-----------");
        StartCoroutine(NoviceEnd());

        FinishPanel.SetActive(true);
    }

    #endregion

    #region 各个步骤逻辑

    private void OnNoviceStepMove(NoviceStep step, bool isStart)
    {
        if (step != NoviceStep.Move)
            return;

        // Key suffixes follow isStart; for example, "Novice_Move_Start" opens the step and
        // "Novice_Move_End" closes it.
        stepNum = 3;
        SetStepText("Novice_Move_" + (isStart ? "Start" : "End"));
    }

    private void OnNoviceStepFire1(NoviceStep step, bool isStart)
    {
        if (step != NoviceStep.Fire1)
            return;

        stepNum = 6;
        if (isStart)
            SetStepText("Novice_Fire1_Start");
        else
            StartCoroutine(WaitSpecialTipsHide(2.5f,"Novice_Fire1_End"));
    }

    private void OnNoviceStepFire2(NoviceStep step, bool isStart)
    {
        if (step != NoviceStep.Fire2)
            return;

        stepNum = 3;
        SetStepText("Novice_Fire2_" + (isStart ? "Start" : "End"));
    }

    private void OnNoviceStepFire3(NoviceStep step, bool isStart)
    {
        if (step != NoviceStep.Fire3)
            return;

        // Resets the aim slider and breaks off the current operation so that the aiming step
        // starts clean; statistics start counting from here.
        stepNum = 1;
        noviceGuideMove.shootBehaviour.SetSliderValue(0);
        noviceGuideMove.playerOperationPanel.Break();

        SetStepText("Novice_Fire3_" + (isStart ? "Start" : "End"));

        if (isStart)
            StatisticaManager.Instance.isStatistica = true;
    }

    private void OnNoviceStepExChangeHero(NoviceStep step, bool isStart)
    {
        if (step != NoviceStep.ExChangeHero)
            return;

        stepNum = 1;

        // At its end, this step moves straight to the next one without showing an end dialog.
        if (isStart)
            SetStepText("Novice_ExChangeHero_Start");
        else
            NextStepEnter();
    }

    private void OnNoviceStepSkill(NoviceStep step, bool isStart)
    {
        if (step != NoviceStep.Skill)
            return;

        stepNum = 2;
        SetStepText("Novice_Skill_" + (isStart ? "Start" : "End"));
    }

    private void OnNoviceStepEnergy(NoviceStep step, bool isStart)
    {
        if (step != NoviceStep.Energy)
            return;

        stepNum = 1;
        SetStepText("Novice_Energy_" + (isStart ? "Start" : "End"));
    }

    private void OnNoviceStepFight(NoviceStep step, bool isStart)
    {
        if (step != NoviceStep.Fight)
            return;

        stepNum = 1;
        SetStepText("Novice_Fight_" + (isStart ? "Start" : "End"));
    }

    private void OnNoviceStepBuff(NoviceStep step, bool isStart)
    {
        if (step != NoviceStep.Buff)
            return;

        stepNum = 1;
        SetStepText("Novice_Buff_" + (isStart ? "Start" : "End"));

        if (isStart)
        {
            // Starts the attack buff at level 1 with a click effect and a buff icon.
            level = 1;
            CreateStepEffect("UI_Click", new Vector3(2.5f, -3.7f, 60), new Vector3(0, 180, 0));
            TowerManager.Instance.GenerateBuffIcon(true, 0, 0, level, BuffType.Atk);
            NoviceWrath wrath = UiController.Instance.transform.Find("LeftButtonGroup/Wrath").GetComponent<NoviceWrath>();
            wrath.Startanimate();
            wrath.AddBtnEvent(delegate 
            {
                // A click is ignored only while play is paused and IsExecute is true.
                if (isEnable != 0 && wrath.IsExecute())
                    return;

                // On success, adds 5 × level attack with the value 3 and raises the icon level up
                // to 3. Trace: the first use gives +5 and a level-2 icon, the second +10 and a
                // level-3 icon, and the third +15 with no new icon.
                if (TowerManager.Instance.AddBuffAndDestroy(GameController.Instance.leftPlayer.shootBehaviour, 3))
                {
                    wrath.ConsumeEnergy();
                    ((NoviceGuideShoot)GameController.Instance.leftPlayer.shootBehaviour).AddATK(5 * level, 3);
                    if (level < 3)
                        TowerManager.Instance.GenerateBuffIcon(true, 0, 0, ++level, BuffType.Atk);
                }
            });
        }
    }

    private void OnNoviceStepEnd()
    {
        // The elapsed time is cast to int, which truncates it; for example, 95.7 seconds is
        // reported as 95.
        CMPlaySDKUtils.Instance.ReportFirstData(8, (int)(Time.time - startTime));
        OnQuickUpClick();
        downTipsPanel.anchoredPosition -= startBtnOffect;
        startBtnTransform.anchoredPosition += startBtnOffect;

        finishText.text = Multilingual.GetLanguage("Novice_FinishBtn");
        FinishPanel.SetActive(true);
    }

    #endregion

    //新手指导引导结束后上传的数据
    private IEnumerator NoviceEnd()
    {
        // The request is serialized by DataZip into request.bys, wrapped in JSON and posted in the
        // "CONTROL" field. The switch button stays disabled until the response arrives.
        WWWForm sendData = new WWWForm();
        Define.GameControl gameControl = new Define.GameControl();
        gameControl.state = Define.ControlState.INIT_USER;
        gameControl.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        gameControl.winer = CrossScene.AllInfo.OnlyCode;
        Define.Request request = new Define.Request();
        request.bys = Define.DataZip.Serialize<Define.GameControl>(gameControl);
        sendData.AddField("CONTROL", JsonUtility.ToJson(request));
        Debug.Log(UploadData.Server);
        switchUiSceneBtn.interactable = false;
        WWW w = new WWW(UploadData.Server, sendData);
        yield return w;
        switchUiSceneBtn.interactable = true;

        // Treats a null or empty error as success. On failure, nothing is unlocked and no rewards
        // are given.
        if (!(w.error == "" || w.error == null))
        {
            Debug.LogError(w.error);
            yield break;
        }
        // Unlocking the Revolver here is what lets WaitHeroUnlock and QuickUp load the next scene.
        CrossScene.AllInfo.PlayerOwn.playerown[HeroType.Sniper.ToString()].isLock = false;
        CrossScene.AllInfo.PlayerOwn.playerown[HeroType.Bazooka.ToString()].isLock = false;
        CrossScene.AllInfo.PlayerOwn.playerown[HeroType.Revolver.ToString()].isLock = false;
        addnewbox();
        CrossScene.CoinChange(8000);
    }
    /// <summary>
    /// The break ends the loop during its first pass, so only blist[3] gets the free general box
    /// and newbox is set to 3.
    /// </summary>
    private void addnewbox()
    {
        for (int i = 0; i < 4; i++)
        {
            Define.Box temp = new Define.Box();
            temp.quality = Define.BoxQuality.GENERAL;
            temp.StartTime = 0;
            temp.Cost = 0;
            CrossScene.AllInfo.box.blist[i + 3] = temp;
            CrossScene.AllInfo.newbox = i + 3;
            break;
        }
    }

}
