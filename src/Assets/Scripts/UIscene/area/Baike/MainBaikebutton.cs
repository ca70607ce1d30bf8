// Missing from the first commit: the encyclopedia button of the main menu and the game-mode panel; a click opens or closes its BaikePanel.
using UnityEngine;
using UnityEngine.UI;

public class MainBaikebutton : MonoBehaviour
{
    private Button button;
    private BaikePanel baikePanel;

    /// <summary>
    /// 面板进入时调用，百科内容先收起
    /// </summary>
    public void initbaike()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
            baikePanel = GetComponentInChildren<BaikePanel>();
            button.onClick.AddListener(OnBaikeClick);
        }
        baikePanel.transform.localScale = Vector3.zero;
    }

    private void OnBaikeClick()
    {
        SoundManager.instance.Play("btn-change");
        baikePanel.transform.localScale = baikePanel.transform.localScale == Vector3.zero ? Vector3.one : Vector3.zero;
    }
}
