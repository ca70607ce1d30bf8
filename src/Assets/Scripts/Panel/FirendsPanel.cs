/*
 * Friends panel that shows and hides itself by scale and lays out a grid of friend items, reusing
 * a fixed window of item objects as the list scrolls. Entering and exiting toggle BoxEnter.flag
 * and reset positionmode, while pausing turns off raycasts and closes any open per-friend button
 * group. FriendShow sizes the grid for maxfriendnum rows of height gridY. Checkfriendposition
 * compares the grid's top offset with positionmode and moves the row that left one edge to the
 * other edge, maxshow rows away. OpenFoucs mutes the shared audio source and CloseFoucs restores
 * the saved volume.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class FirendsPanel : PanelBase {

	ScrollRect scrollRect;
	RectTransform grid;
	GridLayoutGroup gridGroup;
	float gridY;
	List<FriendItem> friendList ;
	int positionmode;
	int maxfriendnum;
	/// <summary>
	/// Size of the reused window: the row at position p is held by friendList[p % maxshow], so item
	/// 0 serves rows 0, 5, 10 and so on.
	/// </summary>
	int maxshow=5;
	int time;
	float volume;

	GameObject friend;
	FriendItem movedone;

    public string AppKey = string.Empty;
    public string AppSecret = string.Empty;

	public override void OnStart()
	{
	}






	/// <summary>
	/// Static, so one red-dot effect is shared across instances and kept across scenes. Listener
	/// creates it only when none exists, and OpenFoucs destroys it.
	/// </summary>
	public static Effect newEffect;
	public Button enterKtplay;
	public Button login;
	public Button shareImg;
	public Button shareVideo;

	void ShareVideo ()
	{
		
	}


	void CloseFoucs ()
	{
		// Restores the volume saved by OpenFoucs, so it must follow an OpenFoucs call; otherwise
		// the field still holds 0 and the audio stays silent.
		SoundManager.instance.audioSource.volume = volume;
		BoxEnter.flag = false;
	}

	void OpenFoucs ()
	{
		if (newEffect != null) {
			newEffect.Destroy ();
		}
		BoxEnter.flag = true;
		volume = SoundManager.instance.audioSource.volume;
		SoundManager.instance.audioSource.volume = 0;
	}

	//有好友活动
	void Listener (bool hasActivityStatus)
	{
		//不删除的话,就没办法在另一张面板上显示点击非好友面板的小红点
		//跨场景物体
		if (hasActivityStatus && newEffect == null) {
			newEffect = GenericityPool<Effect>.GetGameObject ("Effect/UI_eff", "ui_new_eff", MainTopLeftItem.FriendButton.transform.position, Quaternion.Euler(-90, 0, -90));
			newEffect.PlayAndDontDestroy (transform);
		}
	}


	void ShareImg ()
	{

	}

	void Login ()
	{

	}

	void Entry ()
	{

	}

	public override void OnPanelEnter()
    {
		BoxEnter.flag = true;
		positionmode = 0;
		transform.localScale = Vector3.one;
		// Counts entries; FriendShow creates its starting items only while time is 0.
		time += 1;

    }

    public override void OnPanelExit()
    {
		BoxEnter.flag = false;
		positionmode = 1;
		// The panel is hidden by zero scale rather than by deactivating it, so the object stays
		// active.
		transform.localScale = Vector3.zero;
		CloseFriendButtonGroup ();
    }

    public override void OnPanelPause()
    {
		canvasGroup.blocksRaycasts = false;
		CloseFriendButtonGroup ();
	}
    public override void OnPanelResume()
    {
		canvasGroup.blocksRaycasts = true;
	}



	void FriendShow ()
	{
		grid.anchoredPosition = Vector3.zero;
		gridGroup.SetLayoutVertical ();
		maxfriendnum = 50;
		if (maxfriendnum > maxshow) {
			// For example, with gridY 100 and 50 rows the height is 5000, and offsetMin.y of -5000
			// stretches the grid 5000 down from its top edge.
			float height = gridY * maxfriendnum;
			grid.sizeDelta = new Vector2 (0, height);
			grid.offsetMax = new Vector2 (0, 0);
			grid.offsetMin = new Vector2 (0, -1 * height);
		}
		for (int i = 0; i < friendList.Count && i < maxfriendnum; i++)
		{
			friendList[i].Init(null, this);
		}
		if (maxfriendnum > maxshow && time == 0) {
			for (int i = 0; i < maxshow; i++) {
				InstantiateFriendItem ();
				float height = gridY * maxfriendnum;
				grid.sizeDelta = new Vector2 (0, height);
			}
		}
		// Creates only the rows not already in friendList, capped at maxshow. For example, 3 rows
		// with 1 existing item creates 2 more.
		if (maxfriendnum < maxshow) {
			maxfriendnum -= friendList.Count;
			for (int i = 0, max = Mathf.Min (maxfriendnum, maxshow); i < max; i++) {
				InstantiateFriendItem ();
			}
		}
	}


	void InstantiateFriendItem()
	{
		FriendItem item = Instantiate(Resources.Load<FriendItem>("UIPanel/UIItem/" + "FriendItem"));
		item.gameObject.hideFlags = HideFlags.DontSave;
		item.transform.SetParent(grid, false);
		item.Init(null, this);
		//添加至此列表
		friendList.Add(item);
	}


	void CloseGrid ()
	{
		gridGroup.enabled = false;
    }




	public void OnFriendInfoClick (FriendItem item)
	{
		if (friend != null) {
			friend.SetActive (false);
		}
		// Clicking the friend whose group is already open closes it instead of reopening it.
		if(friend == item.buttonGroup)
		{
			CloseFriendButtonGroup ();
			return;
		}
		friend = item.buttonGroup;
		friend.SetActive (true);
	}





	void CloseFriendButtonGroup ()
	{
		if(friend != null)
		{
			friend.SetActive (false);
			friend = null;
		}
	}




	void Checkfriendposition (Vector2 vec)
	{
		if (maxfriendnum < maxshow)
			return;
		float y = grid.offsetMax.y;
		// For example, with gridY 100 and positionmode 2, once y passes 300 the item friendList[2]
		// moves down 500 to become the next row and positionmode becomes 3.
		if (y > (positionmode + 1) * gridY && y < gridY * maxfriendnum) {
			movedone = friendList [positionmode % maxshow];
			changefriendup (movedone);
		}
		// Scrolling back below positionmode*gridY moves item (positionmode-1) % maxshow up by
		// gridY*maxshow and steps positionmode back.
		if (y < positionmode * gridY && y > 0) {
			movedone = friendList [(positionmode - 1) % maxshow];
			changefrienddown (movedone);
		}
	}
	void changefriendup (FriendItem item)
	{
		item.rect.anchoredPosition -= new Vector2 (0, gridY * maxshow);
		positionmode++;
	}

	void changefrienddown (FriendItem item)
	{
		item.rect.anchoredPosition += new Vector2 (0, gridY * maxshow);
		positionmode--;
	}
}
