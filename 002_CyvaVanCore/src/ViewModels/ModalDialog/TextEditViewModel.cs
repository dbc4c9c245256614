/*
 * Holds text under edit. OkEnabled reflects the predicate for the current text, and Ok passes the
 * text to the callback.
 */
using System;
using GalaSoft.MvvmLight;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// Edits one text; OK hands it to the callback, and is offered only for text the predicate
    /// accepts.
    /// </summary>
    public class TextEditViewModel : ViewModelBase
    {
        private readonly Action<string> callback;
        private readonly Predicate<string> predicate;
        private string text;

        public TextEditViewModel(string baseText, Action<string> callback, Predicate<string> predicate)
        {
            this.text = baseText;
            this.callback = callback;
            this.predicate = predicate;
        }

        public string Title { get; set; }

        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.Set(ref this.text, value);
                // OkEnabled is derived from Text, so it is announced with each change.
                this.RaisePropertyChanged(nameof(this.OkEnabled));
            }
        }

        /// <summary>
        /// Without a predicate, any text is accepted.
        /// </summary>
        public bool OkEnabled => this.predicate?.Invoke(this.Text) ?? true;

        public void Ok()
        {
            // The predicate is not checked here, and a null callback makes this a no-op.
            this.callback?.Invoke(this.Text);
        }
    }
}
