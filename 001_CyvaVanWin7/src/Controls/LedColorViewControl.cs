/*
 * Shows a single LED colour as a padded, filled rectangle drawn into a bitmap that becomes the
 * image source. Changing the bound actual colour records a fade from the previous colour to the
 * new one, starting at the shared animation controller's current frame. While loaded, the control
 * subscribes to that shared controller. Each frame event asks LedColorEffectController for the
 * next colour and re-renders only when a change is reported. Size or padding changes recompute the
 * drawing rectangle, and a size change also drops the cached bitmap so it is rebuilt at the new
 * size.
 */
namespace CyvaVan.Win7.Controls
{
    #region usings

    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;

    using CyvaVan.Common.Shared.Extensions;
    using CyvaVan.Common.Shared.Logger;
    using CyvaVan.Common.Shared.Settings;
    using CyvaVan.Core.ViewModels.Sensors;

    #endregion

    public class LedColorViewControl : Image
    {
        #region LedMode

        /// <summary>
        /// Any mode change restarts rendering with a forced first frame, provided the control is
        /// loaded.
        /// </summary>
        public static readonly DependencyProperty LedModeProperty =
            DependencyProperty.Register(
                "LedMode",
                typeof (CoolitLedMode),
                typeof (LedColorViewControl),
                new FrameworkPropertyMetadata(
                    OnCoolitDeviceLedModeChanged));

        [Bindable(true)]
        public CoolitLedMode LedMode
        {
            get { return (CoolitLedMode) GetValue(LedModeProperty); }
            set { SetValue(LedModeProperty, value); }
        }

        private static void OnCoolitDeviceLedModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var control = (LedColorViewControl) obj;
            control.InvalidateRendering();
        }

        #endregion

        #region ActualColor

        public static readonly DependencyProperty ActualColorProperty =
            DependencyProperty.Register(
                "ActualColor",
                typeof (RgbColor),
                typeof (LedColorViewControl),
                new FrameworkPropertyMetadata(
                    LedExtensions.DEFAULT_OFF_RGB_COLOR,
                    OnActualColorChanged));

        [Bindable(true)]
        public RgbColor ActualColor
        {
            get { return (RgbColor) GetValue(ActualColorProperty); }
            set { SetValue(ActualColorProperty, value); }
        }

