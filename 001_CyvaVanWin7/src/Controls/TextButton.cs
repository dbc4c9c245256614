using System.Windows.Controls;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// A button that shows text; as its own type, styles can target it.
    /// </summary>
    public class TextButton : Button
    {
    }
}
