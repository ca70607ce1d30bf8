/*
 * Tracks numbered Order messages per remote endpoint so each side can acknowledge, resend and drop
 * duplicates, keeping one OrderGroup per IPEndPoint in OrderDic. Outgoing orders go through
 * SendOut. It numbers each order, attaches an ACK describing what has been received from that
 * peer, and keeps the order in a 32-slot resend window until the peer acknowledges it. Incoming
 * batches go through ProcessOrders, which applies the ACK carried by the last order and uses a
 * 32-bit received mask to reject repeats. Resends on a group returns unacknowledged orders once
 * Lag has passed, and Clean drops groups flagged for reset or silent for over 15 seconds.
 */
using System.Collections.Generic;
using System.Net;
using System.Linq;
using UnityEngine;
using System;
using Newtonsoft.Json;
using ProtoBuf;
using Define;
using PVPServer.share;

public class OrderManager
{
    public static IPAddress local=IPAddress.Parse("192.168.1.61");
    #region Property

    /// <summary>
    /// Holds one OrderGroup per peer endpoint. Groups are created on demand by ProcessOrders or
    /// SendOut and removed only by Clean; those three methods touch the dictionary under a lock on
    /// it.
    /// </summary>
    public Dictionary<IPEndPoint, OrderGroup> OrderDic = new Dictionary<IPEndPoint, OrderGroup>();

    #endregion

    #region Constructor

    public OrderManager()
    {

    }

    #endregion

    #region public method

