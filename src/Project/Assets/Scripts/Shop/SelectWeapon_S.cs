/*
 * When a weapon item reaches the innermost zone of its carousel, it becomes the role's weapon. It
 * is then remounted on the role model and on every skin preview. Its scaling pushes the child
 * along z with a per-role offset.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class SelectWeapon_S : Select_S
{
    void FixedUpdate()
    {
		ResetPos(Group.UpLine);
		ChangeScale(SelectDis, 0.7f);
    }
	

	public override void GetIn1_35Pos()
	{
		// Runs once per change of centred item, not on each FixedUpdate, because of the
		// CurrentWeapon check.
		if (Group.Role.CurrentWeapon != gameObject)
		{
			Group.Role.CurrentWeapon = gameObject;
			CrossScene.PlayerOwn[Group.Role.Name].CurrentWeapon = Name;
			SetInfo();
			Group.Role.SwitchWeapon();//切换模型上的武器
			Group.Role.SwitchSkinWeapon();
			ShopMain.SM.WeaponIntro.text = LanguageText.GetTranslation(Intro);
			Group.Intro = LanguageText.GetTranslation(Intro);
			if (Name == "Default")
			{
				if (CrossScene.PlayerOwn[Group.Role.Name].isLock)
				{
					ShopMain.SM.BuyWeaponText.text = Price.ToString();
					Group.Price = Price;
					ShopMain.SM.BuyWeaponBtn.SetActive(true);
				}
				else
				{
					ShopMain.SM.BuyWeaponBtn.SetActive(false);
				}

			}
		}

	}

	public void SetInfo()
    {

    }



	public override void GetIn1_2Pos(float SDis, float a)
	{
		transform.localScale = Vector3.one * (1.5f - Mathf.Abs(SDis / Dis)) * a;
		// With Dis 1.6, SDis 0.4 and a 1, scale is 1.25 and the child sits at (0, -0.156, 1.2)
		// plus the offset stored in WTR under the role's Name with "_Pos" added.
		transform.GetChild(0).localPosition = new Vector3(0f, (Dis - Mathf.Abs(SDis)) * -0.13f, Dis - Mathf.Abs(SDis)) + CrossScene.WTR[Group.Role.Name + "_Pos"];

		Box.center = new Vector3(0f, 0.1f - (Dis - Mathf.Abs(SDis)) * 0.13f, 0);
	}

	public override void GetOut1_2Pos(float a)
	{
		transform.localScale = Vector3.one * a;
		transform.localPosition = new Vector3(transform.localPosition.x, 0, 0);
		transform.GetChild(0).localPosition = CrossScene.WTR[Group.Role.Name + "_Pos"]; ;

		Box.center = new Vector3(0f, 0.1f, 0);
	}
}
