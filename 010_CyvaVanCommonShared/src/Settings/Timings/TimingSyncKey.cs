/*
 * An abstract key that names a timing sync target by device and path token, with value equality on
 * the device and the token's path code. Derived keys may override Matches and the two
 * communication hooks, which here return null and false.
 */
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Common.Shared.Settings.Timings
{
    public abstract class TimingSyncKey
    {
        #region Public Properties

        public DeviceInstance DeviceInfo { get; set; }

        public DevicePathToken DevicePathToken { get; set; }

        #endregion

        #region Construction

        public TimingSyncKey() { }

        public TimingSyncKey(DeviceInstance deviceInfo, DevicePathToken devicePathToken)
        {
            DeviceInfo = deviceInfo;
            DevicePathToken = devicePathToken;
        }

        #endregion

        #region Operators

        /// <summary>
        /// Two null keys are equal and one null key is unequal; the static Equals call also copes
        /// with null devices.
        /// </summary>
        public static bool operator ==(TimingSyncKey a, TimingSyncKey b)
        {
            //    check null on left side
            if (a is null && b is null) return true;
            if (a is null) return false;
            //    check null on right side
            if (b is null) return false;
            // Equality compares the device and the path code.
            return Equals(a.DeviceInfo, b.DeviceInfo)
                && a.DevicePathToken.PathCode == b.DevicePathToken.PathCode;
        }

        public static bool operator !=(TimingSyncKey a, TimingSyncKey b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // The type pattern turns away null and other types before deferring to ==.
            return obj is TimingSyncKey key && this == key;
        }

        public override int GetHashCode()
        {
            // XORs the hashes of the same two parts that == compares.
            return DeviceInfo.GetHashCode() ^ (int)DevicePathToken.PathCode;
        }

        public override string ToString()
        {
            return $"DramTimingSyncKey: {DeviceInfo.SerialNumber}-{DeviceInfo.Index}-{(int)DevicePathToken.PathCode}";
        }
        #endregion

        /// <summary>
        /// Returns a score, 1 when equal and 0 otherwise; overrides may grade partial matches.
        /// </summary>
        public virtual int Matches(TimingSyncKey key)
        {
            var partialEquals = Equals(key);
            if (!partialEquals)
            {
                return 0;
            }

            var value = 1;
            return value;
        }

        public virtual DeviceCommunicationData? GetDeviceCommunicationData(ISettingsShared settings)
        {
            return null;
        }

        public virtual bool CanCallback(DeviceCommunicationData data) { return false; }

    }
}
