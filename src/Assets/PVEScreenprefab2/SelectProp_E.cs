/*
 * One item in a GroupProp_E row, linked to its neighbours through UpTar and DownTar. Up and Down
 * follow those links past hidden items to the nearest visible one. SetPos and ResetPos place the
 * item Dis along x from that neighbour, and ResetPos wraps an item from one end to the other once
 * it passes the line.
 */
using UnityEngine;

public class SelectProp_E : MonoBehaviour
{
    public GameObject UpTar;
    public GameObject DownTar;
    /// <summary>
    /// Recurses through UpTar while the linked item is hidden.
    /// </summary>
    public GameObject Up
    {
        get
        {
            if (UpTar.GetComponent<SelectProp_E>().isHiden)
            {
                return UpTar.GetComponent<SelectProp_E>().Up;
            }
            else
            {
                return UpTar; 
            }
        }
    }
    public GameObject Down
    {
        get
        {
            if (DownTar.GetComponent<SelectProp_E>().isHiden)
            {
                return DownTar.GetComponent<SelectProp_E>().Down;
            }
            else
            {
                return DownTar;
            }
        }

    }

    public GroupProp_E Group;

    public float Dis;

    public bool isLock;
    public string Name;
    public string Intro;
    public bool isHiden;


    /// <summary>
    /// The item's x plus the group's MagX offset.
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
    public void ResetPos(float Line)
    {
        if (SelectDis >Line)
        {
            transform.localPosition = new Vector3(Up.transform.localPosition.x - Dis, transform.localPosition.y , transform.localPosition.z);
        }

        if (SelectDis <-Line)
        {
            transform.localPosition = new Vector3(Down.transform.localPosition.x + Dis, transform.localPosition.y, transform.localPosition.z);
        }

    }
}
