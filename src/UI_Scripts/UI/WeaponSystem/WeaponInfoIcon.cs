/*
 * Shows a weapon in a UI slot. SetWeaponInfo activates the object and places a pooled weapon model
 * under weaponIcon using the per-hero size data. It then fills the experience bars by comparing
 * the weapon with the copy stored in CrossScene.AllInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using Define;

public class WeaponInfoIcon : MonoBehaviour
{
    [SerializeField]
    Image weaponIcon;
    [SerializeField]
    Image currentExp;
    [SerializeField]
    Image beforExp;
    [SerializeField]
    Text addWeaponExp;

    public void SetWeaponInfo(Define.Weapon weapon)
    {
        gameObject.SetActive(true);
        WeaponModelShow(weapon);
        Vector3 data = weapon.Level();
    }

    void WeaponModelShow(Define.Weapon weapon)
    {     
        WeaponModeSizelInfo weaponModeSizelInfo = HeroListInfo.Instance.weaponModeSizeDict[weapon.Hero.ToString()];
        GameObject weaponGameObj = null;
        weaponGameObj = Pool.GetGameObject("Hero/" + weapon.Hero + "/Weapon", weapon.Name + "", Vector3.zero, Quaternion.identity);
        weaponGameObj.transform.SetParent(weaponIcon.transform);
        Vector3 pos = weaponModeSizelInfo.position;
        pos.z = -150;
        weaponGameObj.transform.localPosition = pos;
        weaponGameObj.transform.localEulerAngles = weaponModeSizelInfo.rotation;
        // The model is pushed to z -150 and scaled to 0.35 of the stored size. Each child is then
        // moved to the UI layer.
        weaponGameObj.transform.localScale = weaponModeSizelInfo.scale * 0.35f;

        Transform[] transforms = weaponGameObj.GetComponentsInChildren<Transform>();

        foreach (Transform trans in transforms)
        {
            trans.gameObject.layer = LayerMask.NameToLayer("UI");
        }

        WeaponExpShow(weapon);
    }

    void WeaponExpShow(Define.Weapon weapon)
    {
        var oldWeapon = CrossScene.AllInfo.PlayerOwn.playerown[weapon.Hero.ToString()].WeaponInfo[weapon.Key+""];
        Vector3 newVector = weapon.Level();
        Vector3 oldVector = oldWeapon.Level();

        currentExp.fillAmount = newVector.y / newVector.z;
        // The earlier fill is set only when component x of Level() matches. Example: new
        // (3,40,100) and old (3,10,100) give a current fill of 0.4 and an earlier fill of 0.1.
        if (newVector.x == oldVector.x)
        {
            beforExp.fillAmount = oldWeapon.Level().y / newVector.z;
        }
        int addExp = weapon.Exp - oldWeapon.Exp;
        addWeaponExp.text = Multilingual.GetLanguage("Weapon_Exp")+"+" + addExp;

        // Writing the new Exp back into the stored copy means a second call for the same weapon
        // shows +0.
        oldWeapon.Exp = weapon.Exp;
        oldWeapon.LoadWeaponATKTable();
    }
}
