/*
 * Builds the LED sensor view model for a Crystal device. When the sensor's Index is 0, it adds two
 * extra Front groups, an IO side and a logo, on top of the base strip groups. These two groups are
 * created once in the constructor, pass their dirty state on to this sensor and are registered in
 * the shared sensor pool. Group export, direct colour parsing, and dialog save and reset all
 * handle the two groups before the base groups, and skip them when they are null, as they are for
 * any other Index.
 */
using System.Collections.Generic;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors.Factories;
using CyvaVan.Core.Services;
using CyvaVan.Common.Shared.DevicesData;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Core.ViewModels.Sensors
{
    using System.Linq;

    /// <summary>
    /// Crystal LED sensor view model (with two pins)
    /// </summary>
    public class CrystalLedStripSensorViewModel : LedStripSensorViewModelBase
    {
        /// <summary>
        /// Crystal IO side
        /// </summary>
        private CrystalLedStripGroupViewModel crystalIoGroup;

        /// <summary>
        /// Crystal logo
        /// </summary>
        private CrystalLedStripGroupViewModel crystalLogoGroup;

        /// <summary>
        /// Creates CrystalLedStripSensorViewModel instance
        /// </summary>
        /// <param name="sensorId">The id of the sensor</param>
        /// <param name="parentDevice">The parent device.</param>
        /// <param name="sensorName">Name of the sensor</param>
        /// <param name="appServices">Common application services.</param>
        public CrystalLedStripSensorViewModel(ProDeviceSensorID sensorId, DeviceViewModelBase parentDevice, string sensorName, IAppCommonServices appServices) : base(parentDevice, sensorName, appServices, sensorId.LedIndex)
        {
            // Only the sensor with Index 0 owns the IO and logo groups; for any other Index both
            // fields stay null and the members below fall back to base behaviour.
            if (this.Index == 0)
            {
                this.crystalIoGroup = new CrystalLedStripGroupViewModel(parentDevice, this, "1", "Front", appServices, 0);
                this.crystalLogoGroup = new CrystalLedStripGroupViewModel(parentDevice, this, "2", "Front", appServices, 1);
                // Forwarding each group's IsDirtyChanged lets edits made inside a group reach this
                // sensor's own dirty handling.
                this.crystalIoGroup.IsDirtyChanged += this.OnIsDirtyChanged;
                this.crystalLogoGroup.IsDirtyChanged += this.OnIsDirtyChanged;
                SensorViewModelPool.Instance.RegisterSensor(this.crystalIoGroup);
                SensorViewModelPool.Instance.RegisterSensor(this.crystalLogoGroup);
            }

            // Runs after the groups exist, so any group handling reached from these calls sees
            // non-null groups.
            UpdateValue();
            ResetDialogData();
        }

        /// <summary>
        /// Gets or sets the crystal IO side
        /// </summary>
        public CrystalLedStripGroupViewModel CrystalIoGroup
        {
            get
            {
                return this.crystalIoGroup;
            }

            set
            {
                this.Set(ref this.crystalIoGroup, value);
            }
        }

        /// <summary>
        /// Gets or sets the crystal logo
        /// </summary>
        public CrystalLedStripGroupViewModel CrystalLogoGroup
        {
            get
            {
                return this.crystalLogoGroup;
            }

            set
            {
                this.Set(ref this.crystalLogoGroup, value);
            }
        }

        /// <summary>
        /// Returns the device-facing groups as IO group, then logo group, then the base groups; for
        /// an Index other than 0, only the base groups are returned.
        /// </summary>
        public override List<LedStripGroup> GetNativeLedStripGroups()
        {
            var s = new List<LedStripGroup>();
            if (this.Index == 0)
            {
                s.Add(this.crystalIoGroup.ToLedStripGroup());
                s.Add(this.crystalLogoGroup.ToLedStripGroup());
            }

            s.AddRange(base.GetNativeLedStripGroups());
            return s;
        }

        /// <summary>
        /// Gets default led strip settings
        /// </summary>
        /// <returns>Default led strip settings</returns>
        protected override LedStripGeneralSettings GetDefaultGeneralSettings()
        {
            return LedStripGeneralSettings.CreateCrystalDefault(this.InstanceKey, this.Index);
        }

        /// <summary>
        /// After the base removal logic, if this sensor is the parent's Led1 and no main part is
        /// left selected, the IO group becomes the parent's dialog main part so the dialog keeps a
        /// selection.
        /// </summary>
        protected override void SetDialogMainPartAfterRemove(int id, LedStripGroupViewModel removed)
        {
            base.SetDialogMainPartAfterRemove(id, removed);

            var parentCrystal = this.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase;
            if (this == parentCrystal.Led1 && parentCrystal.DialogMainPart == null)
            {
                parentCrystal.DialogMainPart = this.CrystalIoGroup;
            }
        }

        /// <summary>
        /// Creates the communication part with a compatible format, based on its current settings
        /// </summary>
        /// <returns>The communication part</returns>
        internal override byte[] CreateLedCommunicationData()
        {
            // Uses null-conditional access because both groups are null unless Index is 0. The
            // Crystal encoding is used only when both groups have settings; otherwise the base
            // encoding applies.
            var logoCurrentSettings = this.CrystalLogoGroup?.CurrentSettings;
            var ioCrystalCurrentSettings = this.CrystalIoGroup?.CurrentSettings; 
            if (logoCurrentSettings != null && ioCrystalCurrentSettings != null)
            {
                // Passes the general settings, then the strip settings of every base group in
                // LedStripGroups order, then the IO and logo settings as separate arguments.
                return ProDeviceCommunicationDataHelper.CreateCrystalLedCommunicationDataFromSettings(
                    this.GeneralSettings,
                    this.LedStripGroups.Select(sp => sp.CurrentSettings.StripGroup).ToList(),
                    ioCrystalCurrentSettings.StripGroup,
                    logoCurrentSettings.StripGroup);
            }

            return base.CreateLedCommunicationData();
        }
        
        /// <summary>
        /// Parse direct colors
        /// </summary>
        /// <param name="data">Data</param>
        internal override void ParseDirectColors(RgbColor[] data)
        {
            // A single running index walks the colour array. Each ParseDirectColors call reads at
            // the index and returns where the next group starts. A Crystal group takes one colour
            // and advances by 1 or 5 depending on its GroupType, so the base groups read after the
            // slots of the IO and logo groups.
            var index = 0;
            if (this.Index == 0)
            {
                index = this.crystalIoGroup.ParseDirectColors(data, index);
                index = this.crystalLogoGroup.ParseDirectColors(data, index);
            }

            // Iterates over a copy of DialogLedStripGroups, so the loop is unaffected if that
            // collection changes during parsing.
            foreach (var sp in this.DialogLedStripGroups.ToList())
            {
                index = sp.ParseDirectColors(data, index);
            }
        }

        /// <summary>
        /// Save dialog particular data
        /// </summary>
        protected override void InternalSaveDialogData()
        {
            // Saves base dialog data first, then each Crystal group saves its own; the null checks
            // cover sensors whose Index is not 0.
            base.InternalSaveDialogData();
            if (this.CrystalIoGroup != null)
            {
                this.CrystalIoGroup.SaveDialogData();
            }

            if (this.CrystalLogoGroup != null)
            {
                this.CrystalLogoGroup.SaveDialogData();
            }
        }

        /// <summary>
        /// Reset dialog particular data
        /// </summary>
        protected override void InternalResetDialogData()
        {
            // Uses the same order as saving: the base reset runs first, then each existing Crystal
            // group is reset.
            base.InternalResetDialogData();
            if (this.CrystalIoGroup != null)
            {
                this.CrystalIoGroup.ResetDialogData();
            }

            if (this.CrystalLogoGroup != null)
            {
                this.CrystalLogoGroup.ResetDialogData();
            }
        }

        /// <summary>
        /// Generates modes
        /// </summary>
        /// <returns>List of modes</returns>
        protected override List<ComboboxItemBase<LedStripMode>> GenerateModes()
        {
            // The Index 0 sensor, which carries the IO and logo groups, leaves Audio out of its
            // mode list; other indexes keep every base mode.
            var modes = base.GenerateModes();
            if (this.Index == 0)
            {
                return modes.Where(m => m.Value != LedStripMode.Audio).ToList();
            }

            return modes;
        }
    }
}
