using UnityEngine;
using System.IO;
public class RePlay : MonoBehaviour
{
    public static RePlay Replay;
    // Start is called before the first frame update
    void Start()
    {
        Replay = this;
    }

    // Update is called once per frame
    void FixedUpdate()
    {

    }

    public void SetStart()
    {
        if (!Directory.Exists(Save.SumFileName))
        {
            Save.CreateSummary();
        }
        else
        {
            Save.OpenSummary();
        }
        BattleMove.BM.BattleList = Save.ReadAllBattle();
        BattleMove.BM.CreateBattleTag(BattleMove.BM.BattleList);
    }
}
