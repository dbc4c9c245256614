using System.Collections.Generic;
using System.Linq;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.DevicesData
{
    /// <summary>
    /// The lighting of one channel of a Pro protocol device.
    /// </summary>
    public static class ProDeviceCommunicationDataHelper
    {
        /// <summary>
        /// The channel's data with the crystal's shroud (io) and logo before its groups, in the
        /// layout of BarbudaAntiguaCommunicationDataHelper.CreateLedCommunicationDataFromSettings.
        /// </summary>
        public static byte[] CreateCrystalLedCommunicationDataFromSettings(LedStripGeneralSettings settings, List<LedStripGroup> groups, LedStripGroup io, LedStripGroup logo)
        {
            List<LedStripGroupSettings> all = new[] { io, logo }.Concat(groups).Select(g => new LedStripGroupSettings { Sensor = settings.Sensor, StripGroup = g }).ToList();
            return BarbudaAntiguaCommunicationDataHelper.CreateLedCommunicationDataFromSettings(settings, all);
        }
    }
}
