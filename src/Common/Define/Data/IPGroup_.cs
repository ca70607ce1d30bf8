/*
 * JSON form of IPGroup with one-letter property names; each endpoint is converted through
 * IPEndPoint_, and null endpoints stay null in both directions.
 */
using System.Net;
using Newtonsoft.Json;

namespace Define
{
    public class IPGroup_
    {
        [JsonProperty("N")]
        public IPEndPoint_ NetIP;
        [JsonProperty("P")]
        public IPEndPoint_ P2P_Net;
        [JsonProperty("L")]
        public IPEndPoint_ P2P_Local;
        public IPGroup_() { }
        public IPGroup_(IPGroup IPG)
        {
            NetIP = IPGroup.GetStr(IPG.NetIP);
            P2P_Net = IPGroup.GetStr(IPG.P2P_Net);
            P2P_Local = IPGroup.GetStr(IPG.P2P_Local);
        }
        /// <summary>
        /// Used by the IPGroup constructor; a non-null value still throws on an unparsable address.
        /// </summary>
        public static IPEndPoint GetIP(IPEndPoint_ IP)
        {
            if (IP == null)
            {
                return null;
            }
            return IP.GetIPEP();
        }
    }
}
