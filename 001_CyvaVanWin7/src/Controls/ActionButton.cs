using System.Windows.Controls;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// A window's action button, such as its close button; as its own type, styles can target it.
    /// </summary>
    public class ActionButton : Button
    {
    }
}
