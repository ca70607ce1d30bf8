/*
 * Base behaviour for an item in a vertically scrolling ring list. ResetPos moves an item that has
 * drifted past the Up limit to the far end of the ring, next to its UpTar or DownTar. ChangeScale
 * enlarges items near the selection point through virtual hooks that subclasses can extend.
 * ProcessIntro formats a three-part description as coloured rich text.
 */
using UnityEngine;

public class SelectProp : MonoBehaviour
{
    public float Dis;
    public bool isLock;
    [HideInInspector]
    public string Name;
    [HideInInspector]
    public GameObject UpTar, DownTar;
    [HideInInspector]
    public BoxCollider Box;
    public string Intro;
    //重设组件位置
    public void ResetPos(float Sdis, float Up)
    {
        // Past the top, the item is placed Dis below its UpTar; for the first item that is the
        // last one in the ring, so it reappears at the bottom. Past the bottom, it goes Dis above
        // its DownTar.
        if (Sdis > Up)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, UpTar.transform.localPosition.y - Dis, transform.localPosition.z);
        }
        if (Sdis < -Up)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, DownTar.transform.localPosition.y + Dis, transform.localPosition.z);
        }
    }
    //设置初始位置
    public void SetPos()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, UpTar.transform.localPosition.y - Dis, transform.localPosition.z);
    }
    //改变大小
    public void ChangeScale(float SelectDis, float a)
    {
        // Thresholds nest, so inner hooks run in addition to the outer one: with Dis 1.3,
        // GetIn1_2Pos runs below 0.65, GetIn1_3Pos also runs below about 0.433, and GetIn1_35Pos
        // also runs below about 0.371.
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
    public virtual void GetIn1_2Pos(float SDis, float a)
    {
            // Scale goes from 1.5 * a at the selection point down to 1.0 * a at Dis / 2, matching
            // GetOut1_2Pos at the boundary. The child and the box centre shift down by the same
            // amount so clicks follow the model.
            transform.localScale = new Vector3(1, 1, 1) * (1.5f - Mathf.Abs(SDis/Dis))*a;
            transform.GetChild(0).localPosition = new Vector3(Dis-Mathf.Abs(SDis), (Dis - Mathf.Abs(SDis)) * -0.13f,0);
            Box.center = new Vector3(0, 0.8f-(Dis - Mathf.Abs(SDis)) * 0.13f, 0);
    }
    public virtual void GetOut1_2Pos(float a)
    {
            transform.localScale = Vector3.one * a;
            transform.localPosition = new Vector3(0, transform.localPosition.y, 0);
            transform.GetChild(0).localPosition = Vector3.zero;
            Box.center = new Vector3(0, 0.8f, 0);
    }
    public virtual void GetIn1_3Pos()
    {

    }
    public virtual void GetIn1_35Pos()
    {

    }

    //重置transform
    public void ResetTransForm(Transform tr)
    {
        tr.transform.localPosition = Vector3.zero;
        tr.transform.localRotation = Quaternion.identity;
        tr.transform.localScale = Vector3.one;
    }
    public virtual string ProcessIntro(string Intro)
    {
        // Intro must hold at least three parts separated by '|', otherwise indexing sts throws;
        // the parts become gold, white and turquoise paragraphs.
        string[] sts= Intro.Split(char.Parse("|"));
        string thisstring = "<color=#FFD700>" + sts[0] + "</color>" +"\n\n"+
        "<color=#FFFFFF>" + sts[1] + "</color>"+"\n\n" + 
        "<color=#40E0D0>" +sts[2] + "</color>"+ "\n";
        return thisstring;
    }
}
