/*
 * Chooses the background map sprites for a fight scene and assigns the pair to its up and down
 * renderers when the scene starts. PVE scenes choose by mode and chapter, connected games derive
 * the index from XRandom.RandomSeed, and offline games pick one at random. Every path reads from
 * MapManager, which must already be loaded.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
    private SpriteRenderer upMap;
    private SpriteRenderer downMap;
    private void Awake()
    {
        upMap = transform.Find("up").GetComponent<SpriteRenderer>();
        // The down renderer is a child of the up object, so moving up also moves down.
        downMap = transform.Find("up/down").GetComponent<SpriteRenderer>();
    }
    private void Start()
    {
        if (GameController.Instance.currentScene == "Pve")
        {
            switch (HeroListInfo.Instance.pveModelInfo.pveMode)
            {
                case PveMode.Endless:
                    // Endless mode uses chapter 3's sprites whatever the chapter setting.
                    upMap.sprite = MapManager.Instance.GetPveMapSprite(true, 3);
                    downMap.sprite = MapManager.Instance.GetPveMapSprite(false, 3);
                    break;
                case PveMode.Mission:
                    upMap.sprite = MapManager.Instance.GetPveMapSprite(true, HeroListInfo.Instance.pveModelInfo.chapter);
                    downMap.sprite = MapManager.Instance.GetPveMapSprite(false, HeroListInfo.Instance.pveModelInfo.chapter);
                    break;
            }
        }else if (GameController.connected)
        {
            // With 8 map sprites the divisor MapCount / 2 - 1 is 3, so a non-negative seed gives
            // index 0 to 2.
            int index = Define.XRandom.RandomSeed % (MapManager.Instance.MapCount / 2 - 1);  //先随机获取种子
            InitMap(index);
        }
        else
        {
            // The int overload of Random.Range excludes its upper bound, so 8 sprites give index 0
            // to 3.
            InitMap(UnityEngine.Random.Range(0, MapManager.Instance.MapCount / 2)); //地图随机调用
        }
    }
    void InitMap(int num)
    {
        upMap.sprite = MapManager.Instance.GetMapSprite(true, num);
        downMap.sprite = MapManager.Instance.GetMapSprite(false, num);
    }
}
