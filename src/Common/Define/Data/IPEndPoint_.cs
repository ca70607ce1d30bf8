/*
 * Serializable form of an IPEndPoint as an address string and a port, with short JSON names and
 * protobuf tags, convertible both ways.
 */
using System.Net;
using Newtonsoft.Json;
using ProtoBuf;

namespace Define
{
    [ProtoContract]
    public class IPEndPoint_
    {
        [JsonProperty("AD")]
        [ProtoMember(1)]
        public string Address;
        [JsonProperty("PT")]
        [ProtoMember(2)]
        public int Port;
        public IPEndPoint_() { }
        public IPEndPoint_(IPEndPoint IPEP)
        {
            Address = IPEP.Address.ToString();
            Port = IPEP.Port;
        }
        public IPEndPoint GetIPEP()
        {
            // IPAddress.Parse throws when Address is null or is not a valid address.
            return new IPEndPoint(IPAddress.Parse(Address), Port);
        }
    }
}
