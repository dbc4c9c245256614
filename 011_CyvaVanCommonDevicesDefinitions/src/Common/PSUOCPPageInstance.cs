/*
 * Identifies one protection page of a power supply by device, model string and page index,
 * comparing all three so that it can key settings and dictionaries.
 */
using System;

namespace CyvaVan.Common.DevicesDefinitions.Common
{
    /// <summary>
    /// One over-current protection page of a power supply; page -1 stands for the whole unit.
    /// </summary>
    [Serializable]
    public class PSUOCPPageInstance
    {
        public PSUOCPPageInstance() { }

        public PSUOCPPageInstance(DeviceInstance device, string deviceModel, int pageIndex)
        {
            this.Device = device;
            this.DeviceModel = deviceModel;
            this.PageIndex = pageIndex;
        }

        public DeviceInstance Device { get; set; }

        public string DeviceModel { get; set; }

        public int PageIndex { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as PSUOCPPageInstance;
            return other != null && this.Device == other.Device && this.DeviceModel == other.DeviceModel && this.PageIndex == other.PageIndex;
        }

        public override int GetHashCode()
        {
            // The model is left out of the hash: pages that differ only in model share a hash but
            // still compare unequal in Equals.
            return this.Device.GetHashCode() ^ this.PageIndex;
        }
    }
}
