/*
 * A bootloader exposes its serial, reports its data to a sensor visitor and is disposable.
 */
using System;
using CyvaVan.Common.Shared.Communication;

namespace CyvaVan.Module.ProDevices.Common
{
    internal interface IProBootloader : IDisposable
    {
        string Serial { get; }

        void Accept(ISensorVisitor visitor);
    }
}
