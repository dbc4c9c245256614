namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// Shows a Barbuda Antigua message box of which only one instance is used at a time.
    /// </summary>
    public class BarbudaAntiguaMessageBoxViewModel : InfoMessageBoxViewModel, IOnlyMessageInstance
    {
        #region Private Fields
        /// <summary>
        /// Static, so the flag is shared by every instance of this class; a new instance sees true
        /// while any other copy is still marked as in use.
        /// </summary>
        private static bool isInstanceExists;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BarbudaAntiguaMessageBoxViewModel"/> class.
        /// </summary>
        /// <param name="message">The message to display.</param>
        /// <param name="title">The title.</param>
        public BarbudaAntiguaMessageBoxViewModel(string message, string title) : base(message, title)
        {
        }
        #endregion
        /// <summary>
        /// Gets a value indicating whether this instance is instance exists.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is instance exists; otherwise, <c>false</c>.
        /// </value>
        public bool IsInstanceExists
        {
            get
            {
                // Reports the class-wide flag, not whether this particular object is in use.
                return isInstanceExists;
            }
        }

        /// <summary>
        /// Releases the instance.
        /// </summary>
        public void ReleaseInstance()
        {
            // Must be called when the dialog closes; otherwise the flag stays true for every later
            // instance.
            isInstanceExists = false;
        }

        /// <summary>
        /// Uses the instance.
        /// </summary>
        public void UseInstance()
        {
            // Nothing here checks the flag first, so callers must read IsInstanceExists before
            // calling this to keep to one copy at a time.
            isInstanceExists = true;
        }
    }
}
