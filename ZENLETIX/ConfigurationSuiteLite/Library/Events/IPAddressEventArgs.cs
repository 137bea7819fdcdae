/*
 * Carries an IP address and port as a read-only pair. The pair is either empty defaults or copied
 * from an IPAddressValue. Unlike the numeric argument classes, it does not derive from EventArgs.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharpPro;
using Crestron.SimplSharpPro.Diagnostics;

namespace ZENLETIX.ConfigurationSuiteLite.Library.Events
{
    #region IPAddressEventArgs

    public class IPAddressEventArgs
    {
        public string IPAddress { get; private set; }

        public ushort IPPort { get; private set; }

        public IPAddressEventArgs()
        {
            IPAddress = String.Empty;
            IPPort    = 0;
        }

        public IPAddressEventArgs(AlvaTia.Data.IPAddressValue payload)
        {
            // A null payload throws NullReferenceException here.
            IPAddress = payload.IPAddress;
            IPPort    = payload.IPPort;
        }
    }

    #endregion
}
