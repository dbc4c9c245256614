/*
 * Visits sensors, with a separate call for float-valued sensors.
 */
namespace CyvaVan.Core.ViewModels.Sensors
{
    public interface ISensorViewModelVisitor
    {
        void Visit(ISensorViewModel sensor);

        void Visit(FloatValueSensorViewModelBase sensor);
    }
}
