/*
 * Turns a three-slot icon wheel to the next living hero when the current one dies. Start fills
 * IconList and the icon sprites. The right side stores List[0], List[2], List[1] in that order and
 * uses the same order for sprites. CurrentDie marks slot X dead and raises Move. Update then calls
 * MoveAxe every frame with a jump of 1 or 2 until the turn ends, which advances X and clears Move.
 * isLeft sets the turn direction.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class SwitchBtn : MonoBehaviour
{
    public bool isLeft;
    public RectTransform Axe;
    public bool Move;
    public float RotateTime;
    public List<GameObject> List;
    public List<Sprite> ImgList;
    public List<HeadIcon> IconList = new List<HeadIcon>();
    /// <summary>
    /// Index into IconList of the current hero, kept in the range 0 to 2 by Next.
    /// </summary>
    public int X;
    
    /// <summary>
    /// Settled y angle in degrees, changed by plus or minus 120 per slot at the end of each turn.
    /// </summary>
    public float CurrentAxe;
    public float RotateTimeLimit=0.5f;

    public PlayerController PC;

    
    // Use this for initialization
    void Start() {
        if (isLeft)
        {
            for (int i = 0; i < 3; i++)
            {
                IconList.Add(this.List[i].GetComponent<HeadIcon>());
                List[i].transform.GetChild(0).GetComponent<Image>().sprite = ImgList[i];
            }
        }
        else
        {
            IconList.Add(List[0].GetComponent<HeadIcon>());
            IconList.Add(List[2].GetComponent<HeadIcon>());
            IconList.Add(List[1].GetComponent<HeadIcon>());

            List[0].transform.GetChild(0).GetComponent<Image>().sprite = ImgList[0];
            List[2].transform.GetChild(0).GetComponent<Image>().sprite = ImgList[1];
            List[1].transform.GetChild(0).GetComponent<Image>().sprite = ImgList[2];
        }

    }
	
	// Update is called once per frame
	void Update () {
	    //按钮可切换
	    if (Move)
	    {
	        // Whether the jump is 1 or 2 is decided again each frame from which of the two
	        // following icons is alive.
	        if (IconList[Next(X)].isDead == false)
	        {
	            MoveAxe(1);
	        }
	        else if (IconList[Next(Next(X))].isDead == false)
	        {
	            MoveAxe(2);
	        }
	    }
	}



    /// <summary>
    /// 手动点击切换按钮
    /// </summary>
    public void Click()
    {
        //转换图标是存活的
        if (Move == false)
        {
            if (IconList[Next(X)].isDead == false)
            {
            }

            else if (IconList[Next(Next(X))].isDead == false)
            {
            }
        }
    }

    

    /// <summary>
    /// Cycles 0 to 1, 1 to 2 and 2 to 0; only 2 wraps, and any other value just gets 1 added.
    /// </summary>
    public int Next(int i)
    {
        if (i == 2)
            return 0;
        else
            return i + 1;
    }




    /// <summary>
    /// 这个就是那个图标会移动
    /// </summary>
    /// <param name="Jump"></param>
    public void MoveAxe(int Jump)
    {
        RotateTime += Time.deltaTime;
        // Angle grows linearly with elapsed time; e.g. left side, jump 2, 0.25 s into a 0.5 s turn
        // gives CurrentAxe + 120.
        Axe.localRotation = Quaternion.Euler(new Vector3(0, CurrentAxe + Jump * 120 * (RotateTime / RotateTimeLimit)*((isLeft)?1:-1), 0));
        // The last frame overshoots the limit, so the angle is snapped to the exact multiple of
        // 120.
        if (RotateTime > RotateTimeLimit)
        {
            CurrentAxe = CurrentAxe + Jump * 120*((isLeft)?1:-1);
            Move = false;
            Axe.localRotation = Quaternion.Euler(new Vector3(0, CurrentAxe, 0));

            if (Jump == 1)
            {
                // X is only moved once the animation has finished, so Update keeps reading the old
                // slot during the turn.
                X = Next(X);
            }
            else
            {
                X = Next(Next(X));
            }
        }
    }

    //当前英雄死亡
    public void CurrentDie()
    {
        // The dead overlay is shown before the turn starts.
        IconList[X].isDead = true;
        IconList[X].DeadPanel.SetActive(true);
        if (IconList[Next(X)].isDead == false)
        {
            Move = true;
            RotateTime = 0;
        }
        else if (IconList[Next(Next(X))].isDead == false)
        {
            Move = true;
            RotateTime = 0;
        }
        else
        {

        }
    }
}