        private static void OnActualColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // The type checks guard both casts; if either value is not an RgbColor, the fade
            // parameters are left untouched.
            if (args.OldValue is RgbColor && args.NewValue is RgbColor)
            {
                var control = (LedColorViewControl) obj;
                control.UpdateActualColor((RgbColor) args.OldValue, (RgbColor) args.NewValue);
            }
        }

        private void UpdateActualColor(RgbColor oldValue, RgbColor newValue)
        {
            // Empty colours are normalised. An empty new value becomes the off colour, and an
            // empty old value becomes the new one, so the first colour to arrive shows at once
            // instead of fading in.
            newValue = newValue.IsEmpty ? LedExtensions.DEFAULT_OFF_RGB_COLOR : newValue;
            oldValue = oldValue.IsEmpty ? newValue : oldValue;

            // Replacing the parameters restarts the fade, so the next frames blend from StartColor
            // to EndColor counted from this frame index.
            this.tempFxParams = new LedColorTempControlledEffectParameters
                {
                    StartFrameIndex = LedColorAnimationController.Instance.FrameIndex,
                    StartColor = oldValue,
                    EndColor = newValue
                };
        }

        #endregion

        #region Padding

        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register(
                "Padding",
                typeof (Thickness),
                typeof (LedColorViewControl),
                new FrameworkPropertyMetadata(
                    OnPaddingChanged));

        [Bindable(true)]
        public Thickness Padding
        {
            get { return (Thickness) GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        private static void OnPaddingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var control = (LedColorViewControl)obj;
            control.InitDrawingRect();
            control.InvalidateRendering();
        }

        #endregion

        /// <summary>
        /// Area inside the padding where the colour is drawn; InitDrawingRect fills it in.
        /// </summary>
        private Rect drawingRect;
        /// <summary>
        /// Cached render target, reused across frames until the size changes.
        /// </summary>
        private RenderTargetBitmap bitmap;
        /// <summary>
        /// Last colour rendered. LedColorEffectController overwrites it each frame and compares the
        /// new value against the old one to decide on a redraw.
        /// </summary>
        private Color drawingColor = LedExtensions.DEFAULT_OFF_COLOR;

        private LedColorTempControlledEffectParameters tempFxParams = null;

        readonly ILog logger;

        public LedColorViewControl()
        {
            logger = this.CreateLogger();

            try
            {
                // Pixel snapping and aliased edges keep the filled rectangle's edges sharp.
                SnapsToDevicePixels = true;
                RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
                Loaded += OnLoaded;
                Unloaded += OnUnloaded;
                SizeChanged += OnSizeChanged;
            }
            catch (System.Exception ex)
            {
                this.logger.Error(ex);
            }
            
        }

        public void OnLoaded(object sender, RoutedEventArgs args)
        {
            try
            {
                InvalidateRendering();
            }
            catch (System.Exception ex)
            {
                this.logger.Error(ex);
            }
            
        }

        public void OnUnloaded(object sender, RoutedEventArgs args)
        {
            try
            {
                StopAnimation();
            }
            catch (System.Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        public void OnSizeChanged(object sender, RoutedEventArgs args)
        {
            try
            {
                // The cached bitmap still has the old pixel size, so it is cleared and dropped,
                // and Render allocates a new one on the next redraw.
                if (this.bitmap != null)
                {
                    this.bitmap.Clear();
                    this.bitmap = null;
                }

                // Resetting to the off colour means the next frame counts as changed unless its
                // colour equals the off colour.
                this.drawingColor = LedExtensions.DEFAULT_OFF_COLOR;

                InitDrawingRect();
            }
            catch (System.Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Accepts the whole size it is given rather than using the base Image arrangement.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        private void InvalidateRendering()
        {
            try
            {
                // Before Loaded the control is not subscribed; OnLoaded calls this again once it
                // is.
                if (this.IsLoaded)
                {
                    RunAnimation();
                }
            }
            catch (System.Exception ex)
            {
                this.logger.Error(ex);
            }
            
        }

        private void RunAnimation()
        {
            this.IsFirstFrame = true;

            LedColorAnimationController controller = LedColorAnimationController.Instance;

            // Removing the handler before adding it keeps it subscribed exactly once, however many
            // times rendering is invalidated.
            controller.AnimationFrameReached -= OnAnimationFrameReached;
            controller.AnimationFrameReached += OnAnimationFrameReached;
            controller.RunAnimation();
        }

        private void StopAnimation()
        {
            LedColorAnimationController controller = LedColorAnimationController.Instance;

            // Unsubscribes this control from the shared singleton before asking the singleton to
            // stop.
            controller.AnimationFrameReached -= OnAnimationFrameReached;
            controller.StopAnimation();
        }

        private void OnAnimationFrameReached(object sender, LedColorAnimationController.LedStripAnimationEventArgs e)
        {
            RenderFrame(e.FrameIndex); // On the sender thread
        }

        private void RenderFrame(int frameIndex)
        {
            try
            {
                // Frames are skipped while the control is hidden or its data context is not a LED
                // colour view model. IsFirstFrame then stays set, so the first visible frame still
                // redraws.
                if (this.Visibility == System.Windows.Visibility.Visible && this.DataContext is CoolitLedColorSensorViewModel)
                {
                    var isRedrawNeeded = LedColorEffectController.NextIteration(
                        (CoolitLedColorSensorViewModel)this.DataContext,
                        frameIndex,
                        this.tempFxParams,
                        ref this.drawingColor,
                        ref this.IsFirstFrame);
                    if (isRedrawNeeded)
                    {
                        this.Source = Render();
                    }

                    // Cleared after every handled frame, whether or not it was drawn, so later
                    // frames redraw only when the colour changes.
                    this.IsFirstFrame = false;
                }
            }
            catch (System.Exception ex)
            {
                this.logger.Error(ex);
            }
        }

        private ImageSource Render()
        {
            // At zero size there is nothing to draw and no bitmap size to derive, so the image
            // source is cleared.
            if (this.ActualWidth == 0d || this.ActualHeight == 0d)
            {
                return null;
            }

            var drawingVisual = new DrawingVisual();

            using (var drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawRectangle(
                    new SolidColorBrush(this.drawingColor),
                    null,
                    this.drawingRect);
            }

            if (this.bitmap == null)
            {
                // The bitmap is sized in device pixels from the main window's transform. At an M11
                // of 1.5 the DPI is 144, and a 100 by 20 control gets a 150 by 30 pixel bitmap.
                var m = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;
                int dpi = (int)(96 * m.M11);
                this.bitmap = new RenderTargetBitmap(
                    (int)(ActualWidth * m.M11),
                    (int)(ActualHeight * m.M11),
                    dpi,
                    dpi,
                    PixelFormats.Default);
            }
            else
            {
                // A reused bitmap must be cleared of the previous frame before the new rectangle
                // is rendered.
                this.bitmap.Clear();
            }

            this.bitmap.Render(drawingVisual);

            return this.bitmap;
        }

        private void InitDrawingRect()
        {
            if (this.ActualWidth == 0d || this.ActualHeight == 0d || this.Padding == null)
            {
                return;
            }

            // Padding is subtracted from each side: a control 100 wide with left and right padding
            // of 2 yields a rectangle that starts at 2 and is 96 wide.
            this.drawingRect = new Rect(
                this.Padding.Left,
                this.Padding.Top,
                this.ActualWidth - this.Padding.Left - this.Padding.Right,
                this.ActualHeight - this.Padding.Top - this.Padding.Bottom);
        }

        /// <summary>
        /// Passed by reference into LedColorEffectController, so the first frame after a restart is
        /// always reported as needing a redraw.
        /// </summary>
        private bool IsFirstFrame;
    }
}
