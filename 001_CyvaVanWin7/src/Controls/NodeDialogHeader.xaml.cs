namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// Interaction logic for NodeDialogHeader.xaml
    /// </summary>
    public partial class NodeDialogHeader
    {
        /// <summary>
        /// The header has no code-behind logic; its XAML holds only an empty grid.
        /// </summary>
        public NodeDialogHeader()
        {
            InitializeComponent();
        }
    }
}
