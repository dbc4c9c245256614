/*
 * A sensor visitor that can also drop stored initial settings, either for one device instance or
 * for a list of pids.
 */
using System;
using System.Collections.Generic;

using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Common.Shared.Communication
{
    public interface IInitialDevicesSettingsMonitor : ISensorVisitor
    {
        void RemoveInitialSettings(DeviceInstance deviceInstance);

        void RemoveInitialSettings(List<String> pids);
    }
}