    /// <summary>
    /// Returns the orders in this batch that are new to the peer's group, and outputs the ACK to
    /// send back. Orders without an Index always pass; indexed ones are filtered by
    /// OrderGroup.Check. An empty batch for an unknown peer creates no group and yields a null ack.
    /// </summary>
    public List<Order> ProcessOrders(IPEndPoint ip, List<Order> orders, out ACK ack)
    {
        OrderGroup group;
        List<Order> list = new List<Order>();
        lock (OrderDic)
        {
            try
            {
                if (!OrderDic.ContainsKey(ip))
                {
                    if (orders.Count > 0)
                    {
                        // A new group starts its outgoing counter at the Current value reported in
                        // the peer's ACK, so the next outgoing Index continues after it.
                        if (orders.Last().Back != null)
                            OrderDic.Add(ip, new OrderGroup(ip, orders.Last().Back.Current));
                        else
                            OrderDic.Add(ip, new OrderGroup(ip, 0));

                    }
                    else
                    {
                        ack = null;
                        return new List<Order>();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            group = OrderDic[ip];
        }

        if (orders.Count > 0)
        {
            // The ACK carried by the last order is applied before filtering, so resend slots the
            // peer has confirmed are cleared. Absorb also refreshes LastRecv and ignores a null
            // ACK.
            group.Absorb(orders.Last().Back);
            for (int i = 0; i < orders.Count; i++)
            {
                if (orders[i] != null)
                {
                    if (orders[i].Index != null)
                    {
                        if (group.Check((int)orders[i].Index))
                        {
                            list.Add(orders[i]);
                        }
                    }
                    else
                    {
                        list.Add(orders[i]);
                    }

                }
                else
                {
                    Debug.LogError("Order throw:Null");
                }
            }
        }
        ack = group.GenarateACK();

        return list;
    }

    /// <summary>
    /// Numbers the order, stamps the current receive ACK on it and queues it in the resend window.
    /// It returns just this order when single is true, otherwise every unacknowledged order, as
    /// built by GetOrders.
    /// </summary>
    public List<Order> SendOut(IPEndPoint ip, Order order, bool single = false)
    {
        OrderGroup group;
        lock (OrderDic)
        {
            if (!OrderDic.ContainsKey(ip))
            {
                OrderDic.Add(ip, new OrderGroup(ip, 0));
            }
            group = OrderDic[ip];
        }
        // Stamping LastSend here pushes the next automatic resend back by Lag milliseconds.
        group.LastSend = System.DateTime.Now;

        return group.RegistOrders(ref order, single);
    }

    /// <summary>
    /// Only flags the group; the group is actually removed on the next Clean call.
    /// </summary>
    public void Reset(IPEndPoint ip)
    {
        if (OrderDic.ContainsKey(ip))
        {
            OrderDic[ip].Reset = true;
        }
    }

    public void ResetAll()
    {
        foreach (var item in OrderDic.Values)
        {
            item.Reset = true;
        }
    }

    /// <summary>
    /// Applies an ACK that arrives outside an order batch. Unknown peers are ignored rather than
    /// given a new group.
    /// </summary>
    public void AbsorbACK(IPEndPoint ip, ACK ack)
    {
        if (!OrderDic.ContainsKey(ip)) return;
        OrderGroup group = OrderDic[ip];
        group.Absorb(ack);
    }

    /// <summary>
    /// Removal happens in a second pass because a Dictionary cannot be modified while its keys are
    /// being enumerated.
    /// </summary>
    public void Clean()
    {
        if (OrderDic.Count > 0)
        {
            List<IPEndPoint> RemoveList = new List<IPEndPoint>();
            lock (OrderDic)
            {
                foreach (var item in OrderDic.Keys)
                {
                    if (OrderDic[item].IsOutofTime || OrderDic[item].Reset)
                    {
                        RemoveList.Add(item);
                    }
                }
            }
            lock (OrderDic)
            {
                for (int i = 0; i < RemoveList.Count; i++)
                {
                    OrderDic.Remove(RemoveList[i]);
                }
            }

        }


    }

    #endregion

    #region Class

    #region  OrderGroup
    /// <summary>
    /// Per-peer sequencing state. On the incoming side, InCurrent is the highest Index received,
    /// and bit k of inLasts means index InCurrent-k was received. On the outgoing side, OutCurrent
    /// is the last Index assigned and ResendList slot i holds order OutCurrent-(31-i). Bit k of
    /// outLasts means order OutCurrent-k has been acknowledged.
    /// </summary>
    public class OrderGroup
    {
        #region Property

        public IPEndPoint IP;
        /// <summary>
        /// Starts at 2 with inLasts all ones, so Check treats an incoming index 1 as a fresh start.
        /// </summary>
        public int InCurrent = 2;
        public DateTime LastRecv;
        public int inLasts = -1;
        /// <summary>
        /// Milliseconds to wait after LastSend before Resends may fire; Resends recomputes it each
        /// time it sends.
        /// </summary>
        public int Lag = 300;

        public bool Reset;
        public int outLasts = -1;
        public DateTime LastSend;

        /// <summary>
        /// Always 32 entries, because RegistOrders appends one and removes the head. A null slot is
        /// empty or already acknowledged.
        /// </summary>
        public List<Order> ResendList = new List<Order>(new Order[32]);
        /// <summary>
        /// Counts incoming orders that Check rejected as duplicates.
        /// </summary>
        public int ValidCount = 0;
        public int OutCurrent;

        private List<Order> TempOrders;
        #endregion

        #region Method

        #region Constructor

        public OrderGroup(IPEndPoint ip, int current = 0)
        {
            this.IP = ip;
            LastRecv = System.DateTime.Now;
            OutCurrent = current;

        }

        #endregion

        public int GetNewID()
        {
            OutCurrent++;
            return OutCurrent;
        }

        /// <summary>
        /// Clears every ResendList slot whose order outLasts marks as acknowledged. The mask is
        /// rendered as a 32-character binary string, most significant bit first, so character i is
        /// bit 31-i and lines up with slot i. For example, bit 0 (order OutCurrent) is character
        /// 31, the newest slot.
        /// </summary>
        public void UpdateRL()
        {
            string binary = Convert.ToString(outLasts, 2);
            binary = new string('0', 32 - binary.Length) + binary;

            lock (ResendList)
            {
                for (int i = 0; i < 32; i++)
                {
                    if (binary[i] == '1')
                    {
                        try
                        {
                            ResendList[i] = null;
                        }
                        catch (Exception)
                        {
                            Debug.Log(Define.Json.GetJson(ResendList));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true and records the index if it is new, and false for a duplicate. An index of
        /// -1 bypasses tracking; an index of 1 after any other head restarts the window.
        /// </summary>
        public bool Check(int index)
        {
            if (index == -1)
                return true;
            if (index == 1 && InCurrent != 1)
            {
                LastRecv = System.DateTime.Now;
                InCurrent = 1; inLasts = -1;
                return true;
            }
            else
            {
                LastRecv = System.DateTime.Now;
            }
            // Ahead of the head, the mask slides by the gap and the new head is marked. For
            // example, with InCurrent 5, inLasts 0b1011 and index 7, the shift by 2 gives
            // 0b101100, OR 1 gives 0b101101, and InCurrent becomes 7. A gap of 32 or more resets
            // the mask to all ones.
            if (index > InCurrent)
            {
                int offset = index - InCurrent;
                if (offset < 32)
                {
                    inLasts = inLasts << offset;
                }
                else
                {
                    inLasts = -1;
                }
                inLasts = inLasts | 1;
                InCurrent = index;
                return true;
            }
            else if (index == InCurrent)
            {
                ValidCount++;
                return false;
            }
            else
            {
                // Behind the head but inside the window, let d = InCurrent - index. Character 31-d
                // of the padded string is bit d, so a set bit means a duplicate and a clear bit
                // gets set now.
                if (InCurrent - index < 32)
                {
                    string binary = Convert.ToString(inLasts, 2);
                    binary = new string('0', 32 - binary.Length) + binary;
                    if (binary[31 - InCurrent + index] == '1')
                    {
                        ValidCount++;
                        return false;
                    }
                    else
                    {
                        int add = 1 << InCurrent - index;

                        inLasts = inLasts | add;

                        return true;
                    }
                }
                else
                {
                    // More than 31 behind, the window restarts at this index with every bit marked
                    // as received.
                    LastRecv = System.DateTime.Now;
                    InCurrent = index;
                    inLasts = -1;

                    return true;
                }
            }
        }

        /// <summary>
        /// True when nothing has been received for more than 15 seconds; Clean then drops the
        /// group.
        /// </summary>
        public bool IsOutofTime
        {
            get
            {
                return (System.DateTime.Now - LastRecv).TotalSeconds > 15;
            }
        }

        public bool CanResend
        {
            get
            {
                return (System.DateTime.Now - LastSend).TotalMilliseconds > (Lag);
            }
        }

        /// <summary>
        /// Merges a peer's ACK into outLasts. ack.Last is relative to ack.Current, so it is shifted
        /// left by OutCurrent - ack.Current to line up with OutCurrent. For example, with
        /// OutCurrent 10, ack.Current 8 and Last 0b111, the result is 0b11100, marking orders 8, 7
        /// and 6. An ACK ahead of OutCurrent is ignored.
        /// </summary>
        public void Absorb(ACK ack)
        {
            LastRecv = System.DateTime.Now;
            if (ack != null)
            {
                if (OutCurrent >= ack.Current)
                {
                    int offset = OutCurrent - ack.Current;
                    outLasts = outLasts | ack.GetInt(offset);
                    UpdateRL();

                }
            }
        }

        public ACK GenarateACK()
        {
            return new ACK { Current = InCurrent, Last = inLasts };
        }

        /// <summary>
        /// When Single is true, returns only the newest slot as is. Otherwise each non-null slot is
        /// copied via NewOrder, oldest first. The last returned order gets a fresh ACK, so each
        /// send carries the current receive state.
        /// </summary>
        public List<Order> GetOrders(bool Single)
        {
            TempOrders = new List<Order>();
            lock (ResendList)
            {
                if (Single)
                {
                    TempOrders.Add(ResendList.Last());
                }
                else
                {
                    for (int i = 0; i < ResendList.Count; i++)
                    {
                        if (ResendList[i] != null)
                            TempOrders.Add(ResendList[i].NewOrder());
                    }
                }
            }

            if (TempOrders.Count > 0)
                TempOrders.Last().UpdateACK(GenarateACK());
            return TempOrders;
        }

        public List<Order> RegistOrders(ref Order order, bool Single = false)
        {
            order.Index = GetNewID();
            order.UpdateACK(GenarateACK());

            lock (ResendList)
            {
                ResendList.Add(order);
                ResendList.RemoveAt(0);
            }


            // Shifting moves every acknowledgement bit one position older to match the ResendList
            // shift, leaving bit 0 clear for the new unacknowledged order. UpdateRL then nulls
            // slots that were already acknowledged.
            outLasts = outLasts << 1;
            UpdateRL();
            return GetOrders(Single);
        }

        /// <summary>
        /// Returns all pending orders once Lag has elapsed since LastSend, then grows Lag with the
        /// backlog. For example, 5 pending orders give 360 + 5*20 = 460 ms.
        /// </summary>
        public bool Resends(out List<Order> orders)
        {
            if (CanResend)
            {
                orders = GetOrders(false);
                if (orders.Count > 0)
                {
                    Lag = 360 + (orders.Count) * 20;
                    LastSend = XTime.Now;
                    return true;
                }

            }
            orders = null;
            return false;

        }

        #endregion


    }
    #endregion

    #endregion
}

#region ACK

/// <summary>
/// Wire form of an acknowledgement: Current is the highest index received and Last is the received
/// mask relative to it. They are serialized as protobuf fields 1 and 2 and as JSON keys C and L.
/// </summary>
[ProtoContract]
public class ACK
{
    #region Construtor

    public ACK()
    {

    }

    #endregion

    #region Method

    /// <summary>
    /// Aligns Last to a head that is index positions newer. Offsets of 32 or more return 0, because
    /// C# masks int shift counts to 5 bits and Last &lt;&lt; 32 would return Last unchanged.
    /// </summary>
    public int GetInt(int index)
    {

        if (index < 32)
            return Last << index;

        return 0;
    }

    #endregion

    #region Property
    [JsonProperty("C"), ProtoMember(1)]
    public int Current;
    [JsonProperty("L"), ProtoMember(2)]
    public int Last;

    #endregion
}

#endregion
