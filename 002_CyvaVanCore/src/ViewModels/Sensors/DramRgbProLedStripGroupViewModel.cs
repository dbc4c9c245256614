/*
 * Models one LED strip group of a DRAM RGB Pro device, adding a down flag and a direction list.
 * The list's contents depend on the group's current mode and on whether the parent
 * DramRgbProLedStripSensorViewModel is in its "all" state. Both constructors set these defaults
 * after the base constructor has run. A mode change rebuilds the list through UpdateDirections,
 * which keeps the selected direction valid and raises change notifications. It then reapplies
 * channel parameters through LedStripChannelController, but only in a channel mode or when the
 * parent is in the all state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Linq;
using CyvaVan.Core.Services;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.Sensors.LedStrips;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// DRAM RGB Pro LED strip group
    /// </summary>
    public class DramRgbProLedStripGroupViewModel : LedStripGroupViewModel
    {
        /// <summary>
        /// Value if dialog is down
        /// </summary>
        private bool dialogIsDown;

        /// <summary>
        /// List of directions
        /// </summary>
        private List<ComboboxItemBase<LedStripGroupDirection>> directions = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parentDevice">Parent device</param>
        /// <param name="parentViewModel">Parent view model</param>
        /// <param name="sensorName">Sensor name</param>
        /// <param name="appServices">Common services</param>
        /// <param name="index">Group index</param>
        public DramRgbProLedStripGroupViewModel(DeviceViewModelBase parentDevice, LedStripSensorViewModelBase parentViewModel, string sensorName, IAppCommonServices appServices, int index) : base(parentDevice, parentViewModel, sensorName, appServices, index)
        {
            // Runs after the base constructor, so the direction list is built from this group's
            // current mode and parent.
            this.InitDefaults();
        }

        public DramRgbProLedStripGroupViewModel(DeviceViewModelBase parentDevice, LedStripSensorViewModelBase parentViewModel, string identifier, string sensorName, IAppCommonServices appServices, int index = -1)
            : base(parentDevice, parentViewModel, identifier, sensorName, appServices, index)
        {
            this.InitDefaults();
        }

        /// <summary>
        /// Shared by both constructors, so each one starts with the down flag cleared and a
        /// direction list that matches the current mode and parent state.
        /// </summary>
        private void InitDefaults()
        {
            this.dialogIsDown = false;
            this.directions = this.GetDirections(false);
        }

        /// <summary>
        /// Gets or sets a value whether dialog is down 
        /// </summary>
        public bool DialogIsDown
        {
            get
            {
                return this.dialogIsDown;
            }

            set
            {
                // Set reports whether the value changed, so IsDirty is raised only on a real
                // change; assigning the same value leaves the group clean.
                if (this.Set(ref this.dialogIsDown, value))
                {
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets a value whether value is all
        /// </summary>
        protected bool DialogIsAll => this.ParentViewModel is DramRgbProLedStripSensorViewModel && ((DramRgbProLedStripSensorViewModel)this.ParentViewModel).DialogIsAll;

        /// <summary>
        /// Call on dialog led strip group mode changed
        /// </summary>
        protected override void OnDialogLedStripGroupMode()
        {
            // A mode change can add or remove the left and right entries, so the list and the
            // selected direction are refreshed first; channel parameters are then reapplied
            // without forcing.
            this.UpdateDirections(this.DialogIsAll);
            this.OverrideChannelParameters(this, false);
        }

        /// <summary>
        /// Override channel parameters
        /// </summary>
        /// <param name="ledGroup">Led group</param>
        /// <param name="force">Force</param>
        protected override void OverrideChannelParameters(LedStripGroupViewModel ledGroup, bool force = false)
        {
            // Does nothing unless the group's dialog mode is a channel mode or the parent is in
            // the all state; in either case the shared controller applies the parameters and
            // receives force unchanged.
            if (LedStripGroupModeProvider.IsChannelMode(ledGroup.DialogLedStripGroupMode) || this.DialogIsAll)
            {
                LedStripChannelController.OverrideChannelParameters(ledGroup, force);
            }
        }

        /// <summary>
        /// Gets directions 
        /// </summary>
        public override List<ComboboxItemBase<LedStripGroupDirection>> Directions => this.directions;

        /// <summary>
        /// Gets directions
        /// </summary>
        /// <param name="isAll">Value whether is 'all'</param>
        /// <returns>List of directions</returns>
        private List<ComboboxItemBase<LedStripGroupDirection>> GetDirections(bool isAll)
        {
            // Clockwise and CounterClockwise are always offered, titled Up and Down.
            var directions = new List<ComboboxItemBase<LedStripGroupDirection>>();
            directions.Add(
                new ComboboxTitledItem<LedStripGroupDirection>(
                    this.AppServices.StringProvider.GetString("LedStripGroupDirection.Up"),
                    this.AppServices.StringProvider.GetString("LedStripGroupDirection.Clockwise"),
                    LedStripGroupDirection.Clockwise));
            directions.Add(
                new ComboboxTitledItem<LedStripGroupDirection>(
                    this.AppServices.StringProvider.GetString("LedStripGroupDirection.Down"),
                    this.AppServices.StringProvider.GetString("LedStripGroupDirection.CounterClockwise"),
                    LedStripGroupDirection.CounterClockwise));

            var dramRgbProLedStripSensorViewModel = this.ParentViewModel as DramRgbProLedStripSensorViewModel;
            // The two extra entries are added only when the mode is not Tunnel, Bar or Window and
            // the parent is a DramRgbProLedStripSensorViewModel in the all state; a parent of any
            // other type counts as not all.
            if (this.DialogLedStripGroupMode != LedStripGroupMode.Tunnel &&
                this.DialogLedStripGroupMode != LedStripGroupMode.Bar &&
                this.DialogLedStripGroupMode != LedStripGroupMode.Window &&
                dramRgbProLedStripSensorViewModel != null && dramRgbProLedStripSensorViewModel.DialogIsAll)
            {
                directions.Add(
                    new ComboboxTitledItem<LedStripGroupDirection>(
                        this.AppServices.StringProvider.GetString("LedStripGroupDirection.Left"),
                        this.AppServices.StringProvider.GetString("LedStripGroupDirection.Left"),
                        LedStripGroupDirection.ToRight));
                directions.Add(
                    new ComboboxTitledItem<LedStripGroupDirection>(
                        this.AppServices.StringProvider.GetString("LedStripGroupDirection.Right"),
                        this.AppServices.StringProvider.GetString("LedStripGroupDirection.Right"),
                        LedStripGroupDirection.ToLeft));
            }

            return directions;
        }

        /// <summary>
        /// Updates directions
        /// </summary>
        /// <param name="isAll">Direction whether is all</param>
        public void UpdateDirections(bool isAll)
        {
            this.directions = this.GetDirections(isAll);
            // If the selected direction is no longer offered, it falls back to the first entry,
            // Clockwise. For example, with ToRight selected and the mode switched to Bar, the list
            // shrinks to Clockwise and CounterClockwise, so the direction becomes Clockwise.
            if (this.directions.All(d => d.Value != this.DialogLedStripGroupDirection))
            {
                this.DialogLedStripGroupDirection = this.directions[0].Value;
            }

            // Both notifications are raised even when nothing changed, so bound views reload both
            // the new list and the selection.
            this.RaisePropertyChanged(() => this.Directions);
            this.RaisePropertyChanged(() => this.DialogLedStripGroupDirection);
        }
    }
}
