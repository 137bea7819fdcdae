/*
 * Holds one string as read-only event data; it is a plain class and does not derive from
 * EventArgs.
 */
using System;
using Crestron.SimplSharp;
using Crestron.SimplSharpPro;
using Crestron.SimplSharpPro.Diagnostics;

namespace ZENLETIX {
    namespace ConfigurationSuiteLite {
        namespace Library {
            namespace Events {
                #region StringEventArgs
                public class StringEventArgs
                {
                    public string Payload { get; private set; }

                    public StringEventArgs()
                    {
                        // Defaults to an empty string rather than null.
                        Payload = String.Empty;
                    }

                    public StringEventArgs(string payload)
                    {
                        // Stored as given, so a null argument leaves Payload null.
                        Payload = payload;
                    }
                }
                #endregion
            }
        }
    }
}
