using System;

namespace CyvaVan.Common.DevicesDefinitions.Common.DeviceIdentity
{
    /// <summary>
    /// Names a vendor and product id pair that the marked device class drives; a class may carry
    /// several.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MatchDeviceAttribute : Attribute
    {
        public MatchDeviceAttribute(string vid, string pid)
        {
            this.Vid = vid;
            this.Pid = pid;
        }

        public string Vid { get; private set; }

        public string Pid { get; private set; }
    }
}
