/*
 * Attached AutoTooltip flag for TextBlock. Turning it on enables ellipsis trimming and shows the
 * full text as a tooltip only while the text is cut off. The check runs once when the flag becomes
 * true and again on every SizeChanged. Turning it off only detaches the handler, so trimming and
 * any current tooltip stay in place.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace CyvaVan.Win7.Controls {
    public class TextBlockUtils {
        public static bool GetAutoTooltip(DependencyObject obj) {
            return (bool)obj.GetValue(AutoTooltipProperty);
        }

        public static void SetAutoTooltip(DependencyObject obj, bool value) {
            obj.SetValue(AutoTooltipProperty, value);
        }

        // Using a DependencyProperty as the backing store for AutoTooltip.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AutoTooltipProperty =
            DependencyProperty.RegisterAttached("AutoTooltip", typeof(bool), typeof(TextBlockUtils), new PropertyMetadata(false, OnAutoTooltipPropertyChanged));

        /// <summary>
        /// WPF calls this only when the value actually changes, so setting true repeatedly does not
        /// attach the handler twice; targets that are not TextBlocks are ignored.
        /// </summary>
        private static void OnAutoTooltipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var textBlock = d as TextBlock;
            if (textBlock == null) return;

            if (e.NewValue.Equals(true)) {
                textBlock.TextTrimming = TextTrimming.CharacterEllipsis;
                ComputeAutoTooltip(textBlock);

                textBlock.SizeChanged += TextBlock_SizeChanged;
            } else {
                textBlock.SizeChanged -= TextBlock_SizeChanged;
            }
        }

        private static void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e) {
            var textBlock = sender as TextBlock;
            ComputeAutoTooltip(textBlock);
        }

        private static void ComputeAutoTooltip(TextBlock textBlock) {
            // Measuring with unbounded space makes DesiredSize the untrimmed text width. For
            // example, ActualWidth 80 against a desired width of 120 means the text is trimmed and
            // gets a tooltip, while 120 against 120 clears it.
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            var textIsTooLong = textBlock.ActualWidth < textBlock.DesiredSize.Width;

            if (textIsTooLong) {
                var toolTip = new ToolTip();
                // When Text is bound, the tooltip shares the binding, so it follows later text changes.
                var textBinding = BindingOperations.GetBindingBase(textBlock, TextBlock.TextProperty);
                if (textBinding != null) {
                    toolTip.SetBinding(ContentControl.ContentProperty, textBinding);
                } else {
                    toolTip.Content = textBlock.Text;
                }
                ToolTipService.SetToolTip(textBlock, toolTip);
            } else {
                ToolTipService.SetToolTip(textBlock, null);
            }
        }
    }
}
