using GalaSoft.MvvmLight;

namespace CyvaVan.Core.ViewModels.Sensors.Fans
{
    /// <summary>
    /// One point of a fan curve: a temperature and the speed (percent or rpm) at it.
    /// </summary>
    public class FanSensorChartDataPoint : ObservableObject
    {
        private double temperature;
        private double percentage;

        public FanSensorChartDataPoint(double x, double y)
        {
            this.temperature = x;
            this.percentage = y;
        }

        public double Temperature
        {
            get { return this.temperature; }
            set { this.Set(ref this.temperature, value); }
        }

        public double Percentage
        {
            get { return this.percentage; }
            set { this.Set(ref this.percentage, value); }
        }
    }
}
