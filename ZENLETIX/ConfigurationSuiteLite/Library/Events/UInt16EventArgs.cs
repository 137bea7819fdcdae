/*
 * Wraps a single UInt16 as event data, read-only once constructed.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharpPro;
using Crestron.SimplSharpPro.Diagnostics;

namespace ZENLETIX {
    namespace ConfigurationSuiteLite {
        namespace Library {
            namespace Events {
                #region UInt16EventArgs
                public class UInt16EventArgs : EventArgs
                {
                    public UInt16 Payload { get; private set; }

                    public UInt16EventArgs()
                    {
                        // The default of 0 is the same as an explicit payload of 0, so handlers
                        // cannot tell the two apart.
                        Payload = 0;
                    }

                    public UInt16EventArgs(UInt16 payload)
                    {
                        Payload = payload;
                    }
                }
                #endregion
            }
        }
    }
}
