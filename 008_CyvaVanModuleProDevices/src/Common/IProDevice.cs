using System;

namespace CyvaVan.Module.ProDevices.Common
{
    internal interface IProDevice : IDisposable
    {
        string Serial { get; }

        /// <summary>
        /// Closes the connection; the next request opens it again.
        /// </summary>
        void Close();
    }
}
