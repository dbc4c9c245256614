/*
 * A device component that does no sensor work: Accept ignores the visitor, logs the delay at debug
 * level and awaits Task.Delay for it, so awaiting Accept only pauses the caller.
 */
using System;
using System.Threading.Tasks;

using CyvaVan.Common.Shared.Communication;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;

namespace CyvaVan.Service.Utils
{
    public class PauseComponent : IDeviceComponent
    {
        #region Private Data

        private readonly ILog logger;

        #endregion Private Data

        #region Construction

        /// <summary>
        /// pause is in milliseconds and is converted once here; -1 makes Accept wait forever, and
        /// any other negative value makes Task.Delay throw when Accept runs.
        /// </summary>
        public PauseComponent(int pause)
        {
            logger      = this.CreateLogger();
            DelayLength = TimeSpan.FromMilliseconds(pause);
        }

        #endregion Construction

        #region Public Properties

        public TimeSpan DelayLength { get; private set; }

        #endregion Public Properties

        #region IDeviceComponent methods

        public async Task Accept(ISensorVisitor visitor)
        {
            logger.Debug("Sleep {0} ms", DelayLength.TotalMilliseconds);
            
            await Task.Delay(DelayLength);
        }

        #endregion IDeviceComponent methods
    }
}
