/*
 * Keeps one team slot of a two-sided role picker in step with the role chosen for that side. Its
 * grandparent's name decides the side, and its own name gives a 1-based slot number. Start builds
 * a hidden copy of RawTab under Canvas that shows this button's original sprite. Click puts the
 * side group's current role in this slot: it shows that role's image, copies the side's info into
 * the team array and shows the copy. Clicking the same role's button again calls ReLease, which
 * undoes all of this.
 */
using UnityEngine;
using UnityEngine.UI;

public class MPVPBtn : MonoBehaviour {

    public Sprite Pic;
    public GameObject MoveTab;
    public GameObject Canvas;
    public GameObject RawTab;


    /// <summary>
    /// The side is "Left" when the grandparent's name contains that word, and right otherwise.
    /// </summary>
    public RoleGroup Group{
        get{
            if (transform.parent.parent.name.Contains("Left"))
                return MainScreenManager.MSM.LeftGroup;
            else
                return MainScreenManager.MSM.RightGroup;
        }
    }

    /// <summary>
    /// The slot index is the GameObject name parsed as an integer minus one, so a button named "3"
    /// reads and writes index 2 of the team array.
    /// </summary>
    public Define.Info ThisInfo
    {
        get
        {
            Define.Info[] Infos;
            if (transform.parent.parent.name.Contains("Left"))
                Infos = CrossScene.LeftTeam;
            else
                Infos = CrossScene.RightTeam;

            return Infos[int.Parse(gameObject.name)-1];
        }
        set
        {
            if (value == null)
            {
                Define.Info[] Infos;
                if (transform.parent.parent.name.Contains("Left"))
                    Infos = CrossScene.LeftTeam;
                else
                    Infos = CrossScene.RightTeam;

                Infos[int.Parse(gameObject.name) - 1] = null;
            }
            else
            {
                Define.Info[] Infos;
                if (transform.parent.parent.name.Contains("Left"))
                    Infos = CrossScene.LeftTeam;
                else
                    Infos = CrossScene.RightTeam;

                // A fresh Info gets the four fields copied in, so the slot does not share the
                // object passed as value.
                Infos[int.Parse(gameObject.name) - 1] = new Define.Info();
                Infos[int.Parse(gameObject.name) - 1].isLock = value.isLock;
                Infos[int.Parse(gameObject.name) - 1].Role = value.Role;
                Infos[int.Parse(gameObject.name) - 1].Skin = value.Skin;
                Infos[int.Parse(gameObject.name) - 1].Weapon = value.Weapon;
            }
        }
    }

    /// <summary>
    /// Reads or writes the follow target on MoveTab and adds a CanvasFollow there first if it has
    /// none, so it needs MoveTab, which Start creates.
    /// </summary>
    public Transform Tar
    {
        get
        {
            if (MoveTab.GetComponent<CanvasFollow>() == null)
            {
                MoveTab.AddComponent<CanvasFollow>();
            }
            return MoveTab.GetComponent<CanvasFollow>().Tar;
        }
        set
        {
            if (MoveTab.GetComponent<CanvasFollow>() == null)
            {
                MoveTab.AddComponent<CanvasFollow>();
            }
            MoveTab.GetComponent<CanvasFollow>().Tar = value;
        }
    }
	void Start () {
        Pic = GetComponent<Image>().sprite;
        MoveTab = Instantiate(RawTab, Canvas.transform);
        MoveTab.SetActive(false);
        MoveTab.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        // The copy starts hidden and at zero scale.
        MoveTab.GetComponent<RectTransform>().localScale = Vector3.zero;
        Image img = MoveTab.AddComponent<Image>();
        img.sprite = Pic;
    }
	
    public void Click()
    {
        // A role already linked to this button is released instead of being reassigned, so a
        // second click clears the slot.
        if (Group.CurrentRole.Mpvpbtn != this)
        {
            // The role's old button and this button's old role are unlinked first, so each role
            // and each button keep at most one link.
            if (Group.CurrentRole.Mpvpbtn != null)
            {
                Group.CurrentRole.Mpvpbtn.ReLease();
            }
            if (Tar != null)
            {
                Tar.GetComponent<SelectRole>().Mpvpbtn = null;
            }

            Tar = Group.CurrentRole.transform;
            // Removes "(Clone)" from the instantiated role's name to find its image key, so
            // "X(Clone)" looks up "X".
            GetComponent<Image>().sprite = MainScreenManager.MSM.ImgDic[Tar.name.Replace("(Clone)", string.Empty)];
            // The right side shows the image mirrored through an x scale of -1.
            GetComponent<Image>().rectTransform.localScale = new Vector3(transform.parent.parent.name.Contains("Left") ? 1 : -1, 1, 1);
            Group.CurrentRole.Mpvpbtn = this;
            ThisInfo = transform.parent.parent.name.Contains("Left") ? CrossScene.Left : CrossScene.Right;
            MoveTab.SetActive(true);
        }
        else
        {
            ReLease();
        }
        Debug.Log("left" + Define.Json.GetJson(CrossScene.LeftTeam) + "right" + Define.Json.GetJson(CrossScene.RightTeam));
    }

    /// <summary>
    /// Returns the button to its Start state: the original sprite, unit scale, a hidden copy and an
    /// empty team slot.
    /// </summary>
    public void ReLease()
    {
        if(Tar != null)
        {
            Tar.GetComponent<SelectRole>().Mpvpbtn = null;
        }
        Tar = null;
        MoveTab.SetActive(false);
        GetComponent<Image>().sprite = Pic;
        GetComponent<Image>().rectTransform.localScale = Vector3.one;
        ThisInfo = null;
    }
}
