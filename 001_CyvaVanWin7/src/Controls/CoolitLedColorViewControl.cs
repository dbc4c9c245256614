/*
 * Shows the current color of a Coolit LED sensor view model as one filled rectangle inside
 * Padding, rendered into a bitmap that becomes this Image's source. ActualColor changes are stored
 * as transition parameters: the frame index when the change happened, the old color and the new
 * color. On every tick of the shared LedColorAnimationController, CoolitLedColorEffectController
 * receives the view model, the frame index and those parameters. It writes the color to draw and
 * reports whether the bitmap must be redrawn. Load and unload subscribe to and stop the shared
 * controller. LedMode and Padding changes restart it so that the next frame is drawn even if its
 * color is unchanged, and resizing drops the cached bitmap.
 */
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.ViewModels.Sensors;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CyvaVan.Win7.Controls
{
    /// <summary>
    /// Represents an Lighting Node/Controller drawing control
    /// </summary>
    public class CoolitLedColorViewControl : Image
    {
        #region "Private members"

        /// <summary>
        /// The filled area in device-independent units: the control bounds inset by Padding. It is
        /// only set once the control has a non-zero size.
        /// </summary>
        private Rect drawingRect;
        /// <summary>
        /// Cached render target, cleared and redrawn on each rebuild. It is set to null when the
        /// size changes so that a bitmap of the new size is made.
        /// </summary>
        private RenderTargetBitmap bitmap;
        /// <summary>
        /// The color from the previous frame. The effect controller reads it and replaces it by
        /// reference.
        /// </summary>
        private Color drawingColor = LedExtensions.DEFAULT_OFF_COLOR;
        /// <summary>
        /// Null until the first ActualColor change. Later changes replace it with a new start frame
        /// and new start and end colors.
        /// </summary>
        private LedColorTempControlledEffectParameters tempFxParams = null;
        private readonly Common.Shared.Logger.ILog logger;

        /// <summary>
        /// Raised by RunAnimation and lowered after each frame that RenderFrame processes. It tells
        /// the effect controller that this is the first frame since the restart.
        /// </summary>
        private bool IsFirstFrame = false;
        #endregion

        #region Dependency Properties

        /// <summary>
        /// LedMode
        /// </summary>
        public static readonly DependencyProperty LedModeProperty = DependencyProperty.Register("LedMode", typeof(CoolitLedMode), typeof(CoolitLedColorViewControl),
                new FrameworkPropertyMetadata(OnCoolitDeviceLedModeChanged));

        /// <summary>
        /// Gets or sets the LED mode.
        /// </summary>
        /// <value>The LED mode.</value>
        [System.ComponentModel.Bindable(true)]
        public CoolitLedMode LedMode
        {
            get { return (CoolitLedMode)GetValue(LedModeProperty); }
            set { SetValue(LedModeProperty, (CoolitLedMode)value); }
        }

        private static void OnCoolitDeviceLedModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            CoolitLedColorViewControl source = (CoolitLedColorViewControl)obj;
            // Restarting the animation raises IsFirstFrame, so the next frame is redrawn even when
            // the computed color stays the same.
            source.InvalidateRendering();
        }


        /// <summary>
        /// Color
        /// </summary>
        public static readonly DependencyProperty ActualColorProperty = DependencyProperty.Register("ActualColor", typeof(RgbColor), typeof(CoolitLedColorViewControl),
                new FrameworkPropertyMetadata(LedExtensions.DEFAULT_OFF_RGB_COLOR, OnActualColorChanged));
        /// <summary>
        /// Gets or sets the actual color.
        /// </summary>
        /// <value>The actual color.</value>
        [System.ComponentModel.Bindable(true)]
        public RgbColor ActualColor
        {
            get { return (RgbColor)GetValue(ActualColorProperty); }
            set { SetValue(ActualColorProperty, (RgbColor)value); }
        }
        private static void OnActualColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Both values must be RgbColor before the casts below. Null or any other type leaves
            // the transition unchanged.
            if (args.OldValue is RgbColor && args.NewValue is RgbColor)
            {
                RgbColor oldValue = (RgbColor)args.OldValue;
                RgbColor newValue = (RgbColor)args.NewValue;

                // Moving away from the off color starts at the target directly. For example, going
                // from off to blue stores blue as both start and end.
                if (oldValue.Equals(LedExtensions.DEFAULT_OFF_RGB_COLOR))
                    oldValue = newValue;

                ((CoolitLedColorViewControl)obj).UpdateActualColor(oldValue, newValue);
            }
        }

        private void UpdateActualColor(RgbColor oldValue, RgbColor newValue)
        {
            // An empty new color becomes the off color. An empty old color then takes that result,
            // so the transition never has an empty end.
            newValue = newValue.IsEmpty ? LedExtensions.DEFAULT_OFF_RGB_COLOR : newValue;
            oldValue = oldValue.IsEmpty ? newValue : oldValue;

            // The frame index comes from the same controller that supplies later frame indexes, so
            // the effect controller can measure how far the transition has gone.
            this.tempFxParams = new LedColorTempControlledEffectParameters()
            {
                StartFrameIndex = LedColorAnimationController.Instance.FrameIndex,
                StartColor = oldValue,
                EndColor = newValue,
            };
        }

        /// <summary>
        /// Padding
        /// </summary>
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register("Padding", typeof(Thickness), typeof(CoolitLedColorViewControl),
                 new FrameworkPropertyMetadata(OnPaddingChanged));
        /// <summary>
        /// Gets or sets the padding.
        /// </summary>
        /// <value>The padding.</value>
        [System.ComponentModel.Bindable(true)]
        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, (Thickness)value); }
        }
        private static void OnPaddingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            CoolitLedColorViewControl source = (CoolitLedColorViewControl)obj;
            // The inset rectangle is rebuilt before the restart so that the forced frame is drawn
            // with the new padding.
            source.InitDrawingRect();
            source.InvalidateRendering();
        }
        #endregion

        #region "Constructors"
        static CoolitLedColorViewControl() { }

        /// <summary>
        /// Initializes a new instance of the CoolitLedColorViewControl class.
        /// </summary>
        public CoolitLedColorViewControl()
            :base()
        {
            // Assigned outside the try block so that any failure below can be logged.
            this.logger = this.CreateLogger();

            try
            {
                // Snapping to device pixels with aliased edges draws the rectangle's border
                // without blending.
                this.SnapsToDevicePixels = true;
                RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);

                this.Loaded += OnLoaded;
                this.Unloaded += OnUnloaded;
                this.SizeChanged += OnSizeChanged;
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        #endregion

        #region Event handlers
        public void OnLoaded(object sender, RoutedEventArgs args)
        {
            try
            {
                // Starts frame delivery and raises IsFirstFrame, then draws the current frame
                // immediately.
                InvalidateRendering();
                this.RenderFrame(LedColorAnimationController.Instance.FrameIndex);
            }
            catch(Exception ex)
            {
                logger.Error(ex);
            }
        }
        public void OnUnloaded(object sender, RoutedEventArgs args)
        {
            try
            {
                // Exceptions from the shared controller during unload are logged, not passed on.
                StopAnimation();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
        public void OnSizeChanged(object sender, RoutedEventArgs args)
        {
            try
            {
                // The old bitmap matches the previous pixel size, so it is released, and Render
                // makes a new one.
                if (this.bitmap != null)
                {
                    this.bitmap.Clear();
                    this.bitmap = null;
                }
                // Forgets the last drawn color, so the first frame after a resize is compared
                // against the off color.
                this.drawingColor = LedExtensions.DEFAULT_OFF_COLOR;
                InitDrawingRect();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
        protected override System.Windows.Size MeasureOverride(System.Windows.Size availableSize)
        {
            return base.MeasureOverride(availableSize);
        }
        protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
        {
            // Returns the whole slot instead of Image's Source-based arrangement. The control's
            // actual size then comes from layout, not from the bitmap it renders itself.
            return finalSize;
        }
        #endregion

        #region Update/Invalidate
        private void InvalidateRendering()
        {
            try
            {
                // Does nothing while the control is not loaded. OnLoaded calls this method itself
                // later.
                if (IsLoaded)
                    RunAnimation();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
        private void RunAnimation()
        {
            IsFirstFrame = true;

            var controller = LedColorAnimationController.Instance;
            // The controller adds a handler only once, so repeated invalidations keep one frame
            // callback.
            controller.AnimationFrameReached += OnAnimationFrameReached;
            controller.RunAnimation();
        }
        private void StopAnimation()
        {
            LedColorAnimationController controller = LedColorAnimationController.Instance;
            // Removing the handler means the shared controller no longer renders this control
            // after unload.
            controller.AnimationFrameReached -= OnAnimationFrameReached;
            controller.StopAnimation();
        }

        private void OnAnimationFrameReached(object sender, LedColorAnimationController.LedStripAnimationEventArgs e)
        {
            this.RenderFrame(e.FrameIndex);
        }

        private void RenderFrame(int frameIndex)
        {
            try
            {
                // The frame is skipped unless the control is visible and its DataContext is a
                // Coolit view model. IsFirstFrame then stays raised for the next frame.
                if (Visibility == System.Windows.Visibility.Visible && (DataContext is CoolitLedColorSensorViewModel))
                {
                    // The effect controller writes the new color into drawingColor. A new image is
                    // rendered only when it returns true.
                    if (CoolitLedColorEffectController.NextIteration((CoolitLedColorSensorViewModel)DataContext, frameIndex, this.tempFxParams, ref this.drawingColor, ref IsFirstFrame))
                        this.Source = Render();

                    // Lowered after any processed frame, whether or not a redraw happened.
                    IsFirstFrame = false;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }
        private ImageSource Render()
        {
            // A control without size draws nothing, and the null result clears its Source.
            if (ActualWidth == 0 || ActualHeight == 0)
                return null;

            DrawingVisual drawingVisual = new DrawingVisual();

            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                drawingContext.DrawRectangle(new SolidColorBrush(drawingColor), null, drawingRect);

            if (this.bitmap == null)
                this.bitmap = new RenderTargetBitmap((Int32)ActualWidth, (Int32)ActualHeight, 96, 96, PixelFormats.Default);
            else
                this.bitmap.Clear();

            this.bitmap.Render(drawingVisual);
            // Returns the cached bitmap itself, which later frames redraw in place.
            return bitmap;
        }
        private void InitDrawingRect()
        {
            if (ActualWidth == 0 || ActualHeight == 0)
                return;

            Thickness padding = this.Padding;

            // For example, at 50 by 12 with padding of 1 on each side, the rectangle is Rect(1, 1,
            // 48, 10).
            this.drawingRect = new Rect(
                padding.Left,
                padding.Top,
                ActualWidth - padding.Left - padding.Right,
                ActualHeight - padding.Top - padding.Bottom);
        }
        #endregion
    }
}
