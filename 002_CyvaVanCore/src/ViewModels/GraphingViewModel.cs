/*
 * Backs the graphing view. The sensor list comes from a provider built on the app settings.
 * LogToFile reads and writes the setting directly and switches the logging service on or off
 * whenever the value changes.
 */
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Sensors.SensorCollectionViews;
using GalaSoft.MvvmLight;
using Ninject;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// The graphs of the chosen sensors, and whether their values also go to the log file.
    /// </summary>
    public class GraphingViewModel : ViewModelBase
    {
        private readonly IAppSettings settings;

        public GraphingViewModel(IAppSettings settings)
        {
            this.settings = settings;
            this.Sensors = new GraphingSensorsCollectionViewProvider(settings);
        }

        public GraphingSensorsCollectionViewProvider Sensors { get; }

        public bool LogToFile
        {
            get
            {
                return this.settings.LogToFileEnabled;
            }

            set
            {
                // Setting the same value does nothing, so TurnOn or TurnOff is never repeated and
                // no notification is raised.
                if (value != this.settings.LogToFileEnabled)
                {
                    this.settings.LogToFileEnabled = value;
                    // The service is looked up on each change. If the container cannot supply it,
                    // TryGet gives null and only the setting changes.
                    var logging = ViewModelLocator.Container.TryGet(typeof(ILoggingService)) as ILoggingService;
                    if (value)
                    {
                        logging?.TurnOn();
                    }
                    else
                    {
                        logging?.TurnOff();
                    }

                    this.RaisePropertyChanged();
                }
            }
        }
    }
}
