/*
 * Identifies one LED group by its device instance, strip index and group index, with equality and
 * hashing built from those three values, so separately created keys with matching values compare
 * equal and can serve as keys in hashed collections.
 */
using CyvaVan.Common.DevicesDefinitions.Common;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua
{
    public class LedGroupStateKey
    {
        public DeviceInstance DeviceInstance { get; set; }

        public int LedStripIndex { get; set; }

        public int LedGroupIndex { get; set; }

        public LedGroupStateKey(DeviceInstance deviceInstance, int ledStripIndex, int ledGroupIndex)
        {
            DeviceInstance = deviceInstance;
            LedStripIndex = ledStripIndex;
            LedGroupIndex = ledGroupIndex;
        }

        /// <summary>
        /// Two keys are equal only when all three parts match; the device instances are compared
        /// with their own == operator.
        /// </summary>
        public static bool operator ==(LedGroupStateKey a, LedGroupStateKey b)
        {
            return a.DeviceInstance == b.DeviceInstance && a.LedStripIndex == b.LedStripIndex && a.LedGroupIndex == b.LedGroupIndex;
        }

        public static bool operator !=(LedGroupStateKey a, LedGroupStateKey b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Defers to == after the type check, so Equals and == always agree.
            return obj is LedGroupStateKey && this == (LedGroupStateKey)obj;
        }

        public override int GetHashCode()
        {
            // XOR of the three parts: strip 1, group 2 and strip 2, group 1 both give 3, but such
            // collisions are still told apart by Equals.
            return DeviceInstance.GetHashCode() ^ LedStripIndex ^ LedGroupIndex;
        }
    }
}
