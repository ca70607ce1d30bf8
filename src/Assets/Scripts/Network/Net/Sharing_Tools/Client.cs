/*
 * Runs the game's UDP link to the match, sync and ping servers through static state. InitSocket
 * binds a UdpClient and starts three worker threads: MainReceiving, Resending and Pinging, all of
 * which stop once isQuit is set. Incoming datagrams are deserialized into order lists and passed
 * to OM, which returns an ACK plus the orders to dispatch through ProcessMine. Resending
 * periodically asks OM's order groups for packets to send again. Sends either pass through
 * OM.SendOut (the _B variants) or serialize a one-order list directly (the _N variants).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using UnityEngine;

public static class Client
{
    public static Thread MainRecv_Thread = null;
    public static Thread Resend_Thread=null;
    public static Thread Ping_Thread=null;
    public static UdpClient Client_S = null;
    public static IPAddress localIP = null;
    public static IPEndPoint local=null;
    public static int localport;
    /// <summary>
    /// The server address comes from GameInit.Instance.Match when this class is first touched.
    /// Serverip, PingServer and SetServerip differ only in port.
    /// </summary>
    public static IPAddress  IPA= IPAddress.Parse(GameInit.Instance.Match);
    public static IPEndPoint Serverip = new IPEndPoint(IPA, 11000);
    public static IPEndPoint SyncIp;
    public static IPEndPoint selfip;
    static ThreadStart lm;
    static ThreadStart ln;
    static ThreadStart lo;
    public static IPEndPoint tarip=null;
    public static bool network = false;
    public static Datapanel PingPanel;
    public static DateTime TimeSyncStart;

    public static IPEndPoint PingServer = new IPEndPoint(IPA, 10001);
    public static IPEndPoint SubPingServer;
    public static bool PingMain = true;
    public static IPEndPoint CurrentPingServer { get { return PingMain ? PingServer : SubPingServer; } }
    /// <summary>
    /// Challenge selects port 11000 and Group selects port 13000. Any other mode leaves Serverip as
    /// it was.
    /// </summary>
    public static void SetServerip(FightMode fm)
    {
        switch (fm)
        {

            case FightMode.Challenge:
                Serverip = new IPEndPoint(IPA, 11000);
                break;
            case FightMode.Group:
                Serverip = new IPEndPoint(IPA, 13000);
                break;
        }
    }

    public static LostConnectPanel LostConnectPanel;

    public static void InitSocket()
    {
        // A running set of threads is stopped first: isQuit is raised, then a 200 ms pause gives
        // the loops time to see it before the socket is replaced.
        if(!isQuit)
        {
            isQuit = true;
            Thread.Sleep(200);
        }
         
        
        network =true;
        
        selfip = new IPEndPoint(IPAddress.Any, 0);
        if (Client_S != null)
        {
            Client_S.Close();
        }
        try
        {
            System.Random r = new System.Random();
            // The first port tried lies between 12345 and 19344. If binding fails, the next port
            // up is tried until one works, so a draw of 100 tries 12445, then 12446, and so on.
            int P = 12345 + r.Next(0, 7000);
            bool Isfound = false;
            while(Isfound==false)
            {
                try
                {
                    Client_S = new UdpClient(P);
                    Isfound = true;
                }
                catch(Exception e)
                {
                    P++;
                }
            }

        }
        catch(Exception e)
        {
            Debug.Log(e);
        }




        localIP = null;
        CrossScene.Tar = null;
        try
        {
            OM.OrderDic = new Dictionary<IPEndPoint, OrderManager.OrderGroup>();
            // isQuit must be cleared before the threads start, because each loop checks it on
            // entry and would otherwise exit at once.
            isQuit = false;
            MainRecv_Thread = new Thread(MainReceiving);

            Resend_Thread = new Thread(Resending);
            MainRecv_Thread.Start();
            Resend_Thread.Start();
            Ping_Thread = new Thread(Pinging);
            Ping_Thread.Start();


        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }



    }
    public static void Pinging()
    {
        while(!isQuit)
        {
            TimeSync();
            // The delay grows with the square of Define.XTime.SpanList.Count. A count of 4 gives
            // 50 + 38 = 88 ms, and a count of 10 gives 50 + 237 = 287 ms.
            Thread.Sleep(50+(int)(2.375* System.Math.Pow(Define.XTime.SpanList.Count, 2)));
        }
    }
    public static void TimeSync()
    {
        if (Client_S != null)
        {
            // TimeSyncStart records when this ping left, and the ping goes out through the
            // untracked _N path.
            TimeSyncStart = DateTime.Now;
            SendCorder_N(CurrentPingServer, Corder.Ping, null);
            // The lost-connection flag is raised only when every condition holds: no time sync for
            // over 8 s, the game is not loading, CrossScene allows losing the net, over 15 s since
            // MainStart, a panel is registered, and over 10 s since the game started.
            if ((DateTime.Now - ProcessMine.LastTimeSync).TotalSeconds > 8 &&
                CrossScene.GameState != MatchState.Loading &&
                CrossScene.Abletolostnet)
            {
                if ((Define.XTime.Now- CrossScene.MainStart).TotalSeconds>15)
                {
                    if(LostConnectPanel!=null)
                    {
                        if(( DateTime.Now-Loading.GameStart).TotalSeconds>10)
                        {
                            // Only a flag is set, because this runs on the ping thread; the
                            // panel's Update applies it on the main thread, where Unity objects
                            // may be changed.
                            LostConnectPanel.active = true;
                        }
     
                    }     
                }                   
            }           
        }

    }

    public static Define.MsgPair tempmsg=new Define.MsgPair();
    public static bool isQuit=false;
    public static void ProcessOrders(byte[] msg,IPEndPoint ip)
    {

        TempOrder = Define.DataZip.DeSerialize<List<Order>>(msg);
        List<Order> support = null;
        ACK ack = null;
        try
        {
            // OM decides which orders in the batch to dispatch and builds the ACK to send back.
            support = OM.ProcessOrders(ip, TempOrder, out ack);
        }
        catch(Exception e)
        {
            UnityEngine.Debug.Log(e);
        }
        // A packet that is itself an ACK is not acknowledged, which keeps the two sides from
        // bouncing ACKs forever.
        if(!IsACK(TempOrder))
        {
            ProcessMine.SendBack(ip, ack);
        }
        if(support.Count>0)
        {
            for (int i = 0; i < support.Count; i++)
            {
               if(support[i]!=null)
                {
                    ProcessMine.ProcessOrder(ip, support[i]);
                }
            }
        }
    }
    public static bool IsACK(List<Order> orders)
    {

        // An ACK packet is recognised as a single order whose Index is null.
        return (orders.Count == 1 && orders[0].Index == null);
    }
    public static void Send(IPEndPoint ip, byte[] msg)
    {
        try
        {
            // Send errors are logged and never rethrown, so callers on any thread keep running.
            // OutCount and OutSum track packets and bytes sent.
            Client_S.Send(msg, msg.Length, ip);
            OutCount++;
            OutSum += msg.Length;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
    public static void Send(IPEndPoint ip, List<Order> orders)
    {
        Send(ip,Define.DataZip.Serialize(orders));
    }
    public static void Send_B(IPEndPoint ip, Order order)
    {
        Send(ip, OM.SendOut(ip, order, false));
    }
    public static void Send_N(IPEndPoint ip, Order order)
    {
        Send(ip, new List<Order>() { order });
    }
    public static void SendCorder_B(IPEndPoint ip,Corder order,byte[] msg)
    {
        Send_B(ip, new Order(order, msg));
    }
    public static void SendCorder_N(IPEndPoint ip, Corder order, byte[] msg)
    {
        Send_N(ip, new Order(order, msg));
    }
    public static void Sync_S(List<Define.SyncInfo> info,bool back=true)
    {
        // The sync data is wrapped with the room ID and the player's UID. back chooses between the
        // _B path and the plain _N path to SyncIp.
        Define.CtoS ctos = new Define.CtoS
        {
            RoomID = CrossScene.RoomID,
            Onlycode = CrossScene.AllInfo.UID,
            Info = info
        };
        byte[] msg = Define.DataZip.Serialize(ctos);
        if (!back)
        {
            SendCorder_N(SyncIp, Corder.SyncInfo, msg);
        }
        else
        {
            SendCorder_B(SyncIp, Corder.SyncInfo, msg);
        }
    }
    public static bool xx;
    public static long InCount = 0;
    public static long InSum = 0;
    public static long OutCount = 0;
    public static long OutSum = 0;
    public static DateTime start;

    public static void MainReceiving()
    {
        start = DateTime.Now;
        try
        {
            // One ping goes out before the first receive so that time sync starts at once.
            TimeSync();
            while (!isQuit)
            {

                byte[] msg = new byte[8*1024];
                try
                {
                    msg = Client_S.Receive(ref tempmsg.ip);
                    InCount++;
                    InSum += msg.Length;

                }
                catch(Exception ex)
                {
                    // SocketException is ignored quietly, while other receive errors are logged.
                    // Either way the loop continues and checks isQuit again.
                    switch (ex.GetType().Name)
                    {
                        case "SocketException":
                            break;
                        default:
                            Debug.Log(ex);
                            Debug.Log(ex.Message);
                            Debug.Log(ex.Data);
                            break ;

                    }

                    continue;
                }
                try
                {
                    if(msg.Length>0)
                    {
                        ProcessOrders(msg, tempmsg.ip);
                    }

                }
                catch (Exception e)
                {

                    // Logging is forced on just long enough to report a processing error, then
                    // restored to its previous setting.
                    bool logenabled = Debug.logger.logEnabled;
                    Debug.logger.logEnabled = true;
                    Debug.Log(e);
                    Debug.logger.logEnabled = logenabled;
                }


            }
        }
        catch(Exception Host)
        {
            Debug.Log(Host);
          
          
        }
    }
    public static void Resending()
    {
        int Total=0;
        while(!isQuit)
        {         
            foreach(var key in OM.OrderDic.Keys)
            {
                if(OM.OrderDic.TryGetValue(key, out OrderManager.OrderGroup og))
                {
                    
                  // Resends reports whether this group has packets due to go out again, and
                  // returns them in packs.
                  if(og.Resends(out List<Order> packs))
                    {
                        if(isQuit)
                        {
                            break;
                        }
                        Debug.Log(isQuit + "重发" + key + "Current:" + og.OutCurrent+ Define.Json.GetJson(packs));
                        Send(key, packs);
                    }
                }
            }
            Total++;
            // Every 101 passes, about every ten seconds at the 100 ms pause, OM.Clean is called
            // and the counter restarts.
            if(Total>100)
            {
                OM.Clean();
                Total = 0;
            }
            Thread.Sleep(100);  
            
        }
    }
    /// <summary>
    /// Under a lock, Net_out.OrderList is kept to at most 11 keys: the oldest key is dropped once
    /// the count exceeds 10, and a key is added only if it is absent.
    /// </summary>
    public static void RemoveResend(int key)
    {
        lock (Net_out.OrderList)
        {
            if (Net_out.OrderList.Count > 10)
            {
                Net_out.OrderList.RemoveAt(0);
            }
            if (!Net_out.OrderList.Contains(key))
            {
                Net_out.OrderList.Add(key);
            }
        }
    }

    public static OrderManager OM = new OrderManager();

    /// <summary>
    /// This holds the batch most recently deserialized by the receive thread.
    /// </summary>
    public static List<Order> TempOrder = new List<Order>();

 


}
