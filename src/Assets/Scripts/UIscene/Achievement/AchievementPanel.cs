/*
 * Shows a scrolling list of top-level, visible and ready achievements, using a pool of maxshow
 * item views that are recycled as the list scrolls. Awake, and OnPanelEnter when
 * CrossScene.achievementupdated is set, rebuild itemforshow from Achieve.Set. showachievement
 * sizes the grid to gridy times the count and creates items only on the first entry.
 * chekachieveposition compares the grid's top offset with positionmode rows, moves the top pooled
 * item below or the bottom one above, and gives it a new index through setinfo.
 */
using UnityEngine
	;
using System
	;
using UnityEngine.UI
	;
using System.Collections.Generic
	;
using Define
	;

public class AchievementPanel : PanelBase
{
	/// <summary>
	/// Size of the item pool and the row count that decides whether recycling is needed.
	/// </summary>
	int maxshow = 5;
	Define.Achieve achieve;
	public Dictionary<string,Define.Achieve> set;
	public List<string> itemforshow;
	private GameObject achievementlist;

	private RectTransform grid;
	private GridLayoutGroup gridgroup;
	private List<SetItemContent> listachievement;
	private SetItemContent movedone;

	/// <summary>
	/// Height of one row: cell height plus vertical spacing.
	/// </summary>
	private float gridy;
	public int allachievenum;
	/// <summary>
	/// Index of the first row the pool currently shows; pooled item positionmode % maxshow is the
	/// one at the top.
	/// </summary>
	private int positionmode;
	private float initbottom;
	/// <summary>
	/// Counts panel entries; items are instantiated only while it is zero.
	/// </summary>
	private int time;
	private bool update;

	void Awake ()
	{
		Define.AchieveManager.Init ();
		set = Define.Achieve.Set;
		itemforshow = new List<string> ();
		update = true;

		foreach (KeyValuePair<string,Define.Achieve> setchild in set) {

			if (setchild.Value.Parent == null && setchild.Value.Hide == false && setchild.Value.NotReady == false) {
				itemforshow.Add (setchild.Key);
			}
			allachievenum = itemforshow.Count;
		}
	}


	public override void OnStart ()
	{
		listachievement = new List<SetItemContent> ();
		canvasGroup = transform.Find ("AchievementScroll").GetComponent<CanvasGroup> ();
		canvasGroup.GetComponent<ScrollRect> ().onValueChanged.AddListener (chekachieveposition);
		grid = transform.Find ("AchievementScroll/Grid").GetComponent<RectTransform> ();

		gridgroup = grid.GetComponent<GridLayoutGroup> ();
		gridy = gridgroup.cellSize.y + gridgroup.spacing.y;

	}
	public override void OnPanelEnter ()
	{
		transform.localPosition = Vector3.zero;

		positionmode = 0;
		canvasGroup.blocksRaycasts = true;
		SoundManager.instance.Play ("btn-change");
		update = CrossScene.achievementupdated;

		if (update) {
			// set refers to Achieve.Set itself, so clearing it lets the refill run, because
			// Achieve.Init adds entries only while Set is smaller than the source table.
			set.Clear ();
			Define.AchieveManager.Init ();
			Debug.LogError (Define.Json.GetJson(Define.Achieve.Set));
			set = Define.Achieve.Set;
			itemforshow.Clear ();

			foreach (KeyValuePair<string,Define.Achieve> setchild in set) {

				if (setchild.Value.Parent == null && setchild.Value.Hide == false && setchild.Value.NotReady == false) {
					itemforshow.Add (setchild.Key);
				}
				allachievenum = itemforshow.Count;
			}
			CrossScene.achievementupdated = false;
		}

		showachievement ();
		time++;


	}

	public override void OnPanelExit ()
	{
		transform.localPosition = new Vector3 (3000, 0, 0);
		canvasGroup.blocksRaycasts = false;
		// The layout group is switched off while hidden and back on in showachievement, and the
		// grid is resized with its top offset set back to zero, matching the positionmode reset on
		// the next entry.
		gridgroup.enabled = false;

		if (allachievenum >= maxshow) {
			var i = gridy * allachievenum;
			grid.sizeDelta = new Vector2 (0, i);
			grid.offsetMax = new Vector2 (0, 0);
		}
	}

	public override void OnPanelPause ()
	{

	}

	public override void OnPanelResume ()
	{
		SoundManager.instance.Play ("btn-sure");
	}

	void showachievement ()
	{

		gridgroup.enabled = true;

		// With 12 achievements and gridy 100, the grid is made 1200 tall.
		if (allachievenum >= maxshow) {
			var i = gridy * allachievenum;
			grid.sizeDelta = new Vector2 (0, i);
			grid.offsetMax = new Vector2 (0, 0);


		}

		if (allachievenum >= maxshow) {
			Debug.Log ("showachievement");
			// Five items are created on the first entry. The inner loop re-parents every item made
			// so far on each pass, so afterwards item j shows index j.
			for (int i = 0; i < maxshow; i++) {
				if (time == 0) {
					var item = Instantiate (Resources.Load<SetItemContent> ("UIPanel/UIItem/AchievementItem"));
					listachievement.Add (item);
				}

				for (int j = 0; j < listachievement.Count; j++) {
					listachievement [j].transform.SetParent (grid, false);
					listachievement [j].setinfo (j);

				}

			}
		}

		// Items are created and filled only when time is 0; on later entries the existing items
		// keep their content.
		if (allachievenum < maxshow) {
			var max = Mathf.Min (allachievenum, maxshow);
			for (int j = 0; j < max; j++) {
				if (time == 0) {
					var item = Instantiate (Resources.Load<SetItemContent> ("UIPanel/UIItem/AchievementItem"));
					listachievement.Add (item);
					item.transform.SetParent (grid, false);
					item.setinfo (j);
				}
			}


		}	
	}

	public void chekachieveposition (Vector2 vec)
	{
		float bottom = grid.offsetMax.y;
		// No recycling is needed when every row fits in the pool.
		if (allachievenum <= maxshow) {
			return;
		}
		// With gridy 100, 12 rows and positionmode 0, once the offset passes 100 (and is below
		// 800), item 0 moves down 500 to show index 5 and positionmode becomes 1. Each callback
		// moves at most one row in each direction.
		if (bottom > gridy * (positionmode + 1) && bottom < gridy * (allachievenum + 1 - maxshow)) {
			movedone = listachievement [positionmode % maxshow];
			changepsitionup (movedone);

		}

		// Scrolling back: below positionmode·gridy, item (positionmode-1) % maxshow moves up one
		// pool height and shows index positionmode-1.
		if (bottom < (positionmode) * gridy && bottom > 0) {
			movedone = listachievement [(positionmode - 1) % maxshow];
			changepsitiondown (movedone);
		}
	}

	void changepsitionup (SetItemContent achieve)
	{
		achieve.rect.anchoredPosition -= new Vector2 (0, gridy * (maxshow));
		Debug.Log (positionmode + maxshow);
		achieve.setinfo (positionmode + maxshow);
		positionmode++;

	}

	void changepsitiondown (SetItemContent achieve)
	{
		achieve.rect.anchoredPosition += new Vector2 (0, gridy * (maxshow));
		achieve.setinfo (positionmode - 1);
		positionmode--;
	}



}
