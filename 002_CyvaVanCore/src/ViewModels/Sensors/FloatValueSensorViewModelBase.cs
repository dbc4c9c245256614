using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.Interfaces;

namespace CyvaVan.Core.ViewModels.Sensors
{
    /// <summary>
    /// A sensor with a number for its value, which keeps the lowest and highest value seen since
    /// the last reset.
    /// </summary>
    public abstract class FloatValueSensorViewModelBase : SensorViewModelBase<double>, IVisible
    {
        private double minValue;
        private double maxValue;
        private bool hasValue;

        protected FloatValueSensorViewModelBase(DeviceViewModelBase parent, string measurementUnitKey, string sensorName, IAppCommonServices appServices, int orderNumber = -1)
            : base(parent, measurementUnitKey, sensorName, appServices, orderNumber)
        {
        }

        public override double Value
        {
            get
            {
                return base.Value;
            }

            set
            {
                base.Value = value;
                this.MinValue = this.hasValue && this.minValue < value ? this.minValue : value;
                this.MaxValue = this.hasValue && this.maxValue > value ? this.maxValue : value;
                this.hasValue = true;
            }
        }

        public double MinValue
        {
            get { return this.minValue; }
            private set { this.Set(ref this.minValue, value); }
        }

        public double MaxValue
        {
            get { return this.maxValue; }
            private set { this.Set(ref this.maxValue, value); }
        }

        public virtual SensorUnitScaleType UnitScaleType => SensorUnitScaleType.Regular;

        /// <summary>
        /// The next value starts the lowest and highest anew.
        /// </summary>
        public virtual void ChartDataResetMinMax()
        {
            this.hasValue = false;
        }

        /// <summary>
        /// Gives a value read in another unit, which starts the lowest and highest anew.
        /// </summary>
        protected void ConvertValue(System.Func<double, double> convert)
        {
            if (this.hasValue)
            {
                this.hasValue = false;
                this.Value = convert(base.Value);
            }
        }

        public override void Accept(ISensorViewModelVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
