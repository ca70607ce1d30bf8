/*
 * Sends one UTF-8 datagram to a fixed endpoint, then starts a background thread that loops forever
 * on the same UdpClient. That thread logs each received datagram as text along with its sender.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class NetTest : MonoBehaviour
{
    UdpClient xxx = new UdpClient();
    private byte[] data;
    public IPEndPoint remote;
    private int recv;

    void Start ()
    {
        byte[] bytess = Encoding.UTF8.GetBytes("{asdasd");
        xxx.Send(bytess, bytess.Length, new IPEndPoint(IPAddress.Parse("203.0.113.10"), 12346));

        Thread t = new Thread(thr);
        t.Start();
        Debug.Log(xxx.Client.LocalEndPoint);
    }
	
    void Update ()
    {
    }

    public void thr()
    {
        data = new byte[1024*8];
        while (true)
        {
            Debug.Log("recv");
            // Receive blocks this thread until a datagram arrives. It then replaces data with an
            // array sized to that datagram and writes the sender into remote.
            data = xxx.Receive(ref remote);
            recv = data.Length;
            Define.SDebug.Log(Encoding.UTF8.GetString(data, 0, recv) + ":" + remote);
        }
    }
}
