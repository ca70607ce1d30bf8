/*
 * Finds a free local port by checking candidates from 5000 up against the ports the operating
 * system reports as taken by TCP listeners, UDP listeners and open TCP connections.
 * GetFirstAvailablePort asks PortIsAvailable about each candidate, and PortIsAvailable takes a
 * fresh snapshot from PortIsUsed on every call.
 */
using System.Collections.Generic;
using System.Collections;
using System.Net;
using System.Net.NetworkInformation;

namespace Define
{
    public class Port
    {
        public IPEndPoint ip;
        //获取第一个可用端口
        static public int GetFirstAvailablePort()
        {
            int MAX_PORT = 6000;
            int BEGIN_PORT = 5000;
            // The upper bound is exclusive, so 5999 is the last port tried.
            for (int i = BEGIN_PORT; i < MAX_PORT; i++)
            {
                if (PortIsAvailable(i)) return i;
            }
            // A return of -1 means every port from 5000 to 5999 was in use.
            return -1;
        }
        //获取操作系统已用的端口号
        static public IList PortIsUsed()
        {
            //获取本地计算机的网络连接和通信统计数据的信息
            IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();

            //返回本地计算机上的所有Tcp监听程序
            IPEndPoint[] ipsTCP = ipGlobalProperties.GetActiveTcpListeners();

            //返回本地计算机上的所有UDP监听程序
            IPEndPoint[] ipsUDP = ipGlobalProperties.GetActiveUdpListeners();

            //返回本地计算机上的Internet协议版本4(IPV4 传输控制协议(TCP)连接的信息。
            TcpConnectionInformation[] tcpConnInfoArray = ipGlobalProperties.GetActiveTcpConnections();
            IList allPorts = new ArrayList();

            foreach (IPEndPoint ep in ipsTCP) allPorts.Add(ep.Port);
            foreach (IPEndPoint ep in ipsUDP) allPorts.Add(ep.Port);
            // The same port may be added more than once, which does not matter for the membership
            // test.
            foreach (TcpConnectionInformation conn in tcpConnInfoArray) allPorts.Add(conn.LocalEndPoint.Port);

            return allPorts;
        }
        //检查指定端口是否已用
        static public bool PortIsAvailable(int port)
        {
            bool isAvailable = true;
            IList usedPort = PortIsUsed();
            // The loop stops at the first match, so duplicate entries do not change the result.
            foreach (int p in usedPort)
            {
                if (p == port)
                {
                    isAvailable = false; break;
                }
            }
            return isAvailable;
        }

    }
}
