/*
 * Keeps one process-wide list of sensor view models, reached through Instance, that sensors add
 * themselves to and remove themselves from. Each change locks the list, so adds and removes from
 * different threads do not interleave.
 */
using CyvaVan.Core.Utils;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// All sensors the client shows, for the views that list sensors of every device.
    /// </summary>
    public class SensorViewModelPool
    {
        public static SensorViewModelPool Instance { get; } = new SensorViewModelPool();

        public SnapshotCollection<ISensorViewModel> Sensors { get; } = new SnapshotCollection<ISensorViewModel>();

        public void RegisterSensor(ISensorViewModel sensor)
        {
            lock (this.Sensors)
            {
                // The check and the add share one lock, so registering the same sensor twice
                // leaves one entry.
                if (!this.Sensors.Contains(sensor))
                {
                    this.Sensors.Add(sensor);
                }
            }
        }

        public void UnregisterSensor(ISensorViewModel sensor)
        {
            lock (this.Sensors)
            {
                this.Sensors.Remove(sensor);
            }
        }
    }
}
