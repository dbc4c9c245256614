/*
 * Cross-process lock built on a named one-slot semaphore, so only one holder at a time, whether it
 * reads or writes. AcquireLock blocks until the slot is free and returns a disposable that
 * releases it. Disposing the lock object disposes the semaphore handle.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace CyvaVan.Common.Shared.Utils
{
    public class GlobalReaderWriterLock : IDisposable
    {
        private readonly Semaphore globalLock;

        public GlobalReaderWriterLock(string name)
        {
            bool createdNew;
            // Grants the world SID full control so processes under other accounts can open the
            // same semaphore. The Global\ prefix makes the name visible across sessions.
            var everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            var rule = new SemaphoreAccessRule(everyone, SemaphoreRights.FullControl, AccessControlType.Allow);
            var securitySemaphore = new SemaphoreSecurity();
            securitySemaphore.AddAccessRule(rule);
            this.globalLock = new Semaphore(1, 1, string.Format(@"Global\{0}", name + "_readerLock"), out createdNew, securitySemaphore);
        }

        public IDisposable AcquireLock()
        {
            this.globalLock.WaitOne();

            // Dispose the result exactly once. A second Release would exceed the maximum count of
            // 1 and throw SemaphoreFullException.
            return new DisposableAction(() => this.globalLock.Release());
        }

        private class DisposableAction : IDisposable
        {
            private readonly Action actOnDispose;

            public DisposableAction(Action action)
            {
                this.actOnDispose = action;
            }

            public void Dispose()
            {
                this.actOnDispose();
            }
        }

        public void Dispose()
        {
            this.globalLock.Dispose();
        }
    }
}
