using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace IxleNo
{
    public class WorkWthithIp
    {
        /// <summary>
        /// Returns the mask of the first IPv4 unicast entry, across all adapters, that equals the
        /// given address. If none matches it throws ArgumentException, which GetBroadcastAddres
        /// catches.
        /// </summary>
        public static IPAddress GetSubnetMask(IPAddress address)
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (UnicastIPAddressInformation unicastIPAddressInformation in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Equals(unicastIPAddressInformation.Address))
                        {
                            return unicastIPAddressInformation.IPv4Mask;
                        }
                    }
                }
            }
            throw new ArgumentException(string.Format("Can't find subnetmask for IP address '{0}'", address));
        }

        public static IPAddress GetIpWithMask(byte[] ip, byte[] mask)
        {
            byte[] subnet = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                subnet[i] = ((byte)(ip[i] & mask[i]));
            }

            return new IPAddress(subnet);
        }

        public static IPAddress GetBroadcastAddres()
        {
            IPAddress IP = null;
            // Takes the first IPv4 address in the order the resolver returns them.
            IPAddress[] host = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (IPAddress hostIP in host)
            {
                if (hostIP.AddressFamily == AddressFamily.InterNetwork)
                {
                    IP = hostIP;
                    break;
                }
            }

            // If the host resolves to no IPv4 addresses, IP stays null and this line throws.
            byte[] ipByte = IP.GetAddressBytes();
            byte[] maskByte;
            try
            {
                maskByte = GetSubnetMask(IP).GetAddressBytes();
            }
            catch (ArgumentException)
            {
                maskByte = new byte[] { 255, 255, 255, 0 };
            }
            for (int i = 0; i < 4; i++)
            {
                ipByte[i] = (byte)(ipByte[i] | ~maskByte[i]);
            }

            return new IPAddress(ipByte);
        }

        /// <summary>
        /// Returns the first address resolved for the host name, which may be IPv6, or null when
        /// the host resolves to no addresses.
        /// </summary>
        public static IPAddress GetIPAddress()
        {
            IPAddress IP = null;
            IPAddress[] host = Dns.GetHostAddresses(Dns.GetHostName());
            foreach (IPAddress hostIp in host)
            {
                IP = hostIp;
                break;
            }

            return IP;
        }
    }
}
