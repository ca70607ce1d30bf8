// The older shop screen "Shop" (ShopMain; no scene of the game loads it, the start's `scene Shop` does): the role
// carousel (GroupRole_S, made from CrossScene.RoleList) on its drag strip, the skin and weapon carousels' places
// and strips, the neighbour roles' buttons, the shop tab (in when the scene starts; its button, its back button) with
// the intros and buy buttons, the home button (back to "Login"), the aim slider of the hero's shooting preview
// (aaaaa), the purchase window and the coin panel.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static partial class Scenes
{
    static void Shop()
    {
        Camera();
        GameObject canvas = Node("Canvas", null);
        canvas.AddComponent<RectTransform>();
        canvas.AddComponent<Canvas>();
        GameObject coins = Node("CoinPanel", canvas, "CoinPanel");
        Label("Text", Node("Coin", coins), "");

        GameObject main = Node("ShopMain", null, "ShopMain");
        GameObject roles = new GameObject("RoleGroup");
        roles.transform.position = new Vector3(-3, 0, 10);
        Add(roles, "GroupRole_S");
        Set(roles, "GroupRole_S", "Dis", 3f);
        Set(main, "ShopMain", "Group", roles);
        GameObject roleArea = Strip("RoleArea", -3, roles, true);
        Set(roleArea, "BoxToSelect", "Dir", new Vector3(0, 1, 0));
        Set(main, "ShopMain", "OpBoxes", new List<GameObject> { roleArea });
        var icons = new List<Sprite>();
        foreach (string hero in System.Enum.GetNames(typeof(HeroType))) icons.Add(new Sprite { name = hero });
        Set(main, "ShopMain", "ImgList", icons);
        // The neighbour roles' pictures, the buttons that turn the carousel to them (while the tab is out).
        foreach (string side in new[] { "Up", "Down" })
        {
            GameObject button = Button(side + "Role", canvas, "");
            Set(main, "ShopMain", side + "Role", button.GetComponent<Image>());
            Wire(button, main, "ShopMain", "Choose" + side);
        }
        Set(main, "ShopMain", "OPMask", (LayerMask)LayerMask.GetMask("OperationArea"));
        Set(main, "ShopMain", "TapMask", (LayerMask)LayerMask.GetMask("TapArea"));

        foreach (string kind in new[] { "Skin", "Weapon" })
        {
            float y = kind == "Skin" ? 0 : -3;
            GameObject place = new GameObject(kind + "Pos");
            place.transform.position = new Vector3(2, y, 10);
            GameObject area = Strip(kind + "Area", 2, null, true);
            area.transform.position = new Vector3(2, y, 11);
            area.GetComponent<BoxCollider>().size = new Vector3(20, 2, 1);
            Set(area, "BoxToSelect", "Dir", new Vector3(1, 0, 0));
            Set(main, "ShopMain", kind + "Pos", place);
            Set(main, "ShopMain", kind == "Skin" ? "Skinbox" : "WeaponBox", area);
        }

        // The shop tab: each carousel's intro and buy button (its price on it); the tab slides in when the scene starts.
        GameObject shop = Node("Shop", canvas);
        Set(main, "ShopMain", "Shop", shop);
        Set(main, "ShopMain", "Talent", Node("Talent", canvas));
        Set(main, "ShopMain", "RolePanel", Node("RolePanel", canvas));
        GameObject tabs = Node("TabPanel", canvas);
        Set(main, "ShopMain", "TabPanel", tabs);
        Wire(Button("ShopBtn", tabs, "Shop"), main, "ShopMain", "shopBtnIn");
        Set(main, "ShopMain", "TabMovingTimeLimit", 0.5f);
        Set(main, "ShopMain", "SkinIntro", Label("SkinIntro", shop, "").GetComponent<Text>());
        Set(main, "ShopMain", "WeaponIntro", Label("WeaponIntro", shop, "").GetComponent<Text>());
        foreach (string kind in new[] { "Skin", "Weapon" })
        {
            GameObject buy = Button("Buy" + kind, shop, "");
            buy.SetActive(false);
            Set(main, "ShopMain", "Buy" + kind + "Btn", buy);
            Set(main, "ShopMain", "Buy" + kind + "Text", buy.transform.Find("Text").GetComponent<Text>());
            Wire(buy, main, "ShopMain", "ClickBuy" + kind);
        }
        Wire(Button("HomeBtn", canvas, "Home"), main, "ShopMain", "ClickBack");
        GameObject back = Button("BackBtn", canvas, "Back");
        back.SetActive(false);
        Set(main, "ShopMain", "BackBtn", back);
        Wire(back, main, "ShopMain", "shopBtnOut");
        GameObject sliderObj = Node("Slider", canvas, "RepeatButton");
        sliderObj.AddComponent<Slider>();
        sliderObj.SetActive(false);
        Set(main, "ShopMain", "SliderObj", sliderObj);
        Set(main, "ShopMain", "Slider", sliderObj.GetComponent<Slider>());

        GameObject window = Panel("PurcheaseWindow", canvas, false, "PurcheaseWindow");
        Set(window, "PurcheaseWindow", "MainText", Label("MainText", window, "").GetComponent<Text>());
        Set(window, "PurcheaseWindow", "Text", Label("Text", window, ""));
        Set(window, "PurcheaseWindow", "Waiting", Label("Waiting", window, "..."));
        GameObject confirm = Button("ConfirmBtn", window, "Confirm");
        GameObject cancel = Button("CancelBtn", window, "Cancel");
        Set(window, "PurcheaseWindow", "ConfirmBtn", confirm);
        Set(window, "PurcheaseWindow", "CancelBtn", cancel);
        Wire(confirm, window, "PurcheaseWindow", "ClickConfirm");
        Wire(cancel, window, "PurcheaseWindow", "ClickCancel");
        Set(main, "ShopMain", "PW", window);
    }
}
