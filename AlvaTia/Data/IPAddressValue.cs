/*
 * Plain holder for an IP address string and a 16-bit port, which start as empty and 0.
 */
using System;

namespace AlvaTia.Data
{
    public class IPAddressValue
    {
        public IPAddressValue()
        {
            IPAddress = String.Empty;
            IPPort = 0;
        }

        public String IPAddress { get; set; }
        public UInt16 IPPort { get; set; }
    }
}
