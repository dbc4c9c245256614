using System.Collections.Generic;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.Services;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Core.ViewModels.Sensors
{
    using CyvaVan.Common.Shared.Settings.Led;

    /// <summary>
    /// Crystal led group
    /// </summary>
    public class CrystalLedStripGroupViewModel : LedStripGroupViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentDevice">Parent device</param>
        /// <param name="parentViewModel">Parent view model</param>
        /// <param name="sensorName">Sensor name</param>
        /// <param name="appServices">App common services</param>
        /// <param name="index">index of the group</param>
        public CrystalLedStripGroupViewModel(DeviceViewModelBase parentDevice, LedStripSensorViewModelBase parentViewModel, string sensorName, IAppCommonServices appServices, int index) : base(parentDevice, parentViewModel, sensorName, appServices, index)
        {
            // The name is set from the derived original sensor name, so it depends on the index
            // passed to the base constructor.
            SetName();
        }

        public CrystalLedStripGroupViewModel(DeviceViewModelBase parentDevice, LedStripSensorViewModelBase parentViewModel, string identifier, string sensorName, IAppCommonServices appServices, int index = -1)
            : base(parentDevice, parentViewModel, identifier, sensorName, appServices, index)
        {
            SetName();
        }

        /// <summary>
        /// Gets type of group
        /// </summary>
        public override LedStripGroupType GroupType
        {
            get
            {
                // Any nonzero index maps to the one-sided type; only index 0 is two-sided, and the
                // byte stride used when parsing colours follows from this.
                if (DialogIndex != 0)
                {
                    return LedStripGroupType.Iqinity1Side;
                }
                else
                {
                    return LedStripGroupType.Iqinity2Side;
                }
            }
        }

        public override string GetActualName()
        {
            // Front 1 and Front 2 get fixed display names; every other group falls back to the
            // base naming.
            if (OriginalSensorName == LedStripNamingRule.GetName("Front", 1))
            {
                return "Shroud";
            }
            else if (OriginalSensorName == LedStripNamingRule.GetName("Front", 2))
            {
                return "Logo";
            }

            return base.GetActualName();
        }

        /// <summary>
        /// Gets original sensor name
        /// </summary>
        /// <returns>Sensor name</returns>
        protected override string GetOriginalSensorName()
        {
            // The sensor name is one-based while the dialog index is zero-based, so index 0
            // becomes Front 1.
            return LedStripNamingRule.GetName("Front", DialogIndex + 1);
        }

        /// <summary>
        /// Checks if values from another sensor may be copied to this sensor
        /// </summary>
        /// <param name="device">Another sensor (in most cases the same type as this sensor)</param>
        /// <returns>True if values can be copied</returns>
        public override bool CanCopyToSensor(ISensorViewModel device)
        {
            // Copying is allowed only between crystal groups with a compatible protocol; any other
            // sensor type returns false.
            CrystalLedStripGroupViewModel sensorToCopy = device as CrystalLedStripGroupViewModel;
            return sensorToCopy != null && IsProtocolCompatible(this, sensorToCopy);
        }

        /// <summary>
        /// Parse direct colors
        /// </summary>
        /// <param name="data">Data</param>
        /// <param name="index">current index</param>
        /// <returns>New index</returns>
        internal override int ParseDirectColors(RgbColor[] data, int index)
        {
            var directColor = new List<RgbColor>();
            if (this.GroupType == LedStripGroupType.Iqinity1Side || this.GroupType == LedStripGroupType.Iqinity2Side)
            {
                // When the index is past the end of the data, no colour is read, the index is
                // returned unchanged, and DirectColors becomes empty.
                if (index < data.Length)
                {
                    directColor.Add(data[index]);
                    // One colour is kept, but the two-sided group takes five slots, so from index
                    // 0 the next group starts at 5; the one-sided group takes one.
                    index += this.GroupType == LedStripGroupType.Iqinity1Side ? 1 : 5;
                }
            }

            this.DirectColors = directColor;
            return index;
        }
    }
}
