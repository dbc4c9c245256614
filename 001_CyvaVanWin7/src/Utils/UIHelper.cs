using System.Windows;
using System.Windows.Media;

namespace CyvaVan.Win7.Utils
{
    public static class UIHelper
    {
        /// <summary>
        /// The first descendant of the parent, depth first in the visual tree, that is a T named
        /// childName; null if there is none.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : FrameworkElement
        {
            if (parent == null)
            {
                return null;
            }

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T element && element.Name == childName)
                {
                    return element;
                }

                T found = FindChild<T>(child, childName);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
