using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using CyvaVan.Core.Data;
using CyvaVan.Core.Services;

namespace CyvaVan.Core.ViewModels.Sensors.SensorCollectionViews
{
    /// <summary>
    /// The sensors chosen for the graphs, as a view over all sensors.
    /// </summary>
    public class GraphingSensorsCollectionViewProvider
    {
        private readonly IAppSettings settings;

        public GraphingSensorsCollectionViewProvider(IAppSettings settings)
        {
            this.settings = settings;
            this.CollectionView = new CollectionViewSource { Source = SensorViewModelPool.Instance.Sensors }.View;
            this.UpdateSettings();
        }

        public ICollectionView CollectionView { get; }

        /// <summary>
        /// Shows the sensors chosen now.
        /// </summary>
        public void UpdateSettings()
        {
            var chosen = (this.settings.GraphingSensors ?? Enumerable.Empty<SensorSettingsForLogging>()).Select(s => s.UniqueId).ToList();
            this.CollectionView.Filter = sensor => chosen.Contains(((ISensorViewModel)sensor).GetUniqueIdentifier());
        }
    }
}
