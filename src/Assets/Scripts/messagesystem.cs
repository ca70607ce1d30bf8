/*
 * Shows a floating buff label whenever Net_in raises OnText. The handler stores the side and the
 * first entry's name and level as "name|level" and sets a flag. The next Update consumes the flag,
 * creates the AnimateTest message under this object, and sets its text to the localized name
 * followed by the level converted with inttoroma. It then starts the message on the left or right
 * player's shootBehaviour object. Several events before one Update leave only the last one shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class messagesystem : MonoBehaviour
{

    BattleMessage bm;
    List<BattleMessage> bmlist;
    bool netifleft;
    string netmessage;
    bool start;
    private void Start()
    {
        bmlist = new List<BattleMessage>();
        Net_in.OnText += jieshou;      
    }
    private void Update()
    {
        if(start)
        {
            startanimate();
           
        }
        else
        {
            return;
        }
        start = false;
    }
    void jieshou(bool isleft,List<Define.BuffText>message)
    {
        netifleft = isleft;
        // Only the first BuffText is used; an empty list throws here.
        netmessage = message[0].Name + "|" + message[0].Level.ToString();
        start = true;
    }
    void startanimate()
    {
        start = false;
        if(netifleft)
        {
            creatmessage();
         
            bm.transform.GetComponent<Text>().text = Multilingual.GetLanguage(netmessage.Split('|')[0]) + CrossScene.inttoroma(int.Parse(netmessage.Split('|')[1]));
            bm.startanimate(GameController.Instance.leftPlayer.shootBehaviour.gameObject);
        }
        else
        {
            Debug.Log("右侧跳字");
            creatmessage();
          
            bm.transform.GetComponent<Text>().text = Multilingual.GetLanguage(netmessage.Split('|')[0]) + CrossScene.inttoroma(int.Parse(netmessage.Split('|')[1]));
            bm.startanimate(GameController.Instance.rightPlayer.shootBehaviour.gameObject);
        }
    }
    void creatmessage()
    {
        bm = null;
        bm = Instantiate(Resources.Load<BattleMessage>("UIPanel/UIItem/AnimateTest"));
        bm.transform.parent = transform;
        bm.transform.localScale = Vector3.one;
        bm.transform.localEulerAngles = Vector3.zero;
    }

}
