/*
 * Pairs a raw message buffer with an endpoint; the copy constructor shares both references instead
 * of cloning the byte array.
 */
using System.Net;

namespace Define
{
    public class MsgPair
    {
        public byte[] Msg;
        public IPEndPoint ip;
        public MsgPair() { }
        public MsgPair(byte[] msg, IPEndPoint ip_)
        {
            this.Msg = msg;
            this.ip = ip_;
        }
        public MsgPair(MsgPair a)
        {
            this.Msg = a.Msg;
            this.ip = a.ip;
        }
    }
}
