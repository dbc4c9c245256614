/*
 * Declares empty subclasses of the Telerik label as distinct types; SensorNameLabel derives from
 * the local Label instead.
 */
namespace CyvaVan.Win7.Controls
{
    public class Label : Telerik.Windows.Controls.Label
    {
    }

    public class TopHeader : Telerik.Windows.Controls.Label
    {
    }

    public class BottomHeader : Telerik.Windows.Controls.Label
    {
    }

    public class Title : Telerik.Windows.Controls.Label
    {
    }

    public class SensorNameLabel : Label
    {
    }
}
