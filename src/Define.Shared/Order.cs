/*
 * A reliable-delivery envelope for client–server messages. Index is the sequence number, BackIndex
 * and Last32 acknowledge received messages, Client or Server holds the command, and Bytes holds
 * the payload. The constructors build a pure acknowledgement, a command with or without a
 * piggybacked acknowledgement, or a server command. IsACK recognises acknowledgement-only orders,
 * NewOrder copies the content without the acknowledgement, and Back exposes the acknowledgement as
 * an ACK object.
 */
using System;
using ProtoBuf;
[ProtoContract]
public class Order
{
    ////strong lined ACK info
    [ProtoMember(1)]
    public int? Index;
    [ProtoMember(2)]
    public int? BackIndex;
    [ProtoMember(3)]
    public int? Last32;
    //the json sended by the client.
    //当CORder为空和SORder不为空的时候，这个表示消息体已经被发出去，不再需要每次重传此消息体
    [ProtoMember(4)]
    public Corder? Client;
    //the json sended by the server.
	//当序列号index为空的时候，SORder与CORder均为空的话，也表示此消息不用再重传
    [ProtoMember(5)]
    public Sorder? Server;
    //whatever the json is you need.
    [ProtoMember(6)]
    public byte[] Bytes;
    public Order()
    {
    }
    /// <summary>
    /// the order use of ACKing
    /// </summary>
    /// <param name="ack"></param>
    public Order(ACK ack)
    {
        // Index, Client, Server and Bytes stay null, which is exactly the shape IsACK tests for.
        BackIndex = ack.Current;
        Last32 = ack.Last;
    }

    public Order(Corder client,byte[] bytes)
    {
        Client = client;
        Bytes = bytes;
    }

    public Order(Corder client, byte[] bytes,ACK ack)
    {
        Client = client;
        Bytes = bytes;
        BackIndex = ack.Current;
        Last32 = ack.Last;
    }
    public Order(Sorder server,byte[] bytes)
    {
        Server = server;
        Bytes = bytes;
    }
    public Order NewOrder()
    {
        // BackIndex and Last32 are left out, so the copy carries the message content only.
        // UpdateACK can then attach the current acknowledgement.
        return new Order() {Index=this.Index,Client=this.Client,Server=this.Server,Bytes=this.Bytes };
    }

    [ProtoIgnore]
    public bool IsACK
    {
        get
        {
            return (this.Index == null && this.BackIndex != null && Last32 != null && this.Client == null && this.Server == null && this.Bytes == null);
        }
    }

    public void UpdateACK(ACK ack)
    {
        BackIndex = ack.Current;
        Last32=ack.Last;
    }
    [ProtoIgnore]
    ACK Back_;
    /// <summary>
    /// 它为客户端或服务器应答的结果,应答数据可以放在ack.bytes中.
    /// </summary>
    [ProtoIgnore]
    public ACK Back
    {
        // The ACK is built once and cached in Back_. A later UpdateACK changes BackIndex and
        // Last32 but not an ACK that has already been cached.
        get
        {
            if(this.Back_ != null)
            {
                return this.Back_;
            }
            else if (BackIndex!=null)
            {
                // Last32 must be set whenever BackIndex is; casting a null Last32 to int throws.
                Back_ = new ACK() { Current = (int)BackIndex, Last = (int)Last32 };
                return this.Back_;
            }
            else
            {
                return null;
            }
        }
    }
}
/// <summary>
/// A string–integer pair payload; GetBytes serializes it with DataZip.
/// </summary>
[ProtoContract]
public class Pair
{
    [ProtoMember(1)]
    public string Str;
    [ProtoMember(2)]
    public int Int;
    public Pair()
    {

    }
    public Pair(int intt, string str)
    {
        this.Int = intt;
        this.Str = str;
    }
    public Byte[] GetBytes()
    {
        return Define.DataZip.Serialize(this);
    }
}
/// <summary>
/// A long–integer pair payload, serialized the same way as Pair.
/// </summary>
[ProtoContract]
public class Nums
{
    [ProtoMember(1)]
    public long Lon;
    [ProtoMember(2)]
    public int Int;
    public Nums()
    {

    }
    public Nums(int intt, long lon)
    {
        this.Int = intt;
        this.Lon = lon;
    }
    public Byte[] GetBytes()
    {
        return Define.DataZip.Serialize(this);
    }
}
