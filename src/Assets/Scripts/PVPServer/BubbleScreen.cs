/*
 * Spawns scrolling on-screen comment texts in random colours, speeds and positions, picked from
 * localization keys grouped by game event. Start fills each BulletList group with every contiguous
 * BS_<Action>_<n> key found in LanguageText.TextDic. CreatGroup draws random keys from one group,
 * and CreatBullet instantiates and configures one prefab copy per key, translating the key only at
 * spawn time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bulletscreen : MonoBehaviour
{
    public GameObject Bullet;
    public List<Color> colorlist;
    public float time=0;
    public BulletList BL;
    public class BulletList
    {
        public List<string> HeadShot_2;
        public List<string> HeadShot_3;
        public List<string> HeadShot_3p;
        public List<string> MoveShot_Body;
        public List<string> MoveShot_Head;
        public List<string> BackKill;
        public List<string> Miss_3;
        public List<string> Hitground_3;
    }

    void Start()
    {
        BL = new BulletList() {
            HeadShot_2 = new List<string>(),
            HeadShot_3 = new List<string>(),
            HeadShot_3p = new List<string>(),
            MoveShot_Body = new List<string>(),
            MoveShot_Head = new List<string>(),
            BackKill = new List<string>(),
            Miss_3 = new List<string>(),
            Hitground_3 = new List<string>()
        };

        // These six colours are appended to whatever the serialized list already holds.
        colorlist.Add(Color.blue);
        colorlist.Add(Color.green);
        colorlist.Add(Color.grey);
        colorlist.Add(Color.red);
        colorlist.Add(Color.white);
        colorlist.Add(Color.yellow);

        ReadTable(BL.HeadShot_2, "HeadShot2");

        ReadTable(BL.HeadShot_3, "HeadShot3");

        ReadTable(BL.HeadShot_3p, "HeadShot3+");

        ReadTable(BL.MoveShot_Body, "MoveShotBody");

        ReadTable(BL.MoveShot_Head, "MoveShotHead");

        ReadTable(BL.BackKill, "BackKill");

        ReadTable(BL.Miss_3, "Miss3");

        ReadTable(BL.Hitground_3, "Hitground3");
    }

    void FixedUpdate()
    {
    }

    public void CreatGroup(int x, List<string> BulletList)
    {
        // Nothing is spawned unless CrossScene.BulletScreen is set, and the count is capped at 16.
        if (CrossScene.BulletScreen)
        {
            if (x > 16)
            {
                x = 16;
            }
            for (int i = 0; i < x; i++)
            {
                // Integer Random.Range excludes its max, so speed is an even value from 6 to 18,
                // the x offset 0 to 200 in steps of 50, and y -800 to 800 in steps of 100;
                // BulletList needs at least one key.
                CreatBullet(2 * UnityEngine.Random.Range(3, 10),
                    new Vector2(50 * UnityEngine.Random.Range(0, 5), 
                                100 * UnityEngine.Random.Range(-8, 9)),
                    colorlist[UnityEngine.Random.Range(0, colorlist.Count)],
                    BulletList[UnityEngine.Random.Range(0, BulletList.Count)]);
            }
        }
    }

    public void CreatBullet(float Speed, Vector2 Pos, Color color, string Content)
    {
        GameObject bullet = Instantiate(Bullet);
        bullet.transform.parent = this.transform;

        Screenbullet bl = bullet.GetComponent<Screenbullet>();
        bl.text.text = LanguageText.GetTranslation(Content);
        bl.Speed = Speed;
        // The 2000 offset starts each text to the right of the given position.
        bl.text.rectTransform.anchoredPosition = new Vector3(2000 + Pos.x, Pos.y);
        bl.text.rectTransform.localScale = Vector3.one * 2;
        bl.text.rectTransform.localRotation = Quaternion.identity;
        bl.text.color = color;
    }

    private void ReadTable(List<string> x,String Action)
    {
        // Counting stops at the first missing number: with _1 and _2 present but _3 absent, two
        // keys are added.
        for (int i = 1; LanguageText.TextDic.ContainsKey("BS_" + Action + "_" + i);i++)
        {
            x.Add("BS_" + Action + "_" + i);
        }
    }

}
