// Stands in for Telerik.Windows.Controls.Label, the base of the client's label controls.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class Label : ContentControl
    {
    }
}
