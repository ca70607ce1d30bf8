/*
 * When a skin preview reaches the innermost zone of its carousel, it becomes the role's current
 * skin. It then writes the skin to the player data, rebuilds the role model and updates the intro
 * text and the skin buy button.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class SelectSkin_S : Select_S
{
	public GameObject WeaponPos;
    void FixedUpdate()
    {
		ResetPos(Group.UpLine);
		ChangeScale(SelectDis, 0.7f);
    }
	

	public override void GetIn1_35Pos()
	{
		// Comparing against CurrentSkin keeps the model from being rebuilt on every FixedUpdate
		// while the item stays centred.
		if (Group.Role.CurrentSkin != gameObject)
		{
			Group.Role.CurrentSkin = gameObject;
			CrossScene.PlayerOwn[Group.Role.Name].CurrentSkin = Name;
			SetInfo();
			Group.Role.SwitchSkin();//切换模型上的皮肤
			ShopMain.SM.SkinIntro.text = LanguageText.GetSkinProperty(Group.Role.Name + "_" + Name);
			Group.Intro = LanguageText.GetTranslation(Intro);
			Group.Intro = LanguageText.GetSkinProperty(Group.Role.Name + "_" + Name);
			if (Name == "Default")
			{
				if (CrossScene.PlayerOwn[Group.Role.Name].isLock)
				{
					ShopMain.SM.BuySkinText.text = Price.ToString();
					// Group.Price changes only when the buy button is shown, so ActiveAll can show
					// the same price later.
					Group.Price = Price;
					ShopMain.SM.BuySkinBtn.SetActive(true);
				}
				else
				{
					ShopMain.SM.BuySkinBtn.SetActive(false);
				}

			}
			else
			{
				if (CrossScene.PlayerOwn[Group.Role.Name].SkinInfo.Contains(Name))
				{
					ShopMain.SM.BuySkinBtn.SetActive(false);
				}
				else
				{

					ShopMain.SM.BuySkinText.text = Price.ToString();
					Group.Price = Price;
					ShopMain.SM.BuySkinBtn.SetActive(true);
				}
			}
        }

    }


	public void SetInfo()
	{

	}

}
