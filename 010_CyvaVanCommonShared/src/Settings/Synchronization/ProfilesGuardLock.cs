using System;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Common.Shared.Settings.Synchronization
{
    /// <summary>
    /// Held while the profiles are read and seeded, across the client and the service.
    /// </summary>
    public class ProfilesGuardLock : IDisposable
    {
        private readonly GlobalReaderWriterLock globalLock = new GlobalReaderWriterLock("Profiles");
        private readonly IDisposable acquired;

        public ProfilesGuardLock()
        {
            this.acquired = this.globalLock.AcquireLock();
        }

        public void Dispose()
        {
            this.acquired.Dispose();
            this.globalLock.Dispose();
        }
    }
}
