/*
 * Resolves a client IP address to a host name, which is accepted only when forward-confirmed: the
 * reverse DNS name must resolve back to the same address, and IPv4-mapped IPv6 forms are compared
 * as plain IPv4. An empty string means no usable name.
 */
using System.Net;
using System.Net.Sockets;

namespace Evrerel.Core.Common
{
    public class NetTools
    {
        //获取电脑名称
        public static string DetermineCompName(string IP)
        {
            // IPAddress.Parse throws on text that is not an address, and that exception is not
            // caught here.
            IPAddress myIP = IPAddress.Parse(IP);

            IPHostEntry ipHost;
            try
            {
                ipHost = Dns.GetHostEntry(myIP);
            }
            catch (SocketException)
            {
                //无反向解析记录时名称为空
                return string.Empty;
            }

            string hostName = ipHost.HostName;

            //名称需正向解析回同一地址才认可
            return ResolvesTo(hostName, myIP) ? hostName : string.Empty;
        }

        private static bool ResolvesTo(string hostName, IPAddress address)
        {
            var target = address.IsIPv4MappedToIPv6 ? address.MapToIPv4() : address;
            // A loopback caller's name is accepted without a forward lookup; a failed lookup
            // leaves the result false.
            if (IPAddress.IsLoopback(target))
            {
                return true;
            }
            try
            {
                foreach (var a in Dns.GetHostAddresses(hostName))
                {
                    var candidate = a.IsIPv4MappedToIPv6 ? a.MapToIPv4() : a;
                    if (candidate.Equals(target))
                    {
                        return true;
                    }
                }
            }
            catch (SocketException)
            {
            }
            return false;
        }
    }
}
