/*
 * Shows a DRAM module's single-color LED as an image whose fill color is stepped frame by frame
 * from the shared LedColorAnimationController. Changes to mode, brightness, padding or a
 * false-to-true Trigger call InvalidateRendering, which re-subscribes to frame callbacks once the
 * control is loaded. A new ActualColor instead records a start color, an end color and the
 * controller frame of the change, for the effect controller to fade between. Each frame callback
 * turns the controller's global frame number into a count relative to startAtFrame. It then asks
 * DramLedColorEffectController.NextIteration for the next color and redraws only when that call
 * returns true.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.Controls {
    public class DramLedColorViewControl : Image {

        /// <summary>
        /// Area filled with the LED color: the control's actual size inset by Padding, rebuilt on
        /// resize and on padding changes.
        /// </summary>
        private Rect drawingRect;

        /// <summary>
        /// Cached render target of fixed pixel size, cleared and reused each frame; OnSizeChanged
        /// drops it so Render builds one at the new size.
        /// </summary>
        private RenderTargetBitmap bitmap;

        /// <summary>
        /// Color the next Render fills with, written by the effect controller through a ref
        /// argument; starts as, and is reset on resize to, the off gray.
        /// </summary>
        private Color drawingColor = LedExtensions.DEFAULT_OFF_COLOR;

        /// <summary>
        /// Transition set by UpdateActualColor: colors before and after the latest ActualColor
        /// change plus the controller frame at which it happened.
        /// </summary>
        private LedColorTempControlledEffectParameters tempFxParams;

        private readonly ILog logger;

        /// <summary>
        /// Set by RunAnimation so the next frame callback anchors startAtFrame; cleared after the
        /// first visible frame, and also passed by ref to NextIteration.
        /// </summary>
        private bool isFirstFrame;
        /// <summary>
        /// Controller frame number treated as frame zero of this control's animation.
        /// </summary>
        private int startAtFrame;

        public DramLedColorViewControl() {
            this.logger = this.CreateLogger();
            try {
                this.SnapsToDevicePixels = true;
                RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);

                this.Loaded += this.OnLoaded;
                this.Unloaded += this.OnUnloaded;
                this.SizeChanged += this.OnSizeChanged;
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        public static readonly DependencyProperty LedModeProperty =
            DependencyProperty.Register(nameof(LedMode), typeof(DramLedMode),
                typeof(DramLedColorViewControl), new FrameworkPropertyMetadata(OnLedModeChanged));

        [Bindable(true)]
        public DramLedMode LedMode {
            get => (DramLedMode)this.GetValue(DramLedColorViewControl.LedModeProperty);
            set => this.SetValue(DramLedColorViewControl.LedModeProperty, value);
        }

        private static void OnLedModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            DramLedColorViewControl led = (DramLedColorViewControl)obj;
            // Only restarts the animation; the new mode value is not read in this control.
            led.InvalidateRendering();
        }

        public static readonly DependencyProperty BrightnessProperty =
            DependencyProperty.Register(nameof(Brightness), typeof(int),
                typeof(DramLedColorViewControl), new FrameworkPropertyMetadata(OnBrightnessChanged));

        [Bindable(true)]
        public int Brightness {
            get => (int)this.GetValue(DramLedColorViewControl.BrightnessProperty);
            set => this.SetValue(DramLedColorViewControl.BrightnessProperty, value);
        }

        private static void OnBrightnessChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            DramLedColorViewControl led = (DramLedColorViewControl)obj;
            led.InvalidateRendering();
        }

        public static readonly DependencyProperty ActualColorProperty =
            DependencyProperty.Register(nameof(ActualColor), typeof(RgbColor),
                typeof(DramLedColorViewControl), new FrameworkPropertyMetadata(LedExtensions.DEFAULT_OFF_RGB_COLOR, OnActualColorChanged));

        [Bindable(true)]
        public RgbColor ActualColor {
            get => (RgbColor)this.GetValue(DramLedColorViewControl.ActualColorProperty);
            set => this.SetValue(DramLedColorViewControl.ActualColorProperty, value);
        }

        private static void OnActualColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            // Any other value type leaves the previous transition in place.
            if (args.OldValue is RgbColor && args.NewValue is RgbColor) {
                RgbColor oldValue = (RgbColor)args.OldValue;
                RgbColor newValue = (RgbColor)args.NewValue;
                // Leaving the off gray starts the transition at the new color, so the first real
                // color appears without fading in from gray.
                if (Equals(oldValue, LedExtensions.DEFAULT_OFF_RGB_COLOR)) {
                    oldValue = newValue;
                }
                DramLedColorViewControl led = (DramLedColorViewControl)obj;
                led.UpdateActualColor(oldValue, newValue);
            }
        }

        private void UpdateActualColor(RgbColor oldValue, RgbColor newValue) {
            // Example: red to an empty color gives the transition red to off gray; empty to blue
            // gives blue to blue, so no fade.
            newValue = newValue.IsEmpty ? LedExtensions.DEFAULT_OFF_RGB_COLOR : newValue;
            oldValue = oldValue.IsEmpty ? newValue : oldValue;
            // StartFrameIndex is the controller's global frame number, not the relative frame
            // RenderFrame receives.
            this.tempFxParams = new() {
                StartFrameIndex = LedColorAnimationController.Instance.FrameIndex,
                StartColor = oldValue,
                EndColor = newValue
            };
        }

        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register(nameof(Padding), typeof(Thickness),
                typeof(DramLedColorViewControl), new FrameworkPropertyMetadata(OnPaddingChanged));

        [Bindable(true)]
        public Thickness Padding {
            get => (Thickness)this.GetValue(DramLedColorViewControl.PaddingProperty);
            set => this.SetValue(DramLedColorViewControl.PaddingProperty, value);
        }

        private static void OnPaddingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            DramLedColorViewControl led = (DramLedColorViewControl)obj;
            // The rectangle is rebuilt before the restart so the next frames draw with the new
            // padding.
            led.InitDrawingRect();
            led.InvalidateRendering();
        }

        public static readonly DependencyProperty TriggerProperty =
            DependencyProperty.Register(nameof(Trigger), typeof(bool),
                typeof(DramLedColorViewControl), new FrameworkPropertyMetadata(OnTriggerChanged));

        [Bindable(true)]
        public bool Trigger {
            get => (bool)this.GetValue(DramLedColorViewControl.TriggerProperty);
            set => this.SetValue(DramLedColorViewControl.TriggerProperty, value);
        }

        private static async void OnTriggerChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args) {
            // Acts only on a false-to-true change; setting true again or switching to false does
            // nothing.
            if (args.NewValue != null && (bool)args.NewValue &&
                args.OldValue != null && !(bool)args.OldValue) {
                DramLedColorViewControl led = (DramLedColorViewControl)obj;
                // The restart happens 400 ms later on the UI context, and only if the control is
                // still loaded then.
                await Task.Delay(TimeSpan.FromMilliseconds(400));
                led.InvalidateRendering();
            }
        }

        public void OnLoaded(object sender, RoutedEventArgs args) {
            try {
                this.InvalidateRendering();
                // Draws the controller's current global frame at once, so a color shows before the
                // next tick; if visible, this also clears isFirstFrame, so later callbacks take
                // the re-anchoring branch.
                this.RenderFrame(LedColorAnimationController.Instance.FrameIndex);
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        public void OnUnloaded(object sender, RoutedEventArgs args) {
            try {
                this.StopAnimation();
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        public void OnSizeChanged(object sender, RoutedEventArgs args) {
            try {
                // RenderTargetBitmap has a fixed pixel size, so the old one is discarded and
                // Render creates one matching the new size.
                if (this.bitmap != null) {
                    bitmap.Clear();
                    this.bitmap = null;
                }
                this.drawingColor = LedExtensions.DEFAULT_OFF_COLOR;
                this.InitDrawingRect();
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        protected override Size MeasureOverride(Size availableSize) {
            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize) {
            // Takes the full size the parent arranges instead of the size Image derives from its
            // Source, so the rectangle fills the slot.
            return finalSize;
        }

        private void InvalidateRendering() {
            try {
                // Before loading nothing starts; OnLoaded makes the same call once the control is
                // in the tree.
                if (this.IsLoaded) {
                    this.RunAnimation();
                }
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        private void RunAnimation() {
            this.isFirstFrame = true;
            LedColorAnimationController led = LedColorAnimationController.Instance;
            // The controller adds a handler only once, so repeated calls keep one frame callback.
            led.AnimationFrameReached += this.OnAnimationFrameReached;
            led.RunAnimation();
        }

        private void StopAnimation() {
            LedColorAnimationController led = LedColorAnimationController.Instance;
            led.AnimationFrameReached -= this.OnAnimationFrameReached;
            led.StopAnimation();
        }

        private void OnAnimationFrameReached(object sender, LedColorAnimationController.LedStripAnimationEventArgs e) {
            if (this.isFirstFrame) {
                this.startAtFrame = e.FrameIndex;
            } else {
                // Later callbacks re-anchor to the view model's DialogTimestamp at ten frames per
                // second: 2,350 ms elapsed gives (int)2350 / 100 = 23, so frame 23 is drawn;
                // without a timestamp the anchor is kept.
                if (this.DataContext is DramBaseLedColorSensorViewModel viewModel &&
                    viewModel.DialogTimestamp != default) {
                    this.startAtFrame = e.FrameIndex - (int)DateTime.Now.Subtract(viewModel.DialogTimestamp).TotalMilliseconds / 100;
                }
            }
            long frame = e.FrameIndex - this.startAtFrame;
            // A negative difference such as -5 is shifted up by int.MaxValue to 2147483642, so the
            // index passed on stays non-negative.
            if (frame < 0) {
                frame = frame + ((long)int.MaxValue);
            }
            this.RenderFrame((int)frame);
        }

        private void RenderFrame(int frameIndex) {
            try {
                // Hidden controls or a DataContext of another type skip the effect controller
                // entirely, and isFirstFrame keeps its value.
                if (this.Visibility == Visibility.Visible &&
                    this.DataContext is DramLedColorSensorViewModel viewModel) {
                    // Source is replaced only when NextIteration returns true; otherwise the last
                    // image stays.
                    if (DramLedColorEffectController.NextIteration(viewModel, frameIndex, this.tempFxParams, ref this.drawingColor, ref this.isFirstFrame)) {
                        this.Source = this.Render();
                    }
                    this.isFirstFrame = false;
                }
            } catch (Exception e) {
                this.logger.Error(e);
            }
        }

        private ImageSource Render() {
            // Returns null before layout has given the control a size.
            if (this.ActualWidth == 0 || this.ActualHeight == 0) {
                return null;
            }

            DrawingVisual drawingVisual = new();
            using (DrawingContext drawingContext = drawingVisual.RenderOpen()) {
                // Draws one rectangle with no pen; after Clear, pixels outside drawingRect stay
                // transparent.
                drawingContext.DrawRectangle(new SolidColorBrush(this.drawingColor), null, this.drawingRect);
            }
            if (this.bitmap == null) {
                // At 96 DPI one device-independent unit is one pixel; the size is truncated to
                // whole pixels.
                this.bitmap = new((int)this.ActualWidth, (int)this.ActualHeight, 96, 96, PixelFormats.Default);
            } else {
                this.bitmap.Clear();
            }
            this.bitmap.Render(drawingVisual);
            return this.bitmap;
        }

        private void InitDrawingRect() {
            // With a zero size the previous rectangle is kept; OnSizeChanged calls this again once
            // a size exists.
            if (this.ActualWidth == 0 || this.ActualHeight == 0) {
                return;
            }
            // Example: a 40 x 20 control with padding 2 on every side gives Rect(2, 2, 36, 16).
            this.drawingRect = new Rect(
                this.Padding.Left,
                this.Padding.Top,
                this.ActualWidth - this.Padding.Left - this.Padding.Right,
                this.ActualHeight - this.Padding.Top - this.Padding.Bottom);
        }
    }
}
