/*
 * Builds fake readings through CpuIdComponent.CreateDeviceData, the builder the real component
 * uses, so a visitor gets the same data shape from both: a main board at index 0 and a processor
 * at index 1, each with its name first, then its readings. Every reading passes through Around,
 * which asks DeviationGenerator for a value near the typical one.
 */
using System.Threading.Tasks;
using CyvaVan.Common.DevicesDefinitions.CpuId;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.Utils;

namespace CyvaVan.Module.CpuId.Mocks
{
    /// <summary>
    /// A main board and a processor whose readings wander around typical values, reported like
    /// CpuIdComponent's devices. Reports nothing until enabled.
    /// </summary>
    public class CpuIdComponentMock : ICpuIdComponent
    {
        /// <summary>
        /// False by default, so Accept visits nothing and only returns the completed task.
        /// </summary>
        public bool Enabled { get; set; }

        public Task Accept(ISensorVisitor visitor)
        {
            if (this.Enabled)
            {
                // The index becomes the device instance's serial number, "0" here and "1" for the
                // processor.
                visitor.Visit(CpuIdComponent.CreateDeviceData(0, CpuIdDeviceType.MainBoard, "Test Board", handler =>
                {
                    handler(CpuIdDeviceType.MainBoard, CpuIdDeviceSensorType.Fan, "Fan #1", Around(1100));
                    handler(CpuIdDeviceType.MainBoard, CpuIdDeviceSensorType.Temperature, "Temp #1", Around(35));
                    // Named with SensorReadingStrategy's constant, so it carries whatever name
                    // that constant holds.
                    handler(CpuIdDeviceType.MainBoard, CpuIdDeviceSensorType.Voltage, SensorReadingStrategy.SensorNameVCore, Around(1.2));
                }));
                visitor.Visit(CpuIdComponent.CreateDeviceData(1, CpuIdDeviceType.Processor, "Test Processor", handler =>
                {
                    handler(CpuIdDeviceType.Processor, CpuIdDeviceSensorType.Temperature, "Package #1", Around(45));
                    handler(CpuIdDeviceType.Processor, CpuIdDeviceSensorType.Temperature, "Core #1", Around(43));
                    // Passes k as 0.5, five times the 0.1 the other readings use.
                    handler(CpuIdDeviceType.Processor, CpuIdDeviceSensorType.Load, SensorReadingStrategy.SensorNameTotal, Around(20, 0.5));
                }));
            }

            return CompletedTask.Empty;
        }

        /// <summary>
        /// Narrows the generator's double to float, the value type the collect handler takes.
        /// </summary>
        private static float Around(double value, double k = 0.1)
        {
            return (float)DeviationGenerator.Generate(value, k);
        }
    }
}
