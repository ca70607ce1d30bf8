/*
 * Registers itself with Client when enabled; Client's ping thread only sets active, and Update
 * shows the panel on the main thread. BacktoLogin restarts through CrossScene.Restart.
 */
using UnityEngine;
using UnityEngine.UI;


public class LostConnectPanel : MonoBehaviour {

    public Image panel;
    public GameObject Backbtn;
    public GameObject text;
    public bool active;
    private void OnEnable()
    {
        Client.LostConnectPanel = this;
    }
    private void Update()
    {
        if (active)
        {
            Active();
        }
    }
    public void Active()
    {
        Debug.Log("Lost Connect");
        panel.gameObject.SetActive(true);
    }
    public void BacktoLogin()
    {
        CrossScene.Restart();
    }
}
