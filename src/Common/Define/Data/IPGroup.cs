/*
 * Holds three endpoints and converts to and from the string-based IPGroup_, passing null endpoints
 * through as null in each field.
 */
using System.Net;

namespace Define
{
    public class IPGroup
    {
        public IPEndPoint NetIP;
        public IPEndPoint P2P_Net;
        public IPEndPoint P2P_Local;
        public IPGroup() { }
        public IPGroup(IPGroup_ IPG_)
        {
            NetIP = IPGroup_.GetIP(IPG_.NetIP);
            P2P_Net = IPGroup_.GetIP(IPG_.P2P_Net);
            P2P_Local = IPGroup_.GetIP(IPG_.P2P_Local);
        }
        public IPGroup(IPEndPoint Net, IPEndPoint P2P_N, IPEndPoint P2P_L)
        {
            NetIP = Net;
            P2P_Net = P2P_N;
            P2P_Local = P2P_L;
        }
        /// <summary>
        /// Null-tolerant helper used by IPGroup_ to turn each live endpoint into an IPEndPoint_.
        /// </summary>
        public static IPEndPoint_ GetStr(IPEndPoint IP)
        {
            if (IP == null)
            {
                return null;
            }
            return new IPEndPoint_(IP);
        }
    }
}
