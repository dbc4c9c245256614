using System.Windows;
using System.Windows.Media;

namespace CyvaVan.Win7.Utils
{
    public static class MousePositionUtil
    {
        /// <summary>
        /// The cursor position relative to the visual, read from the system cursor. During drag
        /// and drop WPF's Mouse.GetPosition is not updated, this is.
        /// </summary>
        public static Point CorrectGetPosition(Visual relativeTo)
        {
            Win32.POINT point;
            Win32.GetCursorPos(out point);
            return relativeTo.PointFromScreen(new Point(point.X, point.Y));
        }
    }
}
