/*
 * Handles orders from the match and battle servers, dispatching each by its Server code and
 * writing results into static state shared through CrossScene, Client, Net_in and XTime. The state
 * checks expect this order: OnlineCheck turns Matching into Confirming, BattleServer redirects the
 * client to the given server, GameInfo loads the start data and enters Loading, UpdateInfo applies
 * in-game sync, and GameEnd stores the result and returns to Idle. PingBack feeds TimeSync, which
 * estimates the clock offset to the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Define;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ProcessMine
{
    public static int ProcessSID = -1;
    public static float DelayTImeLimit = 0.2f;
    public static bool Gameend;
    public static GameObject panel;
    static IFormatProvider provider;
    /// <summary>
    /// Wraps a single acknowledgement in an order list and sends it to ip.
    /// </summary>
    public static void SendBack(IPEndPoint ip, ACK ack)
    {
        Client.Send(ip, new List<Order>() { new Order(ack) });
    }

    public static DateTime LastTimeSync;
    /// <summary>
    /// Orders with a null Server code are ignored; codes without a case fall through the switch
    /// with no effect.
    /// </summary>
    public static void ProcessOrder(IPEndPoint ip, Order order)
    {
        if (order.Server != null)
            switch (order.Server)
            {
                case Sorder.Nothing:
                    break;
                case Sorder.GameInfo:
                    GameInfo(order.Bytes, ip);
                    break;
                case Sorder.GameStart:
                    Client.OM.Reset(Client.Serverip);
                    GameStart();
                    break;
                case Sorder.PingBack:
                    PingBack(order.Bytes);
                    break;
                case Sorder.GameEnd:
                    GameEnd(order.Bytes); break;
                case Sorder.OnlineCheck:
                    OnlineCheck(order.Bytes);
                    break;
                case Sorder.CheckBack:
                    CheckBack();
                    break;
                case Sorder.SyncInfo:
                    UpdatePV(order.Bytes,ip);
                    break;
                case Sorder.BattleServer:
                    BattleServer(order.Bytes);
                    break;
                case Sorder.MatchAI:
                    MatchAI();
                    break;
                case Sorder.ConfirmingState:
                    ConfirmingState(order.Bytes);
                    break;
            }
    }

    public static void BattleServer(byte[] bytes)
    {
        // && binds tighter than ||, so this runs in Confirming, or in Matching only during a
        // single test.
        if (CrossScene.GameState == MatchState.Matching && CrossScene.IsSingleTest||CrossScene.GameState == MatchState.Confirming)
        {
            Debug.Log(CrossScene.GameState.ToString());
            // Payload: [0] is the server address as an int, [1] its sync port, [2] a value echoed
            // back with the player's UID; ping goes to the same address on port 10001.
            int[] ipStr = DataZip.DeSerialize<int[]>(bytes);
            Client.SyncIp = new IPEndPoint(ipStr[0].ToIPAddress(), ipStr[1]);
            Client.SubPingServer = new IPEndPoint(ipStr[0].ToIPAddress(), 10001);
            Client.PingMain = false;
            // Discards time-offset samples gathered against the previous server.
            ResetPing();
            Client.OM.Reset(Client.SyncIp);
            Client.SendCorder_B(Client.SyncIp, Corder.BattleServer, DataZip.Serialize(new Nums() { Int = ipStr[2], Lon = CrossScene.AllInfo.UID }));
            // The outgoing order list is replaced under lock, discarding anything queued before
            // the switch.
            lock (Net_out.OrderList)
            {
                Net_out.OrderList = new List<int>();
            }
            CrossScene.TempGGinfo = null;
        }
    }

    public static void ConfirmingState(byte[] msg)
    {
        CrossScene.Confirmingstate = DataZip.DeSerialize<string>(msg);
    }

    public static void MatchAI()
    {
        CrossScene.GameState = MatchState.AIConfirming;
    }
    public static void GameInfo(byte[] StartInfo, IPEndPoint ip)
    {

        // Accepted in Confirming with a payload, or in a single test not already in SingleTesting;
        // otherwise the start info is ignored.
        if (CrossScene.GameState == MatchState.Confirming && StartInfo != null || CrossScene.IsSingleTest && CrossScene.GameState != MatchState.SingleTesting)
        {
            GameStartInfo info = StartInfo.DeSerialize<GameStartInfo>();
            CrossScene.AIFight = info.AI;
            CrossScene.RoomID = info.RoomID;
            CrossScene.GameStart = info.StartTime.GetTime();
            // The local player's slot arrives with an empty name, so templeft always ends up as
            // the local player and tempright as the opponent, whichever side isLeft says.
            CrossScene.isLeft = string.IsNullOrEmpty(info.Playerlist[0].Name);
            CrossScene.templeft = info.Playerlist[CrossScene.isLeft ? 0 : 1];
            CrossScene.templeft.Name = CrossScene.AllInfo.Name;
            CrossScene.templeft.Fame = CrossScene.AllInfo.Honor;
            for (int i = 0; i < CrossScene.AllInfo.title.title.Count; i++)
            {
                CrossScene.templeft.Title += CrossScene.AllInfo.title.title[i];
            }
            CrossScene.templeft.IsTitleRandom = CrossScene.AllInfo.title.isRandom == 1;
            CrossScene.tempright = info.Playerlist[CrossScene.isLeft ? 1 : 0];
            // Both generators restart from the server-sent seeds, with the current value reset to
            // the seed.
            XRandom.RandomSeed = info.XSeed;
            XRandom.CurrentRandomNum = XRandom.RandomSeed;
            MRandom.RandomSeed = info.MSeed;
            MRandom.CurrentRandomNum = MRandom.RandomSeed;
            CrossScene.CurrentRoundIndex = 0;
            CrossScene.roundlist = info.roundlist;
            // With a single hero, two more copies of round 0 are added, each deserialized afresh
            // from StartInfo so they are separate objects; a one-round list becomes three rounds.
            if (CrossScene.templeft.Heros.Count == 1)
            {
                for (int i = 0; i < 2; i++)
                {
                    CrossScene.roundlist.Add(DataZip.DeSerialize<GameStartInfo>(StartInfo).roundlist[0]);
                }
            }
            for (int i = 0; i < CrossScene.roundlist.Count; i++)
            {
                // Round times are millisecond offsets from game start: Time 90000 starts the round
                // 90 seconds after GameStart.
                CrossScene.roundlist[i].StartTime = CrossScene.GameStart + TimeSpan.FromMilliseconds(CrossScene.roundlist[i].Time);
                CrossScene.roundlist[i].Left.round = CrossScene.roundlist[i];
                CrossScene.roundlist[i].Left.init();
                CrossScene.roundlist[i].Right.round = CrossScene.roundlist[i];
                CrossScene.roundlist[i].Right.init();
            }
            CrossScene.GameState = MatchState.Loading;
            Net_in.EndedRound = -1;
        }
    }

    public static void GameStart()
    {
        Loading.LED = true;
    }
    public static void PingBack(byte[] msg)
    {
        msg.Take(5).ToArray().GetTime();
        // The first five bytes carry the server time; an optional sixth byte sets Matchable when
        // it equals 1.
        TimeSync(msg.Take(5).ToArray().GetTime());
        if (msg.Length > 5)
            CrossScene.Matchable = msg[5] == 1;
    }
    public static void GameEnd(byte[] EndInfo)
    {
        Debug.Log("GameEnd");
        // The result is kept only for the current room, in the live GameController if one exists
        // or in TempGGinfo otherwise; the order cache, Idle state and socket reset happen for any
        // room.
        GGInfo info = EndInfo.DeSerialize<GGInfo>();
        if (GameController.Instance != null)
        {
            if (info.RoomID == CrossScene.RoomID)
            {
                GameController.Instance.gginfo = EndInfo.DeSerialize<GGInfo>();
            }
        }
        else
        {
            if (info.RoomID == CrossScene.RoomID)
            {
                CrossScene.TempGGinfo = EndInfo.DeSerialize<GGInfo>();
            }
        }
        Client.OM.OrderDic.Clear();
        CrossScene.GameState = MatchState.Idle;
        Client.InitSocket();
    }
    public static void OnlineCheck(byte[] msg)
    {
        Debug.Log("请求确认");
        // Only a matching client enters Confirming; in any other state the request and its hash
        // are ignored.
        if (CrossScene.GameState == MatchState.Matching)
        {
            CrossScene.GameState = MatchState.Confirming;
            CrossScene.ConfirmingHash = msg.DeSerialize<int>();
        }
    }

    public static void CheckBack()
    {
        CrossScene.OnlineCheckDelay = 99f;
    }

    public static void ForceQuit()
    {
        CrossScene.GameState = MatchState.Idle;
        CrossScene.BacktoMatch = true;
    }

    public static void BacktoMatch()
    {
        CrossScene.GameState = MatchState.Idle;
        CrossScene.BacktoMatch = true;
    }

    /// <summary>
    /// The class is not a MonoBehaviour, so a MonoBehaviour must start this coroutine; it waits
    /// delay seconds, then loads the Matching scene.
    /// </summary>
    public static IEnumerator BacktoMatchPage(float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene("Matching");
    }

    /// <summary>
    /// Strings shorter than three characters make Substring here and Remove below throw.
    /// </summary>
    public static string Head(string Msg)
    {
        return Msg.Substring(0, 3);
    }

    public static string Headoff(string Msg)
    {
        return Msg.Remove(0, 3);
    }

    public static void UpdatePV(byte[] msg,IPEndPoint ip)
    {
        List<UpdateInfo> list = null;
        // A batch that fails to deserialize is logged and dropped whole; otherwise updates apply
        // in list order.
        try
        {
            list  = DataZip.DeSerialize<List<UpdateInfo>>(msg);
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
        if (list == null)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            UpdateInfo(list[i]);
        }
    }


    public static void UpdateInfo(UpdateInfo info)
    {
        // IsLeft 0 denotes the left side, and isLegal is true when the update concerns the local
        // side: a left-side client receiving IsLeft 0 gets isLegal true and Self set to the left
        // BattleInfo.
        bool isLegal = (info.IsLeft == 0) == CrossScene.isLeft;
        BattleInfo Self = info.IsLeft == 0 ? CrossScene.CurrentRound.Left : CrossScene.CurrentRound.Right;
        // Only updates for the local side acknowledge a pending resend by its index.
        if (info.BackIndex != null && isLegal)
        {
            Client.RemoveResend((int)info.BackIndex);
        }

        // Each present field is applied in this fixed order; state fields are absorbed into Self,
        // events go to Net_in with isLegal.
        if (info.Tower != null)
        {
            Self.tower.Absorb(info.Tower);
        }
        if (info.Energy != null)
        {
            Self.energy.Absorb(info.Energy);
        }
        if (info.HitResult != null)
        {
            Net_in.Hit(isLegal, info.HitResult);
        }
        if (info.HpGroup != null)
        {
            Self.Absorb(info.HpGroup);
        }

        if (info.state != null)
        {
            Self.state.Absorb(info.state);
        }

        if (info.Wrath != null)
        {
            Self.wrath.Absorb(info.Wrath);
        }

        if (info.Fire != null)
        {

            Net_in.Fire(isLegal, info.Fire);
        }
        if (info.AimState != null)
        {
            Net_in.StartAim(isLegal, info.AimState);
        }
        // Aim values arrive scaled by 100 and are applied only for the opponent, as are emoji:
        // 4550 becomes 45.5.
        if (info.AimValue != null && !isLegal)
        {
            Net_in.AimValue(isLegal, (float)info.AimValue / 100);
        }
        if (info.ExchangeIndex != null)
        {
            Self.Exchange(info.ExchangeIndex);
            Net_in.Exchange(isLegal, (int)info.ExchangeIndex);
        }
        if (info.SkillState != null)
        {
            Net_in.CastSkill(isLegal, info.SkillState);
        }

        if (info.RoundResult != null)
        {
            Net_in.RoundEnd(info.RoundResult);
        }
        if (info.BonesList != null)
        {
            for (int i = 0; i < info.BonesList.Count; i++)
            {
                // Coins change for every bones entry whichever side it belongs to.
                CrossScene.CoinChange(info.BonesList[i].bones);
                Net_in.Bones(info.BonesList[i], isLegal);
            }
        }

        if (info.TowerBuff != null)
        {
            for (int i = 0; i < info.TowerBuff.Count; i++)
                Net_in.TowerBuff(info.TowerBuff[i]);
        }
        if (info.Emoji != null)
        {
            Debug.Log("emoji");
            if (!isLegal)
                Net_in.Emoji(isLegal, (int)info.Emoji);
        }

        if (info.Eff != null)
            Net_in.Eff(isLegal, info.Eff);

        if (info.Text != null)
            Net_in.Text(isLegal, info.Text);
        if (info.BulletScreen != null)
        {
            Net_in.BulletScreen(info.BulletScreen, isLegal);
        }
    }

    public static void TimeSync(DateTime Time)
    {
        LastTimeSync = DateTime.Now;
        DateTime Now = DateTime.Now;
        DateTime last = Time;
        // Ping is the round trip since Client.TimeSyncStart, and the server time is taken as
        // half-way: with an 80 ms round trip and server time T, the estimate is T plus 40 ms, and
        // its difference from local now is added to XTime.
        CrossScene.Ping = Now - Client.TimeSyncStart;
        TimeSpan timeSpan = new TimeSpan(CrossScene.Ping.Ticks / 2);
        last += timeSpan;
        if (Client.PingPanel != null)
        {
            Client.PingPanel.Temp = (int)CrossScene.Ping.TotalMilliseconds;
        }
        XTime.Add(last - Now);
        CrossScene.OnlineCheckDelay = 3;//已经确认在线了，不需要清空计数
    }

    public static void ResetPing()
    {
        XTime.SpanList = new List<TimeSpan>();
    }
}
