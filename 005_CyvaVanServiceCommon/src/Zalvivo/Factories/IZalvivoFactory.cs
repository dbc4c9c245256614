using System.Collections.Generic;

namespace CyvaVan.Devices.Zalvivo.Factories
{
    /// <summary>
    /// Where the digital power supplies come from: attached ones, or simulated ones in test mode.
    /// </summary>
    public interface IZalvivoFactory
    {
        /// <summary>
        /// The supplies present now; one supply stays the same object between calls.
        /// </summary>
        IEnumerable<ZalvivoDevice> GetDevices();
    }
}
