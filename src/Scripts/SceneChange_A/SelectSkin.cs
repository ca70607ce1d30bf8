/*
 * Drives one skin entry in a SkinGroup list, placing and scaling itself from its offset against
 * the group's MagY. When centred, it stores its name as the role's current skin, in CrossScene
 * too, and has the role rebuild its model.
 */
using UnityEngine;
public class SelectSkin : SelectProp
{
    public SkinGroup Group;
    public GameObject WeaponPos;

    public float SelectDis { get { return transform.localPosition.y + Group.MagY; } }
    void Start()
    {
        
    }
    void FixedUpdate()
    {
        ResetPos(SelectDis,Group.UpLine);
        ChangeScale(SelectDis,0.7f);
    }  
    public override void GetIn1_35Pos()
    {
        // Comparing against the current skin object makes repeated calls for an already selected
        // entry do nothing. The name is set before SwitchSkin, which reads it.
        if (Group.Role.CurrentSkin != gameObject)
        {
            Group.Role.CurrentSkin = gameObject;
            Group.Role.Role.CurrentSkin = this.Name;
            SetInfo();
            Group.Role.SwitchSkin();
        }
    }
    public void SetInfo()
    {
        if (Group.Role.Group.isLeft)
        {
            CrossScene.Left.Skin = Name;
        }
        else
        {
            CrossScene.Right.Skin = Name;
        }
    }
}
