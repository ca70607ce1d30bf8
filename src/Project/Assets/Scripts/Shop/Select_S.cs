/*
 * Provides the base for carousel items that loop inside a Group_S. Each derived FixedUpdate first
 * moves an item that drifts past the group's line to the far end. ChangeScale then calls nested
 * hooks as the item's offset from the centre falls below Dis/2, Dis/3 and Dis/3.5. Up and Down
 * skip hidden neighbours so looped items line up behind visible ones.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class Select_S : MonoBehaviour
{
	public GameObject UpTar;
	/// <summary>
	/// Follows hidden items' own Up in turn, returning the nearest item above that is not hidden.
	/// </summary>
	public GameObject Up
	{
		get
		{
			if (UpTar.GetComponent<Select_S>().isHiden)
			{
				return UpTar.GetComponent<Select_S>().Up;
			}
			else
			{
				return UpTar;
			}
		}
	}
	public GameObject DownTar;
	public GameObject Down
	{
		get
		{
			if (DownTar.GetComponent<Select_S>().isHiden)
			{
				return DownTar.GetComponent<Select_S>().Down;
			}
			else
			{
				return DownTar;
			}
		}
	}

	public Sprite Img;
	public bool isHiden;

	[HideInInspector]
	public Group_S Group;
	public float Dis;
	public bool isOwn;//判断物体是否拥有


	public string Name;
	public string Intro;
	[HideInInspector]
	public BoxCollider Box;
	public int Price;
	/// <summary>
	/// Offset from the group's centre along x; Group must be set before the first FixedUpdate.
	/// </summary>
	public virtual float SelectDis
	{
		get
		{
			return transform.localPosition.x + Group.MagX;
		}
	}

	private void FixedUpdate()
	{
	}

	public virtual void SetPos()
	{
		transform.localPosition = new Vector3(Up.transform.localPosition.x - Dis, transform.localPosition.y, transform.localPosition.z);
	}

	public virtual void ResetPos(float Line)
	{
		if (SelectDis > Line)
		{
			transform.localPosition = new Vector3(Up.transform.localPosition.x - Dis, transform.localPosition.y, transform.localPosition.z);
		}
		else if(SelectDis < -Line)
		{
			transform.localPosition = new Vector3(Down.transform.localPosition.x + Dis, transform.localPosition.y, transform.localPosition.z);
		}
	}
	
	public virtual void ChangeScale(float SelectDis, float a)
	{
		// The thresholds nest, so with Dis 1.6 an offset of 0.5 runs the 1/2 hook (below 0.8) and
		// the 1/3 hook (below 0.533) but not the 3.5 hook (0.457).
		if (Mathf.Abs(SelectDis) < Dis / 2)
		{
			GetIn1_2Pos(SelectDis, a);
			if (Mathf.Abs(SelectDis) < Dis / 3)
			{
				GetIn1_3Pos();
				if (Mathf.Abs(SelectDis) < Dis / 3.5)
				{
					GetIn1_35Pos();
				}
			}
		}
		else
		{
			GetOut1_2Pos(a);
		}
	}

	/// <summary>
	/// SDis为SelectDis，a为缩放系数
	/// </summary>
	/// <param name="SDis"></param>
	/// <param name="a"></param>
	public virtual void GetIn1_2Pos(float SDis, float a)
	{
		// With Dis 1.6, SDis 0.5 and a 1, scale is 1.1875, the child moves to (1.1, -0.143, 0) and
		// the box centre y drops to 0.657.
		transform.localScale = new Vector3(1f, 1f, 1f) * (1.5f - Mathf.Abs(SDis / Dis)) * a;
		transform.GetChild(0).localPosition = new Vector3(Dis - Mathf.Abs(SDis), (Dis-Mathf.Abs(SDis)) * -0.13f, 0f);
		Box.center = new Vector3(0f, 0.8f- (Dis - Mathf.Abs(SDis))*0.13f, 0);
	}

	public virtual void GetOut1_2Pos(float a)
	{
		transform.localScale = Vector3.one * a;
		transform.localPosition = new Vector3(transform.localPosition.x, 0, 0);
		transform.GetChild(0).localPosition = Vector3.zero;

		Box.center = new Vector3(0f, 0.8f, 0);
	}

	public virtual void GetIn1_3Pos()
	{

	}

	public virtual void GetIn1_35Pos()
	{

	}



	public void ResetTransForm(Transform tr)
	{
		tr.transform.localPosition = Vector3.zero;
		tr.transform.localRotation = Quaternion.identity;
		tr.transform.localScale = Vector3.one;
	}

	public virtual string ProcessIntro(string Intro)
	{
		// Intro needs at least three parts split by '|'. They are shown in gold, white and
		// turquoise, and fewer parts throw IndexOutOfRangeException.
		string[] TextList = Intro.Split(new char[] { char.Parse("|") });
		string Text = ("<color=#FFD700>" + TextList[0] + "</color>\n\n<color=#FFFFFF>" + TextList[1] + "</color>\n\n<color=#40E0D0>" + TextList[2] + "</color>\n");
		return Text;
	}
}
