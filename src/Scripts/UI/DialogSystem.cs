/*
 * Quick-chat dialog in which the main button toggles four phrase buttons. Sending one shows a
 * bubble for the local player, sends its index over the network and locks the main button for one
 * second. Phrases come from Multilingual by index. Received indices arrive through Net_in.OnEmoji,
 * are stored, and are shown as a bubble on the next Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogSystem : MonoBehaviour
{

	Button mainbutton;
	List<Button> buttonlist;
	List<string> stringlist;
	Button button0, button1, button2, button3;
	/// <summary>
	/// -1 means no received message is waiting to be shown.
	/// </summary>
	int index = -1;
	int show;
	float cdtime;
	bool emojileft;
	GameObject player,enemy;


	private void Awake()
	{
		buttonlist=new List<Button>();
stringlist=new List<string>();
		mainbutton = transform.Find("btnDialog").GetComponent<Button>();
		button0 = transform.Find("Button0").GetComponent<Button>();
		Debug.Log( button0);
		buttonlist.Add(button0);
		button1 = transform.Find("Button1").GetComponent<Button>();
		buttonlist.Add(button1);
		button2 = transform.Find("Button2").GetComponent<Button>();
		buttonlist.Add(button2);
		button3 = transform.Find("Button3").GetComponent<Button>();
		buttonlist.Add(button3);
		Net_in.OnEmoji += jieshou;
	}

	// Use this for initialization
	void Start()
	{
		mainbutton.onClick.AddListener(showbutton);
		button0.onClick.AddListener(
			() => { send(0); }
		);
		button1.onClick.AddListener(
			() => { send(1); }
		);
		button2.onClick.AddListener(
			() => { send(2); }
		);
		button3.onClick.AddListener(
			() => { send(3); }
		);
		show = 0;
		setcontent();
		hidebutton();
	}

	void setcontent()
	{
		mainbutton.transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Dialog_button_main");
		for (int i = 0; i < 4; i++)
		{
			buttonlist[i].transform.Find("Text").GetComponent<Text>().text = Multilingual.GetLanguage("Dialog_button_" + i);
			buttonlist[i].image.color = Color.white;
		}
		for (int i = 0; i < buttonlist.Count; i++)
		{
			// A phrase's position in stringlist matches its button index, so a sent or received
			// index n shows the same phrase.
			stringlist.Add( Multilingual.GetLanguage("Dialog_text_" + i));
		}
	}

	//显示
	void showbutton()
	{
		if (show == 0)
		{
			for (int i = 0; i < 4; i++)
			{
				buttonlist[i].transform.localScale = Vector3.one;
				// Lays the buttons out to the right of the main button at x = 155, 310, 465 and
				// 620.
				buttonlist[i].transform.localPosition = new Vector3((i + 1) * 155, 25, 0);
			}
			show++;
		}
		else
		{
			hidebutton();
		}
	}
	//隐藏
	void hidebutton()
	{
		for (int i = 0; i < 4; i++)
		{
			buttonlist[i].transform.localScale = Vector3.zero;
			buttonlist[i].transform.localPosition = Vector3.zero;
		}
		if (show != 0)
			show = 0;
	}
	//发送
	void send(int number)
	{
		Debug.Log("send" + number + stringlist[number]);
		hidebutton();
		Net_out.Emoji(number);
		CreateBubble(stringlist[number],true);
		mainbutton.interactable = false;
		// Update counts this down each frame and re-enables the main button once it reaches zero.
		cdtime = 1;
	}
	//接收
	void jieshou(bool left, int index)
	{
		// Only the latest index is kept, so if two messages arrive before the next Update, only
		// the second is shown.
		this.index = index;
		emojileft = left;
	}

	private void Update()
	{
		if (cdtime > 0)
		{
			cdtime -= Time.deltaTime;
		}
		else
		{
			mainbutton.interactable = true;
		}
		if (index < 0)
			return;
		//受到消息，显示
		CreateBubble(stringlist[index],false);
		index = -1;
	}

	public void CreateBubble(string MSG,bool ifplayer)
	{
		
		player = GameController.Instance.leftPlayer.shootBehaviour.gameObject;
		enemy = GameController.Instance.rightPlayer.shootBehaviour.gameObject;

		Debug.Log("CreateBubble");
		BubblePool.GetFree();
		// ifplayer picks the left player's object as the bubble anchor; otherwise the right
		// player's is used.
		EmojiShow.instance.showemoji(ifplayer, ifplayer ? player : enemy, MSG);
		EmojiShow.instance.transform.GetComponent<animate>().startanimate(animatekind.scale, 2, 1.2f, 0.16f, 0.08f, 0.08f);
	}
}
