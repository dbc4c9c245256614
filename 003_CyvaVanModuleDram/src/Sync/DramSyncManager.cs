/*
 * Keeps one DramSyncState per SetupSync call. StopSync disposes all states and empties the list.
 * ClearModules asks each state to drop the given modules, and removes and disposes any state whose
 * ClearModules returns false.
 */
using CyvaVan.Common.Shared.Settings.Led;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyvaVan.Module.Dram.Sync
{
    class DramSyncManager : IDisposable
    {
        private List<DramSyncState> states = new List<DramSyncState>();

        public void SetupSync(int timing, DramLedSyncDelay delay, IEnumerable<DramLedDeviceBase> modules)
        {
            this.states.Add(new DramSyncState(timing, delay, modules));
        }

        public void StopSync()
        {
            // Iterates a copy of the list, then clears the original.
            foreach (DramSyncState state in this.states.ToList())
            {
                state.Dispose();
            }

            this.states.Clear();
        }

        /// <summary>
        /// Exceptions are swallowed. States handled before a throw keep their changes, and the rest
        /// are left untouched.
        /// </summary>
        public void ClearModules(IEnumerable<DramLedDeviceBase> modules)
        {
            try
            {
                foreach (DramSyncState state in this.states.ToList())
                {
                    if (!state.ClearModules(modules))
                    {
                        this.states.Remove(state);
                        state.Dispose();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Disposes every state but leaves them in the list.
        /// </summary>
        public void Dispose()
        {
            foreach (DramSyncState state in this.states)
            {
                state.Dispose();
            }
        }
    }
}
