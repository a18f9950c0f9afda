// Stand-in for the Crestron control processor's runtime (Crestron.SimplSharp): only what the module calls.
using System.Threading;

namespace Crestron.SimplSharp
{
    /// <summary>
    /// Empty here, unlike Crestron's CCriticalSection, which offers Enter, Leave and TryEnter.
    /// </summary>
    public class CCriticalSection
    {
    }

    public class CEvent
    {
        readonly AutoResetEvent handle = new AutoResetEvent(false);

        public bool Set() { return handle.Set(); }
        public bool Reset() { return handle.Reset(); }
        public bool Wait(int timeOutInMs) { return handle.WaitOne(timeOutInMs); }
        public void Close() { handle.Close(); }
    }

    public class CMutex
    {
        readonly Mutex handle = new Mutex();

        public bool WaitForMutex() { return handle.WaitOne(); }
        public void ReleaseMutex() { handle.ReleaseMutex(); }
        public void Close() { handle.Close(); }
    }
}
