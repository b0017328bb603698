// Stand-in for SnmpSharpNet (not served here): the SNMP IpAddress value, also the agent address handed to UdpTarget.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace SnmpSharpNet
{
    public class IpAddress : AsnType
    {
        private readonly byte[] _address;

        /// <summary>Takes a dotted IPv4 address or a host name, which is resolved to its first IPv4 address.</summary>
        public IpAddress(string value)
        {
            IPAddress address;
            if (!IPAddress.TryParse(value, out address))
            {
                address = Dns.GetHostAddresses(value).First(a => a.AddressFamily == AddressFamily.InterNetwork);
            }
            Type = SnmpConstants.SMI_IPADDRESS;
            _address = address.GetAddressBytes();
        }

        internal IpAddress(byte[] address)
        {
            if (address.Length != 4)
            {
                throw new FormatException("SNMP: an IpAddress has four bytes");
            }
            Type = SnmpConstants.SMI_IPADDRESS;
            _address = address;
        }

        public static explicit operator IPAddress(IpAddress value)
        {
            return new IPAddress(value._address);
        }

        internal override byte[] EncodeContent()
        {
            return _address;
        }

        public override string ToString()
        {
            return new IPAddress(_address).ToString();
        }
    }
}
