// Stand-in for the Crestron control processor's SIMPL# runtime (Crestron.SimplSharp): locks, timers,
// events, the console, the error log and the program status event, over System.Threading and the
// console of this machine.
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    public class CCriticalSection
    {
        private readonly object gate = new object();

        public void Enter() { Monitor.Enter(gate); }

        public void Leave()
        {
            if (Monitor.IsEntered(gate)) Monitor.Exit(gate);
        }
    }

    public delegate void CTimerCallbackFunction(object userSpecific);

    /// <summary>A one-shot timer: the callback runs once, dueTime milliseconds after creation.</summary>
    public class CTimer : IDisposable
    {
        private readonly Timer timer;

        public CTimer(CTimerCallbackFunction callbackFunction, long dueTime)
        {
            timer = new Timer(state => callbackFunction(null), null, dueTime, Timeout.Infinite);
        }

        public void Stop() { timer.Change(Timeout.Infinite, Timeout.Infinite); }

        public void Dispose() { timer.Dispose(); }
    }

    public static class ErrorLog
    {
        public static void Exception(string message, Exception ex)
        {
            Console.Error.WriteLine("Error: {0}: {1}", message, ex);
        }
    }

    public static class CrestronConsole
    {
        public static void PrintLine(string message, params object[] args)
        {
            Console.WriteLine(args.Length == 0 ? message : string.Format(message, args));
        }
    }

    public enum eProgramStatusEventType { Stopping, Paused, Resumed }

    public delegate void ProgramStatusEventHandler(eProgramStatusEventType programEventType);

    public static class CrestronEnvironment
    {
        public static event ProgramStatusEventHandler ProgramStatusEventHandler;

        /// <summary>Raised by the host when the program changes state; a stopped program keeps no listeners.</summary>
        internal static void RaiseProgramStatus(eProgramStatusEventType type)
        {
            var handlers = ProgramStatusEventHandler;
            if (type == eProgramStatusEventType.Stopping) ProgramStatusEventHandler = null;
            if (handlers != null) handlers(type);
        }
    }

    public class CEvent
    {
        private readonly EventWaitHandle handle = new EventWaitHandle(false, EventResetMode.AutoReset);

        public bool Set() { return handle.Set(); }

        public bool Reset() { return handle.Reset(); }

        public bool Wait(int timeOutInMs) { return handle.WaitOne(timeOutInMs); }

        public void Close() { handle.Close(); }
    }

    public class CMutex
    {
        private readonly Mutex mutex = new Mutex();

        public bool WaitForMutex() { return mutex.WaitOne(); }

        public void ReleaseMutex() { mutex.ReleaseMutex(); }

        public void Close() { mutex.Close(); }
    }
}

// The SIMPL# Pro namespaces the user modules import; nothing in them is called.
namespace Crestron.SimplSharpPro { internal static class Namespace { } }
namespace Crestron.SimplSharpPro.CrestronThread { internal static class Namespace { } }
namespace Crestron.SimplSharpPro.Diagnostics { internal static class Namespace { } }
namespace Crestron.SimplSharpPro.DeviceSupport { internal static class Namespace { } }
namespace Crestron.SimplSharpPro.UI { internal static class Namespace { } }
namespace Crestron.SimplSharpPro.Keypads { internal static class Namespace { } }
namespace Crestron.SimplSharpPro.DM.Cards { internal static class Namespace { } }
namespace Crestron.SimplSharpPro.EthernetCommunication { internal static class Namespace { } }
