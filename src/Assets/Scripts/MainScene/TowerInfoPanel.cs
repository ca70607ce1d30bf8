/*
 * A panel that starts hidden; its Replace and Show change nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerInfoPanel : HeroInfoPanelBase {

    void Awake()
    {
        gameObject.SetActive(false);
    }

    public override void Replace(string args, bool isEnable)
    {       

    }


    public override void Show()
    {
        
    }
}
