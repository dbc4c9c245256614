/*
 * Lets the user pick which float-valued sensors are graphed and logged, and set the log file path.
 * The constructor ticks the sensors whose unique identifier is in the saved graphing list.
 * SaveConfig writes the path and the ticked identifiers back and asks the logging service to
 * reload.
 */
using System.Collections.Generic;
using System.Linq;
using CyvaVan.Core.Data;
using CyvaVan.Core.Services;
using CyvaVan.Core.Utils;
using CyvaVan.Core.ViewModels.Sensors;
using GalaSoft.MvvmLight;
using Ninject;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// Which sensors the graphs and the log file show, and where the log file goes.
    /// </summary>
    public class GraphingConfigureViewModel : ViewModelBase
    {
        private readonly IAppCommonServices services;
        private string filePath;

        public GraphingConfigureViewModel(IAppCommonServices services)
        {
            this.services = services;
            IAppSettings settings = services.AppSettings;
            this.filePath = settings.LogFilePath;
            // With no saved list, an empty one is used, so every sensor starts unticked.
            List<UniqueIdentifier> chosen = settings.GraphingSensors?.Select(s => s.UniqueId).ToList() ?? new List<UniqueIdentifier>();
            this.Sensors = SensorViewModelPool.Instance.Sensors.Data.OfType<FloatValueSensorViewModelBase>()
                .Select(s => new CheckboxItemViewModel<ISensorViewModel>(s, SensorHelper.GetTitle(s), chosen.Contains(s.GetUniqueIdentifier()))).ToList();
        }

        public string FilePath
        {
            get { return this.filePath; }
            set { this.Set(ref this.filePath, value); }
        }

        public List<CheckboxItemViewModel<ISensorViewModel>> Sensors { get; }

        public void SaveConfig()
        {
            IAppSettings settings = this.services.AppSettings;
            // Settings are written before the logging service is told to update, and that happens
            // only when the container resolves one.
            settings.LogFilePath = this.FilePath;
            // The saved list is replaced wholesale by the ticked sensors only.
            settings.GraphingSensors = this.Sensors.Where(s => s.IsChecked).Select(s => new SensorSettingsForLogging { UniqueId = s.Item.GetUniqueIdentifier() }).ToList();
            (ViewModelLocator.Container.TryGet(typeof(ILoggingService)) as ILoggingService)?.UpdateSettings();
        }
    }
}
