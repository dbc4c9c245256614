using System;

namespace CyvaVan.Core.Services
{
    /// <summary>
    /// Runs work on the user interface thread.
    /// </summary>
    public interface IDispatcher
    {
        void Invoke(Action action);
    }
}
