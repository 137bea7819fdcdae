/*
 * Wraps a single Int16 as event data whose value is fixed at construction.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharpPro;
using Crestron.SimplSharpPro.Diagnostics;

namespace ZENLETIX {
    namespace ConfigurationSuiteLite {
        namespace Library {
            namespace Events {
                #region Int16EventArgs
                public class Int16EventArgs : EventArgs
                {
                    public Int16 Payload { get; private set; }

                    public Int16EventArgs()
                    {
                        // The parameterless form stores Int16.MinValue (-32768), not 0, so a
                        // default instance differs from one built with a payload of 0.
                        Payload = Int16.MinValue;
                    }

                    public Int16EventArgs(Int16 payload)
                    {
                        Payload = payload;
                    }
                }
                #endregion
            }
        }
    }
}
