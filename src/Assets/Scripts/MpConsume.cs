/*
 * Shows a text label at a given position, then fades its alpha to zero while moving it upward, and
 * deactivates its GameObject once fully transparent. Update does nothing until Show has been
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class MpConsume : MonoBehaviour {

    public float lifeTime;/*生命周期*/
    Text mp;
    float colorSpeed;/*颜色变化速度*/
    float posSpeed;/*位置变化速度*/

    bool isShow;
    void Awake(){
        isShow = false;
        mp = GetComponent<Text>();
        lifeTime = 1f;
        // Both speeds are 1/lifeTime, so alpha falls from 1 to 0 in lifeTime seconds (1 second
        // here) while the label rises one world unit; Awake overwrites any Inspector value of
        // lifeTime.
        colorSpeed = 1/lifeTime;
        posSpeed = 1/lifeTime;
    }

    ///<summary>需要显示消耗mp页面的时候调用</summary>
    public void Show(Vector3 pos,string str){
        mp.text = str;
        transform.position = pos;
        Color col = mp.color;
        col.a = 1f;
        mp.color = col;
        this.gameObject.SetActive(true);
        isShow = true;
    }
  
    void Update () {
        if(!isShow)
            return;
        Color col = mp.color;
        col.a -= colorSpeed * Time.deltaTime;
        mp.color = col;
        Vector3 pos = transform.position;
        pos.y += posSpeed * Time.deltaTime;
        transform.position = pos;
        if(col.a <= 0){
            isShow = false;
            this.gameObject.SetActive(false);
        }

    }
}
