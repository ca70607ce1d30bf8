/*
 * Game-mode selection panel with four buttons under GameModeGround. Modes 1 and 2 set the online
 * fight mode on HeroListInfo and raise the static OnChangeGameMode event only when the mode
 * actually changes. Modes 3 and 4 set the stand-alone mode and load the daytime_nobody scene. The
 * panel shows and hides through its CanvasGroup, switching the Baike child along with it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameModePanel : PanelBase
{

	public delegate void onChangeGameMode();

	public static event onChangeGameMode OnChangeGameMode;

	Button button1;
	Button button2;
	Button button3;
	Button button4;
	GameObject baike;
	public override void OnPanelEnter()
	{
		SoundManager.instance.Play("btn-change");
		canvasGroup.alpha = 1;
		canvasGroup.blocksRaycasts = true;
        // baike is assigned in OnStart, so OnStart must run before the panel is first entered.
        baike.SetActive(true);
        baike.GetComponent<MainBaikebutton>().initbaike();
    }

	public override void OnPanelExit()
	{
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = false;
        baike.SetActive(false);
    }

	public override void OnPanelPause()
	{
	}
	public override void OnPanelResume()
	{
	}

	public override void OnStart()
	{
		canvasGroup = GetComponent<CanvasGroup>();

		button1 = transform.Find("GameModeGround/Mode1").GetComponent<Button>();
		button2 = transform.Find("GameModeGround/Mode2").GetComponent<Button>();
		button2.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Player_OnLine");
		button3 = transform.Find("GameModeGround/Mode3").GetComponent<Button>();
		button3.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Player_OffLine");
		button4 = transform.Find("GameModeGround/Mode4").GetComponent<Button>();
		button4.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Player_OffLine");
		button1.onClick.AddListener(() =>
		{
			this.setmode(button1.name);
		});
		button2.onClick.AddListener(() =>
		{
			this.setmode(button2.name);
		});
		button3.onClick.AddListener(() =>
		{
			this.setmode(button3.name);
		});
        button4.onClick.AddListener(() =>
        {
            this.setmode(button4.name);
        });
        // Mode 1 cannot be picked from this panel.
        button1.interactable = false;
        baike = transform.Find("Baike").gameObject;
	}

	public void setmode(string buttonname)
	{
		// The panel is popped before the choice is checked, so choosing the current mode still
		// closes it.
		BoothManager.Instance.PanelPop();
		SoundManager.instance.Play("btn-change");
		// The mode is chosen by the digit in the button name (Mode1 to Mode4), tested in order.
		if (buttonname.Contains("1"))
		{
			if (HeroListInfo.Instance.currentFightMode == FightMode.Challenge)
			{
				return;
			}

			HeroListInfo.Instance.currentFightMode = FightMode.Challenge;

			OnChangeGameMode();
		}
		else if (buttonname.Contains("2"))
		{
			if (HeroListInfo.Instance.currentFightMode == FightMode.Group)
			{
				return;
			}
			HeroListInfo.Instance.currentFightMode = FightMode.Group;
			OnChangeGameMode();
		}
		else if (buttonname.Contains("3"))
		{
			HeroListInfo.Instance.standAloneFightMode = FightMode.Challenge;
			SceneManager.LoadScene("daytime_nobody");
		}
        else if (buttonname.Contains("4"))
        {
            HeroListInfo.Instance.standAloneFightMode = FightMode.Group;
            SceneManager.LoadScene("daytime_nobody");
        }
    }
}
