using System;

namespace PelraRio
{
    /// <summary>
    /// Web Config Submit Event Object (C# Project)
    /// </summary>
    public class SubmitEventArgs : EventArgs
    {
        public SubmitEventArgs()
        {
        }

        public SubmitEventArgs(ushort payload)
        {
            Payload = payload;
        }

        public ushort Payload { get; set; }
    }

    /// <summary>
    /// Web Config Debug Message Event Object (C# Project)
    /// </summary>
    public class DebugEventArgs : EventArgs
    {
        public DebugEventArgs()
        {
        }

        public DebugEventArgs(string payload)
        {
            Payload = payload;
        }

        public string Payload { get; set; }
    }
}
