/*
 * Runs one role in the shop's vertical role carousel, measuring its offset along y instead of the
 * base class's x. Each FixedUpdate it wraps around the column, then scales and fades according to
 * its distance from the centre. Near the centre it becomes the shop's current role, shows its own
 * skin and weapon groups and sets the buy buttons. It also rebuilds the role model and the skin
 * previews when a skin or weapon is picked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class SelectRole_S : Select_S
{
	public GameObject CurrentSkin;
	public GameObject CurrentWeapon;
	public GameObject SkinGroup;
	public GameObject WeaponGroup;
	public GroupSkin_S SkinG;
	public GroupWeapon_S WeaponG;
	public NullFunc Nufuc;
	public GameObject WeaponPos;
	public aaaaa ShotContro;

	public override float SelectDis
	{
		get
		{
			return transform.localPosition.y + Group.MagY;
		}
	}

	private void Start()
	{
		// Takes the first sprite whose name contains this role's Name; if none match, Img keeps
		// its inspector value.
		for (int i = 0; i < ShopMain.SM.ImgList.Count; i++)
		{
			if (ShopMain.SM.ImgList[i].name.Contains(Name))
			{
				Img = ShopMain.SM.ImgList[i];
				break;
			}
		}


	}

	void FixedUpdate()
	{
		ResetPos(Group.UpLine);
		ChangeScale(SelectDis, 1f);
	}

	/// <summary>
	/// SDis为SelectDis，a为缩放系数
	/// </summary>
	/// <param name="SDis"></param>
	/// <param name="a"></param>
	public override void GetIn1_2Pos(float SDis,float a)
	{
		// Inside half the spacing the role only freezes its animation; GetIn1_3Pos restarts it at
		// a speed tied to distance.
		if (GetComponentInChildren<Animator>().speed > 0f)
		{
			GetComponentInChildren<Animator>().speed = 0f;
		}
	}

	public override void GetOut1_2Pos(float a)
	{
		// Leaving the central half fades the model fully, hides this role's groups and freezes the
		// animation.
		SetAlpha(transform.GetChild(0).gameObject, 0);
		DisactiveAll();
		if (GetComponentInChildren<Animator>().speed > 0f)
		{
			GetComponentInChildren<Animator>().speed = 0f;
		}
	}

	public override void GetIn1_3Pos()
	{
		ActiveAll();
		// Alpha and speed shrink linearly from the centre: SelectDis 0 gives alpha 1.5 (opaque
		// shader) and speed 1, Dis/6 gives 0.75 and 0.5, and Dis/3 gives 0 for both.
		SetAlpha(transform.GetChild(0).gameObject, 1.5f * (Dis - 3f * Mathf.Abs(SelectDis)) / Dis);
		GetComponentInChildren<Animator>().speed = (Dis - 3f * Mathf.Abs(SelectDis)) / Dis;
		ShopMain.SM.CurrentRole = this;
		// The talent panel is refreshed only while it is out and still showing another role.
		if (ShopMain.SM.TalentMoving == ShopMain.MovingState.Out)
		{
			if (TalentPanelManager.TPM.CurrentRole_ != TalentPanelManager.TPM.CurrentRole)
			{
				TalentPanelManager.TPM.Active();
			}

		}
		
		// Preview sprites come from the direct neighbours UpTar and DownTar, which may be hidden
		// items.
		ShopMain.SM.UpRole.sprite = UpTar.GetComponent<SelectRole_S>().Img;
		ShopMain.SM.DownRole.sprite = DownTar.GetComponent<SelectRole_S>().Img;
	}


	public override void GetIn1_35Pos()
	{

	}

	public List<Define.Prop> GetList(Dictionary<string, GameObject> dic)
	{
		List<Define.Prop> L = new List<Define.Prop>();
		Define.Prop P = new Define.Prop();
		foreach (string str in dic.Keys)
		{
			P = new Define.Prop();
			P.Name = str;
			P.Obj = dic[str];
			L.Add(P);
		}
		return L;
	}
	public void SwitchWeapon()
	{
		// WeaponPos must already hold a child, as SwitchSkin leaves it, or GetChild(0) throws.
		Destroy(WeaponPos.transform.GetChild(0).gameObject);
		GameObject CW = Instantiate(CrossScene.RoleList[Name].WeaponList[CrossScene.PlayerOwn[Name].CurrentWeapon], WeaponPos.transform);
		ResetTransForm(CW.transform);
	}

	public void SwitchSkinWeapon()
	{
		// Each skin preview gets its own copy of the current weapon, replacing any earlier one,
		// and the whole copy is moved to layer 13.
		for (int i = 0; i < SkinG.SList.Count; i++)
		{
			if (SkinG.SList[i].Obj.GetComponent<SelectSkin_S>().WeaponPos.transform.childCount > 0)
			{
				Destroy(SkinG.SList[i].Obj.GetComponent<SelectSkin_S>().WeaponPos.transform.GetChild(0).gameObject);
			}
			GameObject CW = Instantiate(CrossScene.RoleList[Name].WeaponList[CrossScene.PlayerOwn[Name].CurrentWeapon], SkinG.SList[i].Obj.GetComponent<SelectSkin_S>().WeaponPos.transform);
			foreach (Transform t in CW.GetComponentsInChildren<Transform>())
			{
				t.gameObject.layer = 13;
			}
			ResetTransForm(CW.transform);
		}

	}
	public void SwitchSkin()//角色本体换皮肤
	{
		// Replacing child 0 means GetIn1_3Pos and SetAlpha then act on the new model, and
		// WeaponPos must be found again inside it because the old one was destroyed.
		Destroy(transform.GetChild(0).gameObject);
		GameObject NewShape = Instantiate(CrossScene.RoleList[Name].SkinList[CrossScene.PlayerOwn[Name].CurrentSkin], transform);
		ResetTransForm(NewShape.transform);
		NewShape.transform.localScale = Vector3.one;
		NewShape.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
		Nufuc = NewShape.AddComponent<NullFunc>();
		WeaponPos = NewShape.transform.GetComponentInChildren<WeaponPos>().gameObject;
		BoxCollider[] B = NewShape.GetComponentsInChildren<BoxCollider>();
		for (int n = 0; n < B.Length; n++)
		{
			B[n].gameObject.SetActive(false);
		}
		GameObject CW = Instantiate(CrossScene.RoleList[Name].WeaponList[CrossScene.PlayerOwn[Name].CurrentWeapon], WeaponPos.transform);
		ResetTransForm(CW.transform);
	}
	public void GetIntro()
	{
		Intro = ProcessIntro(ShopMain.SM.RoleIntro[Name]);
	}
	public void CreateSkinGroup()//更换到当前角色时生成这种角色的皮肤容器
	{
		// The group is named after the role, sits under the shop's skin anchor with 1.6 spacing
		// and links back to this role through Role.
		SkinGroup = Instantiate(new GameObject(Name), ShopMain.SM.SkinPos.transform);
		ResetTransForm(SkinGroup.transform);
		SkinG = SkinGroup.AddComponent<GroupSkin_S>();
		SkinG.Dis = 1.6f;
		SkinG.Role = this;
	}
	public void CreateWeaponGroup()
	{
		WeaponGroup = Instantiate(new GameObject(Name), ShopMain.SM.WeaponPos.transform);
		ResetTransForm(WeaponGroup.transform);
		WeaponG = WeaponGroup.AddComponent<GroupWeapon_S>();
		WeaponG.Dis = 1.6f;
		WeaponG.Role = this;
	}

	public void ActiveAll()
	{
		// On the first activation the groups are only created; later calls show them and set the
		// buy buttons and intros.
		if (SkinGroup != null)
		{
			SkinGroup.SetActive(true);
			// The Default skin is offered for sale only while the role is locked; any other skin
			// is offered unless SkinInfo lists it.
			if (CrossScene.PlayerOwn[Name].CurrentSkin == "Default")
			{
				if (CrossScene.PlayerOwn[Name].isLock)
				{
					ShopMain.SM.BuySkinText.text = SkinG.Price.ToString();
					ShopMain.SM.BuySkinBtn.SetActive(true);
				}
				else
				{
					ShopMain.SM.BuySkinBtn.SetActive(false);
				}

			}
			else
			{
				if (CrossScene.PlayerOwn[Name].SkinInfo.Contains(CrossScene.PlayerOwn[Name].CurrentSkin))
				{
					ShopMain.SM.BuySkinBtn.SetActive(false);
				}
				else
				{

					ShopMain.SM.BuySkinText.text = SkinG.Price.ToString();
					ShopMain.SM.BuySkinBtn.SetActive(true);
				}
			}
			if (CrossScene.PlayerOwn[Name].CurrentWeapon == "Default")
			{
				if (CrossScene.PlayerOwn[Name].isLock)
				{
					ShopMain.SM.BuyWeaponText.text = WeaponG.Price.ToString();
					ShopMain.SM.BuyWeaponBtn.SetActive(true);
				}
				else
				{
					ShopMain.SM.BuyWeaponBtn.SetActive(false);
				}

			}
			WeaponGroup.SetActive(true);
			ShopMain.SM.SkinIntro.text = SkinG.Intro;
			ShopMain.SM.WeaponIntro.text = WeaponG.Intro;
		}
		else
		{
			CreateSkinGroup();
			CreateWeaponGroup();
		}
		ShopMain.SM.Skinbox.Tar = SkinGroup;
		ShopMain.SM.WeaponBox.Tar = WeaponGroup;
	}
	public void DisactiveAll()
	{
		if (SkinGroup != null)
		{
			SkinGroup.SetActive(false);
			WeaponGroup.SetActive(false);
		}
	}

	public void LogRole()
	{
		Debug.Log("角色：" + Name + "皮肤：" + CrossScene.PlayerOwn[Name].CurrentSkin + "武器：" + CrossScene.PlayerOwn[Name].CurrentWeapon);
	}

	public override void SetPos()
	{
		transform.localPosition = new Vector3(transform.localPosition.x, Up.transform.localPosition.y - Dis, transform.localPosition.z);
	}
	public override void ResetPos(float Line)
	{
		// Past +Line the role moves to Dis below the visible item above it, and past -Line to Dis
		// above the visible item below, so the column loops.
		if (SelectDis > Line)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, Up.transform.localPosition.y - Dis, transform.localPosition.z);
		}
		if (SelectDis < -Line)
		{
			transform.localPosition = new Vector3(transform.localPosition.x, Down.transform.localPosition.y + Dis, transform.localPosition.z);
		}
	}

	public void SetStart()
    {
    }

    public void SetAlpha(GameObject Obj, float a)
	{
		SkinnedMeshRenderer[] SRList = Obj.transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		MeshRenderer[] MRList = Obj.transform.GetComponentsInChildren<MeshRenderer>();
		// Alpha of 1 or more restores an opaque shader; below 1 each skinned mesh gets a
		// transparent shader with that alpha, on its own material instance.
		if (a >= 1)
		{
			for (int i = 0; i < SRList.Length; i++)
			{

				SRList[i].material.shader = Shader.Find("Mobile/Diffuse");
			}
		}
		else
		{
			for (int i = 0; i < SRList.Length; i++)
			{

				SRList[i].material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
				SRList[i].material.color = new Color(1f, 1f, 1f, a);
			}
		}
	}


}
