using System;

namespace CyvaVan.Common.DevicesDefinitions.Common
{
    /// <summary>
    /// The product and vendor id pair that tells one kind of device from another. Two instances
    /// with the same pair are equal, so it can key a dictionary.
    /// </summary>
    [Serializable]
    public class DeviceDistinguishInfo
    {
        public DeviceDistinguishInfo() { }

        public DeviceDistinguishInfo(string pid, string vid)
        {
            this.Pid = pid;
            this.Vid = vid;
        }

        public string Pid { get; set; }

        public string Vid { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as DeviceDistinguishInfo;
            return other != null && string.Equals(this.Pid, other.Pid, StringComparison.OrdinalIgnoreCase)
                && string.Equals(this.Vid, other.Vid, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.Pid ?? string.Empty)
                ^ StringComparer.OrdinalIgnoreCase.GetHashCode(this.Vid ?? string.Empty);
        }

        public override string ToString()
        {
            return $"vid{this.Vid}pid{this.Pid}";
        }
    }
}
