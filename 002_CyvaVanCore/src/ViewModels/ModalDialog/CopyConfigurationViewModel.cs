/*
 * Builds tick lists of target sensors and, for sources in CustomProfiles mode, of profiles. Apply
 * then passes the ticked ones to the source sensor's CopyToSensors, which does the copying.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CyvaVan.Core.Services;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.Sensors;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// Copies a sensor's configuration to the sensors (and profiles) the user ticks; only
    /// sensors the configuration fits can be ticked.
    /// </summary>
    public class CopyConfigurationViewModel : ViewModelBase
    {
        private readonly ISensorViewModel source;

        public CopyConfigurationViewModel(ISensorViewModel source, IAppCommonServices services)
        {
            this.source = source;
            // Every pooled sensor except the source starts unticked, and CanCopyToSensor decides
            // whether its box can be ticked at all.
            this.Sensors = SensorViewModelPool.Instance.Sensors.Data.Where(s => s != source)
                .Select(s => new CheckboxItemViewModel<ISensorViewModel>(s, SensorHelper.GetTitle(s), false, source.CanCopyToSensor(s))).ToList();
            // Profiles are listed only in CustomProfiles mode, with the current profile
            // pre-ticked; otherwise the list is empty and no profiles are passed on.
            this.Profiles = source.CopyConfigurationMode == CopyConfigurationMode.CustomProfiles
                ? services.AppSettings.GetProfiles().Select(p => new ProfileViewModel(p, services)).Select(p => new CheckboxItemViewModel<ProfileViewModel>(p, p.Title, p.IsCurrent)).ToList()
                : new List<CheckboxItemViewModel<ProfileViewModel>>();
            this.Apply = new RelayCommand(this.Copy);
        }

        public List<CheckboxItemViewModel<ISensorViewModel>> Sensors { get; }

        public List<CheckboxItemViewModel<ProfileViewModel>> Profiles { get; }

        public ICommand Apply { get; }

        private void Copy()
        {
            this.source.CopyToSensors(
                this.Sensors.Where(s => s.IsChecked && s.CanCheck).Select(s => s.Item).ToList(),
                this.Profiles.Where(p => p.IsChecked).Select(p => p.Item).ToList());
        }
    }
}
