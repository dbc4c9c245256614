/*
 * Blocks the calling thread for the given number of milliseconds using a winmm multimedia timer
 * that signals a shared event.
 */
using System.Runtime.InteropServices;
using System.Threading;

namespace CyvaVan.Common.Shared.Utils
{
    public static class PrecisionDelay
    {
        public delegate void TimerEventHandler(uint id, uint msg, ref uint userCtx, uint rsv1, uint rsv2);

        /// <summary>
        /// The static field keeps the delegate passed to native code reachable, so it is not
        /// collected while the timer can still call it.
        /// </summary>
        static TimerEventHandler cbHandler;
        internal static ManualResetEvent resetEvent = new ManualResetEvent(false);

        [DllImport("winmm.dll", SetLastError = true)]
        static extern uint timeSetEvent(uint msDelay, uint msResolution, TimerEventHandler handler,
                ref uint userCtx, uint eventType);

        [DllImport("winmm.dll", SetLastError = true)]
        static extern void timeKillEvent(uint uTimerID);

        public static void Wait(uint delay)
        {
            uint userCtx = 0;
            uint msResolution = delay;
            uint msDelay = delay;

            if (cbHandler == null)
                cbHandler = new TimerEventHandler(Callback);

            // Event type 0 requests a one-shot timer. An id of 0 means no timer was created, and
            // Wait then returns at once without delaying.
            uint id = timeSetEvent(msDelay, msResolution, cbHandler, ref userCtx, 0);
            if (id == 0)
                return;
            resetEvent.WaitOne();

            timeKillEvent(id);
            // Clears the signal so the next Wait blocks again.
            resetEvent.Reset();
        }

        private static void Callback(uint id, uint msg, ref uint userCtx, uint rsv1, uint rsv2)
        {
            resetEvent.Set();
        }
    }
}
