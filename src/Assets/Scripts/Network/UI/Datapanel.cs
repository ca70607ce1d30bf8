// Missing from the first commit: the small panel that shows the ping to the server (Client.PingPanel.Temp, in ms).
using UnityEngine;
using UnityEngine.UI;

public class Datapanel : MonoBehaviour
{
    public Text text;
    public int Temp;
    private void OnEnable()
    {
        Client.PingPanel = this;
    }
    private void Update()
    {
        text.text = Temp + "ms";
    }
}
