using System.Collections.ObjectModel;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// The saved groups of a channel, each one also in the list of all sensors.
    /// </summary>
    public class LedStripGroupCollection : ObservableCollection<LedStripGroupViewModel>
    {
        public void ClearAll()
        {
            foreach (LedStripGroupViewModel group in this)
            {
                SensorViewModelPool.Instance.UnregisterSensor(group);
            }

            this.Clear();
        }

        protected override void InsertItem(int index, LedStripGroupViewModel item)
        {
            base.InsertItem(index, item);
            SensorViewModelPool.Instance.RegisterSensor(item);
        }
    }
}
