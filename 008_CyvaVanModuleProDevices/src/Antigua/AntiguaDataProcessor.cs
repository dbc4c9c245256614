/*
 * Binds the shared pro-protocol commands to Antigua request buffers: each command code is cast to
 * its byte and given to AntiguaOutputBufferBuilder, which builds the request.
 */
using CyvaVan.Module.ProDevices.Common;

namespace CyvaVan.Module.ProDevices.Antigua
{
    internal class AntiguaDataProcessor : ProDeviceDataProcessor
    {
        public AntiguaDataProcessor(ProDeviceHidCommunicationHandler hidCommunicationHandler)
            : base(hidCommunicationHandler)
        {
        }

        protected override ProDeviceOutputBufferBuilder CreateBuilder(ProDeviceCommandCode code)
        {
            return AntiguaOutputBufferBuilder.CreateOutputBuilderForCommand((byte)code);
        }
    }
}
