/*
 * Draws one padded, filled rectangle in the current LED color of an Asetek LED sensor view model
 * and shows it as this Image's source. A change to ActualColor records the start frame, start
 * color and end color. Each frame, those values and the view model go to
 * AsetekLedColorEffectController, which writes the next color into drawingColor and reports
 * whether a new bitmap is needed. Frames come from the shared LedColorAnimationController: loading
 * subscribes to it and starts it, and unloading unsubscribes and stops it. Size and Padding
 * changes rebuild the drawing rectangle, and a size change also drops the cached bitmap.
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
    public class AsetekLedColorViewControl : Image
    {
        #region "Private members"

        /// <summary>
        /// The area that Render fills, in device-independent units, equal to the control bounds
        /// minus Padding. It keeps its default value until InitDrawingRect runs with a non-zero
        /// size.
        /// </summary>
        private Rect drawingRect;
        /// <summary>
        /// Reused from frame to frame and cleared before each draw. It is set to null on resize so
        /// that Render creates one that matches the new pixel size.
        /// </summary>
        private RenderTargetBitmap bitmap;
        /// <summary>
        /// The color of the last computed frame. It is passed by reference to the effect
        /// controller, which overwrites it with the next color.
        /// </summary>
        private Color drawingColor = LedExtensions.DEFAULT_OFF_COLOR;
        /// <summary>
        /// Null until ActualColor first changes. After that it holds the start frame and the two
        /// colors of the latest color change.
        /// </summary>
        private LedColorTempControlledEffectParameters tempFxParams = null;
        private readonly Common.Shared.Logger.ILog logger;

        /// <summary>
        /// Set by RunAnimation and cleared after each frame that RenderFrame handles. This way the
        /// first frame after a restart reaches the effect controller with the flag raised.
        /// </summary>
        private bool IsFirstFrame = false;
        #endregion

        #region Dependency Properties
        /// <summary>
        /// Color
        /// </summary>
        public static readonly DependencyProperty ActualColorProperty = DependencyProperty.Register("ActualColor", typeof(RgbColor), typeof(AsetekLedColorViewControl),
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
            // The two type tests guard the casts below, so a null value or a value of another type
            // skips the update.
            if (args.OldValue is RgbColor && args.NewValue is RgbColor)
            {
                RgbColor oldValue = (RgbColor)args.OldValue;
                RgbColor newValue = (RgbColor)args.NewValue;

                // A change that starts from the off color begins at the new color instead of
                // rising from off. For example, going from off to red gives start red and end red.
                if (oldValue.Equals(LedExtensions.DEFAULT_OFF_RGB_COLOR))
                    oldValue = newValue;

                ((AsetekLedColorViewControl)obj).UpdateActualColor(oldValue, newValue);
            }
        }

        private void UpdateActualColor(RgbColor oldValue, RgbColor newValue)
        {
            // An empty new color is shown as off, and an empty old color falls back to the new
            // color after that substitution, so both ends of the change always hold a value.
            newValue = newValue.IsEmpty ? LedExtensions.DEFAULT_OFF_RGB_COLOR : newValue;
            oldValue = oldValue.IsEmpty ? newValue : oldValue;

            // The start frame is read from the shared animation controller, so the change is timed
            // on the same frame counter that later drives RenderFrame.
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
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register("Padding", typeof(Thickness), typeof(AsetekLedColorViewControl),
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
            AsetekLedColorViewControl source = (AsetekLedColorViewControl)obj;
            // The rectangle is recomputed first so that the redraw forced next uses the new
            // padding.
            source.InitDrawingRect();
            source.InvalidateRendering();
        }
        #endregion

        #region "Constructors"
        static AsetekLedColorViewControl() { }

        /// <summary>
        /// Initializes a new instance of the AsetekLedColorViewControl class.
        /// </summary>
        public AsetekLedColorViewControl()
            :base()
        {
            // Created before the try block so that the catch below can log.
            this.logger = this.CreateLogger();

            try
            {
                // Pixel snapping and aliased edges keep the edges of the solid rectangle sharp
                // instead of blended.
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
                // Subscribes and marks the first frame, then draws the current frame at once
                // instead of waiting for the next tick.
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
                // The cached bitmap has the old pixel size, so it is dropped and the next Render
                // allocates a new one.
                if (this.bitmap != null)
                {
                    this.bitmap.Clear();
                    this.bitmap = null;
                }
                // Resets the remembered color, so the next frame is compared against the off color
                // and not the color drawn at the old size.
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
            // Takes the whole arranged slot instead of Image's sizing from Source. ActualWidth and
            // ActualHeight then follow layout, not the bitmap this control produces.
            return finalSize;
        }
        #endregion

        #region Update/Invalidate
        private void InvalidateRendering()
        {
            try
            {
                // Before the control is loaded nothing subscribes. OnLoaded calls this again once
                // the control is loaded.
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
            // Detaching the handler stops the shared controller from calling this control after it
            // is unloaded.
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
                // A hidden control, or one without an Asetek view model, skips the frame and
                // leaves IsFirstFrame set until a frame is actually handled.
                if (Visibility == System.Windows.Visibility.Visible && (DataContext is AsetekLedColorSensorViewModel))
                {
                    // drawingColor is updated in place, and the bitmap is rebuilt only when the
                    // call returns true.
                    if (AsetekLedColorEffectController.NextIteration((AsetekLedColorSensorViewModel)DataContext, frameIndex, this.tempFxParams, ref this.drawingColor, ref IsFirstFrame))
                        this.Source = Render();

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
            // At zero size there is nothing to draw, and returning null clears the Image source.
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
            // The same bitmap object is returned every frame and redrawn in place.
            return bitmap;
        }
        private void InitDrawingRect()
        {
            if (ActualWidth == 0 || ActualHeight == 0)
                return;

            Thickness padding = this.Padding;

            // For example, a 40 by 20 control with padding 2 on every side gives Rect(2, 2, 36,
            // 16).
            this.drawingRect = new Rect(
                padding.Left,
                padding.Top,
                ActualWidth - padding.Left - padding.Right,
                ActualHeight - padding.Top - padding.Bottom);
        }
        #endregion
    }
}
