namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// Show a Barbuda AntiguaWarning dialog
    /// </summary>
    public class BarbudaAntiguaWarningViewModel : InfoMessageBoxViewModel
    {
        /// <summary>
        /// Gets the dialog key.
        /// </summary>
        /// <value>
        /// The dialog key.
        /// </value>
        public static string DialogKey
        {
            // Static, so callers can get the key without creating the view model.
            get
            {
                // A fixed key that is the same for every instance, so all of them share one dialog
                // identity.
                return "BarbudaAntiguaWarning";
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BarbudaAntiguaWarningViewModel" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="title">The title.</param>
        public BarbudaAntiguaWarningViewModel(string message, string title) : base(message, title)
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore warning].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [ignore warning]; otherwise, <c>false</c>.
        /// </value>
        public bool IgnoreWarning { get; set; }
    }
}
