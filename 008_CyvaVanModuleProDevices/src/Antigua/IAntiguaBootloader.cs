using System;
using CyvaVan.Module.ProDevices.Common;

namespace CyvaVan.Module.ProDevices.Antigua
{
    internal interface IAntiguaBootloader : IProBootloader
    {
        /// <summary>
        /// Returns when the update has ended; progress comes in percent, problems as messages.
        /// </summary>
        void RunFirmwareUpdate(string path, Action<int> progress, Action<string> message);
    }
}
