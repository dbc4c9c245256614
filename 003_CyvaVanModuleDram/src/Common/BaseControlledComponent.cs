using System.Threading.Tasks;
using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.DataSerialization;
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Module.Common
{
    /// <summary>
    /// A device component whose requests are read with its family's path parser; subclasses
    /// supply the reading and the handling of requests.
    /// </summary>
    public abstract class BaseControlledComponent
    {
        protected BaseControlledComponent(BaseDevicePathTokenParser tokenParser)
        {
            this.TokenParser = tokenParser;
        }

        protected BaseDevicePathTokenParser TokenParser { get; private set; }

        public Task Accept(ISensorVisitor visitor)
        {
            return this.InternalAccept(visitor);
        }

        public Task ProcessControlData(DeviceCommunicationData data)
        {
            return this.InternalProcessControlData(data);
        }

        protected abstract Task InternalProcessControlData(DeviceCommunicationData data);

        protected abstract Task InternalProcessExternalTemperatureData(DeviceCommunicationData data);

        protected abstract Task InternalAccept(ISensorVisitor visitor);
    }
}
