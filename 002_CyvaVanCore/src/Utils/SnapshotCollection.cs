using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CyvaVan.Core.Utils
{
    /// <summary>
    /// A list the views watch, which others may read while it changes.
    /// </summary>
    public class SnapshotCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// A copy of the items.
        /// </summary>
        public List<T> Data
        {
            get
            {
                lock (this)
                {
                    return this.ToList();
                }
            }
        }
    }
}
