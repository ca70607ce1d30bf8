/*
 * Fills one row of an achievement list and handles claiming its reward. The row's controls are
 * found once when it wakes. After that, setinfo reads the achievement for this row index from the
 * parent AchievementPanel. It then fills in the text and progress (setlanguage), the reward labels
 * and the reward dictionary (setreward), and the claim state (setcontent). Claiming grants coin,
 * fame and title locally, posts the achievement ID to the server, and records it as claimed.
 * setnext then replaces the row with the achievement whose Parent is the one just shown, and
 * reruns the same three steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
using System.Text;

/// <summary>
/// Fields hold cached child controls and the current achievement; achievestate is 0 when the
/// condition is not met, 1 when it is met but unclaimed, and 2 when it is claimed.
/// </summary>
public class SetItemContent : MonoBehaviour 
{
	//成就名称
	private Text achievementname;
	//成就内容
	private Text achievecontent;
	//成就“”语
	private Text achieveword;
	//进度条上的数字
	private Text achievednum;
	//进度条数值
	private int maxnum;
	//进度条当前数值
	private float currentnum;
	//当前成就奖励
	private GridLayoutGroup reward;
	//金币奖励文字
	private Text rewardcoinnum;
	//荣誉奖励文字
	private Text rewardrewnonnum;
	//称号奖励文字
	private Text rewardtitle;
	//武器奖励文字
	private Text rewardweapon;
	//宝箱奖励文字
	private Text rewardchest;
	//皮肤奖励文字
	private Text rewardskin;
	//炮台奖励文字
	private Text rewardtower;
	//道具奖励文字
	private Text rewardprop;
	//金币上的数字
	private int coinnum;
	//荣誉上的数字
	private int rewnonnum;
	//奖励字典
	private Dictionary<string, string> rewarddic;
	//领取按钮
	private Button btnget;
	//完成标志
	private Image achieved;
	//进度条
	private Slider achievement;
	//成就的状态
	private int achievestate;
	//成就Panel
	private AchievementPanel achievementpanel;
	//成就实体类
	private Define.Achieve achieve;
	//item坐标
	public RectTransform rect;
	//item编号
	public int number;
	//当前成就的key
	private string key;
	/// <summary>
	/// Child lookups run in Awake so the control fields are ready before any setinfo call.
	/// </summary>
	private void Awake()
	{
		init();
	}
	private void Update()
	{
       
	}
	/// <summary>
	/// 选项配置初始化
	/// </summary>
	private void init()
	{
		rect = GetComponent<RectTransform>();

		// Each Find path must match a child of the row prefab, or GetComponent is called on null
		// and throws.
		achievementname = transform.Find("AchieveName").GetComponent<Text>();
		achievecontent = transform.Find("AchieveContent").GetComponent<Text>();
		achieveword = transform.Find("AchieveWord").GetComponent<Text>();
		achievement = transform.Find("Slider").GetComponent<Slider>();
		achievednum = transform.Find("AchieveNum").GetComponent<Text>();
		reward = transform.Find("Reward").GetComponent<GridLayoutGroup>();
		rewardcoinnum = transform.Find("Reward/TextCoin").GetComponent<Text>();
		rewardrewnonnum = transform.Find("Reward/TextRenown").GetComponent<Text>();
		rewardtitle = transform.Find("Reward/TextTitle").GetComponent<Text>();
		rewardweapon = transform.Find("Reward/TextWeapon").GetComponent<Text>();
		rewardskin = transform.Find("Reward/TextSkin").GetComponent<Text>();
		rewardchest = transform.Find("Reward/TextChest").GetComponent<Text>();
		rewardtower = transform.Find("Reward/TextTower").GetComponent<Text>();
		rewardprop = transform.Find("Reward/TextProp").GetComponent<Text>();
		achieved = transform.Find("ImageAchieved").GetComponent<Image>();
		btnget = transform.Find("ButtonGet").GetComponent<Button>();
		btnget.transform.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("Toggle_RwordGet");
		// A click runs getreward and then the two sound listeners, in the order they were added.
		btnget.onClick.AddListener(getreward);
		btnget.onClick.AddListener(delegate {
			SoundManager.instance.Play("btn-sure");
		});
		btnget.onClick.AddListener(delegate {
			SoundManager.instance.Play("boxOpen_goldGet");
		});

		rewarddic = new Dictionary<string, string>();
	}
	/// <summary>
	/// 设置item信息
	/// </summary>
	/// <param name="num">item的编号</param>
	public void setinfo(int num)
	{
		// The panel is expected exactly three levels up the hierarchy; its itemforshow maps this
		// row's index to an achievement key, and set maps that key to its data.
		achievementpanel = transform.parent.parent.parent.GetComponent<AchievementPanel>();
		number = num;
		key = achievementpanel.itemforshow[number];
		
		achieve = achievementpanel.set[key];
		
		// Order matters: setcontent may call setnext, which reassigns key and achieve and runs
		// these three steps again.
		setlanguage(key);
		setreward();
		setcontent();
	}
	/// <summary>
	/// 设置语言
	/// </summary>
	/// <param name="id">name为key的后缀语言id</param>
	private void setlanguage(string id)
	{
		// Name, description, quote and target count all come from language keys built as the
		// achievement ID plus a suffix.
		achievementname.text = Multilingual.GetLanguage(achieve.AchieveID + "_" + "name");
		achievecontent.text = Multilingual.GetLanguage(achieve.AchieveID + "_" + "content");
		achieveword.text = "“"+ Multilingual.GetLanguage(achieve.AchieveID + "_" + "word") + "”";
		currentnum =(float)achieve.Param_1.Value();
		// The localized maxnum text must parse as an integer, or int.Parse throws.
		maxnum = int.Parse(Multilingual.GetLanguage(achieve.AchieveID + "_" + "maxnum"));
		// Progress is clamped at full; for example a count of 7 against a target of 5 gives 1.4,
		// which is set to 1, while the label still reads "7/5".
		achievement.value = currentnum / maxnum;
		if (achievement.value >= 1)
		{
			achievement.value = 1;
		}
		achievednum.text = currentnum.ToString()+"/"+maxnum.ToString();
	}
	/// <summary>
	/// 判断进度是否完成
	/// </summary>
	private void checkachievement()
	{
		// Claimed means the achievement ID appears in the player's saved achievement list; the
		// list is created empty when absent, so a first check reports state 1.
		bool flag = false;
		if (CrossScene.AllInfo.AchievementList.achievemnetlist == null)
		{
			CrossScene.AllInfo.AchievementList.achievemnetlist = new List<string>();
		}
        else
        {
            Debug.LogError(CrossScene.AllInfo.AchievementList.achievemnetlist.Count);
        }
		for (int i = 0; i < CrossScene.AllInfo.AchievementList.achievemnetlist.Count; i++)
		{
            Debug.Log(i);
			if (CrossScene.AllInfo.AchievementList.achievemnetlist[i]==achieve.AchieveID)
			{
				flag = true;
				achievestate=2;
			}
		}
		if (!flag)
		{
			achievestate = 1;
		}
	}
	/// <summary>
	/// 设置奖励
	/// </summary>
	private void setreward()
    {
        //调整utem大小 修复item时 成就达成后时item变小的bug
        reward.transform.localScale = Vector3.one;
        // The dictionary is rebuilt for each achievement so that getreward only grants what the
        // current one offers.
        rewarddic.Clear();
        // Each reward type follows the same pattern: a nonzero count or non-null value shows its
        // label and stores the value as a string under a fixed key, otherwise the label is hidden.
        if (achievementpanel.set[key].Coin != 0)
        {
            rewardcoinnum.gameObject.SetActive(true);
            rewardcoinnum.text = achievementpanel.set[key].Coin.ToString();
            bool flag=false;
            foreach (var item in rewarddic.Keys)
            {
                if (item == "coin")
                {
                    flag = true;
                }
            }
            if (flag)
            {
                rewarddic.Remove("coin");
            }
            // Dictionary.Add throws on an existing key, so any earlier entry under this key is
            // removed first.
            rewarddic.Add("coin", achievementpanel.set[key].Coin.ToString());
        }
        else
        {
            rewardcoinnum.gameObject.SetActive(false);
        }
        if (achievementpanel.set[key].Fame!=0)
        {
            rewardrewnonnum.gameObject.SetActive(true);
            rewardrewnonnum.text = achievementpanel.set[key].Fame.ToString();
            bool flag = false;
            foreach (var item in rewarddic.Keys)
            {
                if (item == "fame")
                {
                    flag = true;
                }
            }
            if (flag)
            {
                rewarddic.Remove("fame");
            }
            rewarddic.Add("fame", achievementpanel.set[key].Fame.ToString());
        }
        else
        {
            rewardrewnonnum.gameObject.SetActive(false);
        }
        if (achievementpanel.set[key].Title!=null)
        {
            rewardtitle.gameObject.SetActive(true);
            rewardtitle.text = achievementpanel.set[key].Title.ToString();
            bool flag = false;
            foreach (var item in rewarddic.Keys)
            {
                if (item == "title")
                {
                    flag = true;
                }
            }
            if (flag)
            {
                rewarddic.Remove("title");
            }
            rewarddic.Add("title", achievementpanel.set[key].Title);
        }
        else
        {
            rewardtitle.gameObject.SetActive(false);
        }
        if (achievementpanel.set[key].Weapon!=null)
        {
            rewardweapon.gameObject.SetActive (true);
            rewardweapon.text = achievementpanel.set[key].Weapon.ToString();
            bool flag = false;
            foreach (var item in rewarddic.Keys)
            {
                if (item == "weapon")
                {
                    flag = true;
                }
            }
            if (flag)
            {
                rewarddic.Remove("weapon");
            }
            rewarddic.Add("weapon", achievementpanel.set[key].Weapon);
        }
        else
        {
            rewardweapon.gameObject.SetActive(false);
        }
        if (achievementpanel.set[key].Chest != null)
        {
            rewardchest.gameObject.SetActive(true);
            rewardchest.text = achievementpanel.set[key].Chest.ToString();
            // ToList copies the keys so that removing inside the loop does not change the
            // collection being enumerated.
            foreach (var item in rewarddic.Keys.ToList())
            {
                if (item == "chest")
                {
                    rewarddic.Remove(item);
                }
            }
            rewarddic.Add("chest", achievementpanel.set[key].Chest);
        }
        else
        {
            rewardchest.gameObject.SetActive(false);
        }
        if (achievementpanel.set[key].Prop != null)
        {
            rewardprop.gameObject.SetActive(true);
            rewardprop.text = achievementpanel.set[key].Prop.ToString();
            foreach (var item in rewarddic.Keys.ToList())
            {
                if (item == "prop")
                {
                    rewarddic.Remove(item);
                }
            }
            rewarddic.Add("prop", achievementpanel.set[key].Prop);
        }
        else
        {
            rewardprop.gameObject.SetActive(false);
        }
        if (achievementpanel.set[key].Tower != null)
        {
            rewardtower.gameObject.SetActive(true);
            rewardtower.text = achievementpanel.set[key].Tower.ToString();
            foreach (var item in rewarddic.Keys.ToList())
            {
                if (item == "tower")
                {
                    rewarddic.Remove(item);
                }
            }
            rewarddic.Add("tower", achievementpanel.set[key].Tower);
        }
        else
        {
            rewardtower.gameObject.SetActive(false);
        }
        if (achievementpanel.set[key].Skin != null)
        {
            rewardskin.gameObject.SetActive(true);
            rewardskin.text = achievementpanel.set[key].Skin.ToString();
            bool flag = false;
            foreach (var item in rewarddic.Keys)
            {
                if (item == "skin")
                {
                    flag = true;
                }
            }
            if (flag)
            {
                rewarddic.Remove("skin");
            }
            rewarddic.Add("skin", achievementpanel.set[key].Skin);
        }
        else
        {
            rewardskin.gameObject.SetActive(false);
        }
    }
	/// <summary>
	/// 根据关联判断显示效果
	/// </summary>
	public void setcontent()
    {
        // FuncResult decides whether the condition is met; only then is the saved list checked to
        // tell met-but-unclaimed from claimed.
        if ((bool)achievementpanel.set[key].FuncResult())
        {
            checkachievement();
        }
        else
        {
            achievestate = 0;
        }
       
        // States 0 and 1 both show the button and hide the completed mark; only state 1 lets it be
        // pressed.
        if (achievestate != 2)
        {
            achieved.transform.localScale = Vector3.zero;
            if (achievestate == 0)
            {
                btnget.transform.localScale = Vector3.one;
                btnget.interactable = false;
            }
            else if (achievestate == 1)
            {
                btnget.transform.localScale = Vector3.one;
                btnget.interactable = true;
            }
        }
        // A claimed achievement moves the row straight on to its follow-up, if there is one.
        if (achievestate == 2)
        {
            achieved.transform.localScale = Vector3.one;
            setnext();
        }
    }
    /// <summary>
    /// 获得奖励
    /// </summary>
	public void getreward()
	{
		// The button is hidden and disabled at once so it cannot be pressed a second time while
		// the rest runs.
		btnget.transform.localScale = Vector3.zero;
		btnget.interactable = false;
		//获取特效
		Effect effect = GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Open_Item_eff", Vector3.zero, Quaternion.identity); //特效  
		effect.Play(transform, 1.5f);
		effect.transform.localScale = Vector3.one;//安全校验
		effect.transform.position = btnget.transform.position;
		//设置状态
		achievestate = 2;
		achieved.transform.localScale = Vector3.one;
		reward.transform.localScale = Vector3.zero;
		//发送服务器消息
		StartCoroutine(AchievementFinished(achieve.AchieveID));
		// Only coin, fame and title are applied here; every other reward key is only logged.
		foreach (string a in rewarddic.Keys)
        {
			Debug.Log(a + rewarddic[a]);
			if (a == "coin")
			{
				int num = int.Parse(rewarddic[a]);
				CrossScene.CoinChange(num);
			}
			else if (a == "fame")
			{
				int num = int.Parse(rewarddic[a]);
				Debug.Log(num);
				CrossScene.AllInfo.Honor += num;
			}
			else if (a == "title")
			{
				string title = rewarddic[a];
				CrossScene.AllInfo.titleSet.titleset.Add(title);
			}
            else
            {
                Debug.Log(a);
            }
		}
		rewarddic.Clear();
		// Recording the ID makes checkachievement report state 2 from now on, including in the
		// setcontent run that setnext triggers.
		CrossScene.AllInfo.AchievementList.achievemnetlist.Add(achieve.AchieveID);
		setnext();
		SoundManager.instance.Play("btn-sure");
	}

    /// <summary>
    /// Sends a claim as a form field named ACHIEVEMENT whose value is JSON holding the serialized
    /// control data.
    /// </summary>
    private IEnumerator AchievementFinished(string AchievementID)
    {
        WWWForm form = new WWWForm();

        Define.GameControl control = new Define.GameControl();
        // The player's code, the device identifier and the UTF-8 bytes of the achievement ID are
        // the only data sent.
        control.winer = CrossScene.AllInfo.OnlyCode;
        control.DeviceUniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        control.values = new byte[][] { Encoding.UTF8.GetBytes(AchievementID) };

        Define.Request request = new Define.Request();
        request.bys = Define.DataZip.Serialize(control);

        form.AddField("ACHIEVEMENT", JsonUtility.ToJson(request));

        WWW w = new WWW(UploadData.Server, form);
        yield return w;
        // Any failure is only logged; nothing is rolled back and the claim is not retried.
        if (!string.IsNullOrEmpty(w.error))
        {
            Debug.LogError(w.text);
        }
        else
        {
            Debug.Log(w.text);
        }
    }
	/// <summary>
	/// 设置达成的item
	/// </summary>
	private void setnext()
    {
        Debug.Log("setnext");
        bool flag=false;
        // Looks for the first achievement whose Parent is the current one; the search stops at the
        // first match.
        foreach (var i in achievementpanel.set.Values)
        {
            if (i.Parent == achieve)
            {
                flag = true;
                achieved.transform.localScale = Vector3.zero;
                key = i.AchieveID;
                break;
            }
        }
        Debug.Log(key);
        if (flag)
        {
            reward.transform.localScale = Vector3.one;
            achieve = achievementpanel.set[key];
            // Writing the new key back into the panel's list keeps the row index pointing at the
            // follow-up achievement.
            achievementpanel.itemforshow[number] = key;
            setlanguage(key);
            setreward();
            // This can recurse through setcontent and setnext while each follow-up in the chain is
            // also already claimed.
            setcontent();
        }
        else
        {
            // With no follow-up, the row keeps its completed mark and shows neither the button nor
            // the rewards.
            btnget.transform.localScale = Vector3.zero;
            reward.transform.localScale = Vector3.zero;
        }
	}
}
