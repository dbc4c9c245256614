/*
 * Holds one tickable list entry. The wrapped item and title are fixed, CanCheck says whether
 * ticking is allowed, and only IsChecked changes and notifies.
 */
using CyvaVan.Core.ViewModels.Interfaces;
using GalaSoft.MvvmLight;

namespace CyvaVan.Core.ViewModels
{
    /// <summary>
    /// An entry of a list the user ticks.
    /// </summary>
    public class CheckboxItemViewModel<T> : ObservableObject, ICheckboxItemViewModel
    {
        private bool isChecked;

        public CheckboxItemViewModel(T item, string title, bool isChecked, bool canCheck = true)
        {
            this.Item = item;
            this.Title = title;
            // Written to the field directly, so setting the starting state raises no change
            // notice.
            this.isChecked = isChecked;
            this.CanCheck = canCheck;
        }

        public T Item { get; }

        public string Title { get; }

        public bool CanCheck { get; }

        public bool IsChecked
        {
            get { return this.isChecked; }
            set { this.Set(ref this.isChecked, value); }
        }
    }
}
