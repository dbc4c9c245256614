/*
 * Turns a SelectionChanged event into the selector's current item, for use with MvvmLight
 * event-to-command bindings.
 */
namespace CyvaVan.Win7.ValueConverters
{
    using global::System.Windows.Controls;
    using global::System.Windows.Controls.Primitives;

    using GalaSoft.MvvmLight.Command;

    public class SelectionChangedEventArgsToSelectedItemConverter : IEventArgsConverter
    {
        public object Convert(object value, object parameter)
        {
            // The casts throw unless the arguments are SelectionChangedEventArgs whose Source is a
            // Selector; the parameter is ignored.
            var selectionChangedEventArgs = (SelectionChangedEventArgs)value;
            var selector = (Selector)selectionChangedEventArgs.Source;
            return selector.SelectedItem;
        }
    }
}
