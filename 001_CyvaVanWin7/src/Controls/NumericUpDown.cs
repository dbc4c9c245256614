/*
 * Extends the Telerik RadNumericUpDown with its own ValueChanged event, whose arguments also
 * record which input last touched the control: a key press in the text box, or a click on the
 * increase or decrease button. Handlers hooked onto the template parts store that source in
 * lastSourceType, and it is never reset. A change from any other cause therefore carries the last
 * source seen, or Unspecified before any input. Events are forwarded only while the control is
 * editable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;

namespace CyvaVan.Win7.Controls
{
    public class NumericUpDown : RadNumericUpDown
    {

        #region Events

        /// <summary>
        /// This declaration hides the base event of the same name, so subscribers through this type
        /// receive NumericUpDownValueChangedEventArgs, while base.ValueChanged still feeds
        /// OnValueChanged.
        /// </summary>
        public event EventHandler<NumericUpDownValueChangedEventArgs> ValueChanged;

        #endregion

        #region Constructors

        public NumericUpDown()
        {
            base.ValueChanged += OnValueChanged;
        }
        ~NumericUpDown()
        {
            base.ValueChanged -= OnValueChanged;
        }

        #endregion

        #region Overrides of RadNumericUpDown

        public void OnValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (this.IsEditable)
            {
                // When the value is cleared and a real lower bound is set, no event is raised for
                // the empty value. The deferred assignment of Minimum later raises its own change
                // event.
                if (this.Minimum > double.MinValue && !e.NewValue.HasValue)
                {
                    // We must update the value of the control after
                    // the value of the attached property has been changed.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() => this.Value = this.Minimum));
                    return;
                }
                OnValueChanged(new NumericUpDownValueChangedEventArgs(e.OldValue, e.NewValue, lastSourceType));
            }
        }

        public override void OnApplyTemplate()
        {
            // Template parts are looked up by name, and a missing part is skipped, so that kind of
            // input never updates the recorded source.
            var textBox = GetTemplateChild("textbox") as TextBox;
            if (textBox != null)
                textBox.PreviewKeyDown += (sender, e) =>
                    {
                        lastSourceType = NumericUpDownValueChangedSourceType.TextBox;
                    };
            var increaseButton = GetTemplateChild("increase") as RepeatButton;
            if (increaseButton != null)
                increaseButton.Click += (sender, e) =>
                    {
                        lastSourceType = NumericUpDownValueChangedSourceType.ButtonUp;
                    };


            var decreaseButton = GetTemplateChild("decrease") as RepeatButton;
            if (decreaseButton != null)
                decreaseButton.Click += (sender, e) =>
                    {
                        lastSourceType = NumericUpDownValueChangedSourceType.ButtonDown;
                    };
            base.OnApplyTemplate();
        }

        #endregion

        #region Virtual methods  
  
        protected virtual void OnValueChanged(NumericUpDownValueChangedEventArgs e)
        {
            var handler = ValueChanged;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region Public classes

        public class NumericUpDownValueChangedEventArgs : RadRangeBaseValueChangedEventArgs
        {
            public NumericUpDownValueChangedSourceType SourceType { get; set; }
            public NumericUpDownValueChangedEventArgs(double? oldValue, double? newValue, NumericUpDownValueChangedSourceType sourceType) : base(oldValue, newValue)
            {
                SourceType = sourceType;
            }
        }

        /// <summary>
        /// Unspecified is the field's default value, and it is kept until the first key press or
        /// button click.
        /// </summary>
        public enum NumericUpDownValueChangedSourceType
        {
            Unspecified,
            ButtonUp,
            ButtonDown,
            TextBox
        }

        #endregion

        #region Private

        private NumericUpDownValueChangedSourceType lastSourceType;

        #endregion
    }
}
