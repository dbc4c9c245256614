/*
 * Joins a device title, built from device type and id, with the sensor name; for example, title T
 * and name N give "T N". The values must be a string, an int and a string, in that order.
 */
using CyvaVan.Core.Utils;

namespace CyvaVan.Win7.ValueConverters.Sensors {
    public class SensorFullNameConverter : OneWayMultiValueConverter {
        public override object DoConvert(object[] values, object parameter) {
            string deviceType = (string) values[0];
            int deviceId = (int) values[1];
            string name = (string) values[2];

            return string.Format("{0} {1}", SensorHelper.GetDeviceTitle(deviceType, deviceId), name);
        }
    }
}
