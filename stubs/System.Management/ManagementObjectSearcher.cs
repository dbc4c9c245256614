// Stands in for System.Management's ManagementObjectSearcher: this host has no WMI, so a query finds no objects.
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        public ManagementObjectSearcher(string queryString)
        {
        }

        public IEnumerable<ManagementObject> Get()
        {
            return new ManagementObject[0];
        }

        public void Dispose()
        {
        }
    }
}
