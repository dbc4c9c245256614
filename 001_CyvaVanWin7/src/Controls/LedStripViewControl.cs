/*
 * Draws an LED strip preview as a bitmap that becomes this Image's Source, and repaints it on
 * frames from the shared LedColorAnimationController singleton. Loading the control or changing
 * most bound properties reaches RunAnimation, which sizes the colors array, subscribes
 * OnAnimationFrameReached and starts the controller; unloading unsubscribes and stops it. Each
 * frame goes through RenderFrame, where LedStripEffectController.NextIteration updates colors in
 * place, and a new image is drawn only when it reports a change. Mouse handlers keep hover and
 * press flags that RenderBackground reads for the border and fill, and a completed click makes
 * this strip the parent device's DialogMainPart.
 */
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CyvaVan.Win7.Controls
{
    public class LedStripViewControl : Image
    {
        #region Private Constants
        /// <summary>
        /// Default for LedCount: five LEDs are drawn as circles when no count is bound.
        /// </summary>
        private const int DEFAULT_LED_COUNT = 5;
        /// <summary>
        /// Default for LedSize, the circle diameter in device-independent units; Render halves it
        /// into the radius.
        /// </summary>
        private const double DEFAULT_LED_SIZE = 10.0;
        #endregion

        #region Private Fields
        /// <summary>
        /// One color per LED, written in place by LedStripEffectController.NextIteration and read
        /// by GetBrush; InitResources reallocates it whenever its length differs from LedCount.
        /// </summary>
        private Color[] colors;
        /// <summary>
        /// Reused render target; Render clears and redraws it each frame, and OnSizeChanged drops
        /// it so the next Render allocates one matching the new ActualWidth and ActualHeight.
        /// </summary>
        private RenderTargetBitmap bitmap;
        /// <summary>
        /// Color transition built by UpdateActualColor and handed to NextIteration on every frame;
        /// it stays null until ActualColor changes between two RgbColor values.
        /// </summary>
        private LedColorTempControlledEffectParameters tempFxParams;
        private readonly ILog logger;
        /// <summary>
        /// True between a mouse press on this control and the next release on it; combined with
        /// IsEntered to detect a completed click and to show the pressed look.
        /// </summary>
        private bool IsClicked;
        /// <summary>
        /// True while the pointer is over the control; drives the hover border and the blended
        /// background in RenderBackground.
        /// </summary>
        private bool IsEntered;
        /// <summary>
        /// Passed by reference to NextIteration; RunAnimation and OnBrightnessChanged set it to
        /// true, and it is reset to false after each frame that reaches NextIteration.
        /// </summary>
        private bool IsFirstFrame;
        #endregion

        #region Dependency Properties
        /// <summary>
        /// A count change goes through InvalidateRendering, whose InitResources resizes colors to
        /// match.
        /// </summary>
        public static readonly DependencyProperty LedCountProperty = DependencyProperty.Register
                                                                     (
                                                                         "LedCount",
                                                                         typeof(int),
                                                                         typeof(LedStripViewControl),
                                                                         new FrameworkPropertyMetadata
                                                                         (
                                                                             DEFAULT_LED_COUNT,
                                                                             OnLedCountChanged
                                                                         )
                                                                     );

        /// <summary>
        /// Diameter of each LED circle when LedCount is above one; the single-LED rectangle does
        /// not use it.
        /// </summary>
        public static readonly DependencyProperty LedSizeProperty = DependencyProperty.Register
                                                                    (
                                                                        "LedSize",
                                                                        typeof(double),
                                                                        typeof(LedStripViewControl),
                                                                        new FrameworkPropertyMetadata
                                                                        (
                                                                            DEFAULT_LED_SIZE,
                                                                            OnLedSizeChanged
                                                                        )
                                                                    );

        /// <summary>
        /// Like most properties here, a change only re-enters InvalidateRendering, so it has no
        /// effect before the control is loaded.
        /// </summary>
        public static readonly DependencyProperty LedModeProperty = DependencyProperty.Register
                                                                    (
                                                                        "LedMode",
                                                                        typeof(ProDeviceLedMode),
                                                                        typeof(LedStripViewControl),
                                                                        new FrameworkPropertyMetadata
                                                                        (
                                                                            ProDeviceLedMode.Fixed,
                                                                            OnLedModeChanged
                                                                        )
                                                                    );

        /// <summary>
        /// The strip view model whose colors are animated; while it is null, RenderFrame draws
        /// nothing and Source keeps its last image.
        /// </summary>
        public static readonly DependencyProperty LedStripProperty = DependencyProperty.Register
                                                                     (
                                                                         "LedStrip",
                                                                         typeof(LedStripGroupViewModel),
                                                                         typeof(LedStripViewControl),
                                                                         new FrameworkPropertyMetadata
                                                                         (
                                                                             OnLedStripChanged
                                                                         )
                                                                     );

        /// <summary>
        /// No default is given, so it starts null; RenderBackground then fills nothing in the
        /// normal state, and the DarkGray fallback only feeds the hover and press blends.
        /// </summary>
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register
                                                                       (
                                                                           "Background",
                                                                           typeof(Brush),
                                                                           typeof(LedStripViewControl),
                                                                           new FrameworkPropertyMetadata
                                                                           (
                                                                               OnBackgroundChanged
                                                                           )
                                                                       );

        /// <summary>
        /// Only its color matters: RenderBackground blends it into the background on hover and
        /// press, and uses White when it isn't a SolidColorBrush.
        /// </summary>
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register
                                                                       (
                                                                           "Foreground",
                                                                           typeof(Brush),
                                                                           typeof(LedStripViewControl),
                                                                           new FrameworkPropertyMetadata
                                                                           (
                                                                               OnForegroundChanged
                                                                           )
                                                                       );

        /// <summary>
        /// Brush of the outline pen; on hover alone, the pen switches to this brush's solid color
        /// at half opacity, or to White when it isn't a SolidColorBrush.
        /// </summary>
        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register
                                                                        (
                                                                            "BorderBrush",
                                                                            typeof(Brush),
                                                                            typeof(LedStripViewControl),
                                                                            new FrameworkPropertyMetadata
                                                                            (
                                                                                OnBorderBrushChanged
                                                                            )
                                                                        );

        public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register
                                                                            (
                                                                                "BorderThickness",
                                                                                typeof(Thickness),
                                                                                typeof(LedStripViewControl),
                                                                                new FrameworkPropertyMetadata
                                                                                (
                                                                                    OnBorderThicknessChanged
                                                                                )
                                                                            );

        /// <summary>
        /// Percentage applied by GetBrush; the default 0 draws every LED with the off brush, and
        /// values of 100 or more show the raw colors.
        /// </summary>
        public static readonly DependencyProperty BrightnessProperty = DependencyProperty.Register
                                                                       (
                                                                           "Brightness",
                                                                           typeof(int),
                                                                           typeof(LedStripViewControl),
                                                                           new FrameworkPropertyMetadata
                                                                           (
                                                                               0,
                                                                               OnBrightnessChanged
                                                                           )
                                                                       );

        /// <summary>
        /// Changes are turned into tempFxParams by UpdateActualColor rather than restarting
        /// rendering.
        /// </summary>
        public static readonly DependencyProperty ActualColorProperty = DependencyProperty.Register
                                                                        (
                                                                            "ActualColor",
                                                                            typeof(RgbColor),
                                                                            typeof(LedStripViewControl),
                                                                            new FrameworkPropertyMetadata
                                                                            (
                                                                                OnActualColorChanged
                                                                            )
                                                                        );

        public static readonly DependencyProperty SelectedPartProperty = DependencyProperty.Register
                                                                         (
                                                                             "SelectedPart",
                                                                             typeof(LedStripGroupViewModel),
                                                                             typeof(LedStripViewControl),
                                                                             new FrameworkPropertyMetadata
                                                                             (
                                                                                 OnSelectedPartChanged
                                                                             )
                                                                         );

        public static readonly DependencyProperty SelectedModeProperty = DependencyProperty.Register
                                                                         (
                                                                             "SelectedMode",
                                                                             typeof(LedStripGroupMode),
                                                                             typeof(LedStripViewControl),
                                                                             new FrameworkPropertyMetadata
                                                                             (
                                                                                 OnSelectedModeChanged
                                                                             )
                                                                         );

        /// <summary>
        /// Inset in device-independent units around the filled rectangle drawn when LedCount is 1;
        /// the int default of 0 fills the whole padded area.
        /// </summary>
        public static readonly DependencyProperty ColorMarginProperty = DependencyProperty.Register
                                                                        (
                                                                            "ColorMargin",
                                                                            typeof(int),
                                                                            typeof(LedStripViewControl),
                                                                            new FrameworkPropertyMetadata
                                                                            (
                                                                               OnColorMarginChanged
                                                                            )
                                                                        );

        /// <summary>
        /// Forwarded to NextIteration on each frame; it defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsStaticProperty = DependencyProperty.Register
                                                                     (
                                                                         "IsStatic",
                                                                         typeof(bool),
                                                                         typeof(LedStripViewControl),
                                                                         new FrameworkPropertyMetadata
                                                                         (
                                                                             OnIsStaticChanged
                                                                         )
                                                                     );

        /// <summary>
        /// Offsets both the background rectangle and the LED positions; Render shows how it shifts
        /// the LEDs without rescaling them.
        /// </summary>
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register
                                                                    (
                                                                        "Padding",
                                                                        typeof(Thickness),
                                                                        typeof(LedStripViewControl),
                                                                        new FrameworkPropertyMetadata
                                                                        (
                                                                            new Thickness(0, 0, 0, 0),
                                                                            OnPaddingChanged
                                                                        )
                                                                    );
        #endregion

        #region Ctors, Initialization
        public LedStripViewControl()
        {
            // The logger is created before the try so the catch below can log failures from wiring
            // the handlers.
            this.logger = this.CreateLogger();

            try
            {
                // Pixel snapping and aliased edges keep the drawn circles and border on whole
                // pixels instead of antialiased across them.
                this.SnapsToDevicePixels = true;
                RenderOptions.SetEdgeMode(this, EdgeMode.Aliased);
                // Loaded starts the animation and Unloaded stops it, tying the shared controller's
                // callbacks to the control's time in the visual tree.
                this.Loaded += this.OnLoaded;
                this.Unloaded += this.OnUnloaded;
                // Size changes only discard the bitmap; the next Render recreates it at the new
                // size.
                this.SizeChanged += this.OnSizeChanged;
                this.MouseDown += this.OnMouseDown;
                this.MouseUp += this.OnMouseUp;
                this.MouseEnter += this.OnMouseEnter;
                this.MouseLeave += this.OnMouseLeave;
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }
        #endregion

        #region Public Events Implementation
        public void OnLoaded(object sender, RoutedEventArgs args)
        {
            try
            {
                // Starts the animation, then draws the current frame at once instead of waiting
                // for the next AnimationFrameReached.
                InvalidateRendering();
                RenderFrame(LedColorAnimationController.Instance.FrameIndex);
            } catch (Exception e)
            {
                logger.Error(e);
            }
        }

        public void OnUnloaded(object sender, RoutedEventArgs args)
        {
            try
            {
                // Detaching matters because the singleton's event holds a reference to this
                // control and would keep calling RenderFrame after removal.
                StopAnimation();
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// A RenderTargetBitmap has a fixed pixel size, so the old one is cleared and released
        /// here, and Render allocates a new one on demand.
        /// </summary>
        public void OnSizeChanged(object sender, RoutedEventArgs args)
        {
            try
            {
                if (bitmap != null)
                {
                    bitmap.Clear();
                    bitmap = null;
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// Defers to Image's own measurement, which is based on the current Source.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            return base.MeasureOverride(availableSize);
        }

        /// <summary>
        /// Claims the whole arranged size regardless of Source, so ActualWidth and ActualHeight
        /// follow the layout slot and the bitmap created from them matches it.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Entry point for property changes and mouse events. It does nothing until IsLoaded, which
        /// leaves the first start to OnLoaded, and it logs any failure, such as the exception a
        /// negative LedCount raises when colors is allocated.
        /// </summary>
        private void InvalidateRendering()
        {
            try
            {
                if (this.IsLoaded)
                {
                    RunAnimation();
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
        }

        /// <summary>
        /// InitResources runs first so colors matches LedCount before any frame arrives;
        /// IsFirstFrame is raised so the next NextIteration call treats that frame as the first
        /// one.
        /// </summary>
        private void RunAnimation()
        {
            InitResources();
            IsFirstFrame = true;
            LedColorAnimationController ledColorAnimationController = LedColorAnimationController.Instance;
            ledColorAnimationController.AnimationFrameReached += OnAnimationFrameReached;
            ledColorAnimationController.RunAnimation();
        }

        private void StopAnimation()
        {
            LedColorAnimationController ledColorAnimationController = LedColorAnimationController.Instance;
            ledColorAnimationController.AnimationFrameReached -= OnAnimationFrameReached;
            ledColorAnimationController.StopAnimation();
        }

        /// <summary>
        /// Reallocates only when the count changed; for example, LedCount going from 5 to 8 gives a
        /// new 8-element array passed to Colorize with DEFAULT_OFF_COLOR. Source is cleared so the
        /// old image with the wrong number of LEDs isn't shown meanwhile.
        /// </summary>
        private void InitResources()
        {
            if (colors == null || colors.Length != LedCount)
            {
                colors = new Color[LedCount];
                colors.Colorize(LedExtensions.DEFAULT_OFF_COLOR);

                this.Source = null;
            }
        }

        /// <summary>
        /// Runs for every frame the shared controller raises while this handler is subscribed.
        /// </summary>
        private void OnAnimationFrameReached(object sender, LedColorAnimationController.LedStripAnimationEventArgs e)
        {
            RenderFrame(e.FrameIndex);
        }

        private void RenderFrame(int frameIndex)
        {   
            try
            {
                // Nothing happens for a null LedStrip or for a hidden or collapsed control, so
                // IsFirstFrame stays raised until the strip is visible again.
                if (LedStrip != null && Visibility == Visibility.Visible)
                {
                    // NextIteration updates colors in place; a new image is produced only when it
                    // returns true, and otherwise the previous Source stays on screen.
                    if (LedStripEffectController.NextIteration(LedStrip, frameIndex, colors, tempFxParams, ref IsFirstFrame, IsStatic))
                    {
                        this.Source = Render();
                    }
                    // Cleared after the call so later frames aren't treated as first;
                    // NextIteration can also change it through ref.
                    IsFirstFrame = false;
                }
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            
        }

        private ImageSource Render()
        {
            // A zero dimension returns null instead of allocating a bitmap, so the control has no
            // Source until it is laid out.
            if (ActualWidth == 0 || ActualHeight == 0)
            {
                return null;
            }

            // The drawing is recorded into a DrawingVisual, and the using block must close the
            // context before RenderTargetBitmap.Render can rasterise it.
            DrawingVisual visual = new DrawingVisual();
            using (DrawingContext drawingContext = visual.RenderOpen())
            {
                Render(drawingContext);
            }

            if (bitmap == null)
            {
                // 96 DPI gives one bitmap pixel per device-independent unit; sizes are truncated,
                // e.g. an ActualWidth of 120.7 gives a bitmap 120 pixels wide.
                bitmap = new RenderTargetBitmap((int) ActualWidth, (int) ActualHeight, 96, 96, PixelFormats.Default);
            }
            else
            {
                // A reused bitmap must be cleared, or the previous frame would remain under
                // transparent areas of the new drawing.
                bitmap.Clear();
            }
            bitmap.Render(visual);
            // The same bitmap instance is returned each frame while the size holds, so Source
            // keeps pointing at one object whose pixels change.
            return bitmap;
        }

        private void Render(DrawingContext drawingContext)
        {
            // The background is drawn first so the LEDs paint over it.
            RenderBackground(drawingContext);
            // Skips the LEDs when colors doesn't match LedCount, e.g. after LedCount changed while
            // the control was not loaded and InitResources did not run; a LedCount of 0 draws only
            // the background.
            if (LedCount > 0 && colors != null && colors.Length == LedCount)
            {
                // The width is divided into LedCount plus one gaps: a width of 120 with 5 LEDs
                // gives a step of 20 and centres at 20, 40, 60, 80 and 100, each shifted by
                // Padding.Left. Padding moves the row but is not subtracted from the width.
                double step = (this.ActualWidth / (LedCount + 1));
                double x = step + Padding.Left;
                // Centres sit at half the height, shifted down by Padding.Top; a LedSize of 10
                // gives a radius of 5.
                double y = this.ActualHeight / 2 + Padding.Top;
                double radius = LedSize / 2;
                if (LedCount > 1)
                {
                    
                    for (int i = 0; i < LedCount; i++)
                    {
                        Brush brush = GetBrush(i);

                        drawingContext.DrawEllipse(brush, null, new Point(x, y), radius, radius);

                        x += step;
                    }
                }
                else
                {
                    // A single LED fills a rectangle inset by ColorMargin inside the padding: a
                    // 100 by 40 control with ColorMargin 4 and no padding gives a 92 by 32
                    // rectangle at 4,4. If the margins exceed the size, the negative width makes
                    // Rect throw, and RenderFrame logs it.
                    Brush brush = GetBrush(0);

                    drawingContext.DrawRectangle(brush, null, new Rect(ColorMargin + Padding.Left, ColorMargin + Padding.Top,
                        this.ActualWidth - 2 * ColorMargin - Padding.Left - Padding.Right, this.ActualHeight - 2 * ColorMargin - Padding.Top - Padding.Bottom));
                }
            }
        }

        /// <summary>
        /// Scales the color by Brightness. At 100 or more, the stored color is used. From 1 to 99,
        /// the color is blended with the off color using Brightness/100 as the factor, so 40 gives
        /// 0.4. At 0 or below, the shared off brush is returned.
        /// </summary>
        private Brush GetBrush(int i)
        {
            Brush brush;
            if (Brightness >= 100)
            {
                brush = new SolidColorBrush(colors[i]);
            }
            else if (Brightness > 0)
            {
                brush = new SolidColorBrush(colors[i].Blend(LedExtensions.DEFAULT_OFF_COLOR, Brightness/100.0));
            }
            else
            {
                brush = LedExtensions.DEFAULT_OFF_BRUSH;
            }

            return brush;
        }

        /// <summary>
        /// Draws the padded background and an optional outline; the pen starts at zero thickness,
        /// so no outline shows unless a branch below sets it to 2.
        /// </summary>
        private void RenderBackground(DrawingContext drawingContext)
        {
            Pen pen = new Pen(BorderBrush, 0);
            Brush background = Background;
            // Fallback colors for the blends below when the brushes aren't SolidColorBrush.
            Color background_color = Colors.DarkGray;
            Color foreground_color = Colors.White;
            Color border_color = Colors.White;
            if (Background is SolidColorBrush)
            {
                background_color = ((SolidColorBrush)Background).Color;
            }
            if (Foreground is SolidColorBrush)
            {
                foreground_color = ((SolidColorBrush)Foreground).Color;
            }
            if (BorderBrush is SolidColorBrush)
            {
                border_color = ((SolidColorBrush)BorderBrush).Color;
            }
            // Highlighting applies only when the control takes mouse input and has a strip;
            // otherwise the plain Background is drawn with the zero-thickness pen.
            if (IsHitTestVisible && LedStrip != null)
            {
                BarbudaAntiguaLedDeviceViewModelBase device = LedStrip.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase;
                // The first match wins. The order is: this strip is the device's DialogMainPart;
                // then an Additional-mode strip under the same parent view model as the main part,
                // unless the main part is a JotunLedStripGroupViewModel; then a press inside; then
                // hover alone, which also switches to a half-opacity border color.
                if (device != null && LedStrip.Equals(device.DialogMainPart))
                {
                    pen.Thickness = 2;
                }
                else if (device != null && LedStrip.DialogLedStripGroupMode == LedStripGroupMode.Additional && LedStrip.ParentViewModel == device.DialogMainPart.ParentViewModel && !(device.DialogMainPart is JotunLedStripGroupViewModel))
                {
                    pen.Thickness = 2;
                }
                else if (IsClicked && IsEntered)
                {
                    pen.Thickness = 2;
                }
                else if (IsEntered)
                {
                    pen.Thickness = 2;
                    pen.Brush = new SolidColorBrush(border_color)
                    {
                        Opacity = 0.5
                    };
                }

                // Pressing inside uses factor 0.75 and hover uses 0.85 when blending the
                // background with the foreground color; these fills replace Background only while
                // the pointer is over the control.
                if (IsClicked && IsEntered)
                {
                    background = new SolidColorBrush(background_color.Blend(foreground_color, 0.75));
                }
                else if (IsEntered)
                {
                    background = new SolidColorBrush(background_color.Blend(foreground_color, 0.85));
                }
            }
            // Covers the area inside Padding: a 100 by 40 control with Padding 5 on all sides
            // gives a 90 by 30 rectangle at 5,5.
            drawingContext.DrawRectangle(background, pen,
                new Rect(Padding.Left, Padding.Top,
                    this.ActualWidth - Padding.Left - Padding.Right,
                    this.ActualHeight - Padding.Top - Padding.Bottom));
        }
        #endregion

        #region Mouse Events

        /// <summary>
        /// A click counts only when both press and release happen while the pointer is over the
        /// control. It then makes this strip the device's DialogMainPart, which the outline logic
        /// in RenderBackground reads, and restarts rendering.
        /// </summary>
        private void OnMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (IsClicked && IsEntered)
                {
                    LedStripGroupViewModel thisViewModel = LedStrip;
                    if (thisViewModel != null)
                    {
                        BarbudaAntiguaLedDeviceViewModelBase device = thisViewModel.ParentDevice as BarbudaAntiguaLedDeviceViewModelBase;
                        if (device != null)
                        {
                            device.DialogMainPart = thisViewModel;
                            InvalidateRendering();
                        }
                    }
                }
                // Cleared after every release over the control, whether or not the click counted.
                IsClicked = false;
            } catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        private void OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Sets the pressed flag, then restarts rendering so a later frame can show the pressed
            // fill.
            IsClicked = true;
            InvalidateRendering();
        }

        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Hover state feeds the half-opacity outline and the lighter background in
            // RenderBackground.
            IsEntered = true;
            InvalidateRendering();
        }

        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Clearing the flag also disables the click check in OnMouseUp if the button is
            // released later over the control.
            IsEntered = false;
            InvalidateRendering();
        }
        #endregion

        #region Public properties
        [Bindable(true)]
        public int LedCount
        {
            get
            {
                return (int)GetValue(LedCountProperty);
            }
            set
            {
                SetValue(LedCountProperty, value);
            }
        }

        private static void OnLedCountChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public double LedSize
        {
            get
            {
                return (double)GetValue(LedSizeProperty);
            }
            set
            {
                SetValue(LedSizeProperty, value);
            }
        }

        private static void OnLedSizeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public ProDeviceLedMode LedMode
        {
            get
            {
                return (ProDeviceLedMode)GetValue(LedModeProperty);
            }
            set
            {
                SetValue(LedModeProperty, value);
            }
        }

        private static void OnLedModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public LedStripGroupViewModel LedStrip
        {
            get
            {
                return (LedStripGroupViewModel)GetValue(LedStripProperty);
            }
            set
            {
                SetValue(LedStripProperty, value);
            }
        }

        private static void OnLedStripChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
                    LedStripViewControl view = (LedStripViewControl)obj;
                    view.InvalidateRendering();
        }

        [Bindable(true)]
        public Brush Background
        {
            get
            {
                return (Brush)GetValue(BackgroundProperty);
            }
            set
            {
                SetValue(BackgroundProperty, value);
            }
        }

        private static void OnBackgroundChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public Brush Foreground
        {
            get
            {
                return (Brush)GetValue(ForegroundProperty);
            }
            set
            {
                SetValue(ForegroundProperty, value);
            }
        }

        private static void OnForegroundChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public Brush BorderBrush
        {
            get
            {
                return (Brush)GetValue(BorderBrushProperty);
            }
            set
            {
                SetValue(BorderBrushProperty, value);
            }
        }

        private static void OnBorderBrushChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public Thickness BorderThickness
        {
            get
            {
                return (Thickness)GetValue(BorderThicknessProperty);
            }
            set
            {
                SetValue(BorderThicknessProperty, value);
            }
        }

        private static void OnBorderThicknessChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public int Brightness
        {
            get
            {
                return (int)GetValue(BrightnessProperty);
            }
            set
            {
                SetValue(BrightnessProperty, value);
            }
        }

        private static void OnBrightnessChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            // Unlike the other properties, a brightness change doesn't restart the animation: it
            // raises IsFirstFrame and renders the current frame directly, so the new level can
            // show at once.
            view.IsFirstFrame = true;
            view.RenderFrame(LedColorAnimationController.Instance.FrameIndex);
        }

        [Bindable(true)]
        public LedStripGroupViewModel SelectedPart
        {
            get
            {
                return (LedStripGroupViewModel)GetValue(SelectedPartProperty);
            }
            set
            {
                SetValue(SelectedPartProperty, value);
            }
        }

        private static void OnSelectedPartChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public LedStripGroupMode SelectedMode
        {
            get
            {
                return (LedStripGroupMode)GetValue(SelectedModeProperty);
            }
            set
            {
                SetValue(SelectedModeProperty, value);
            }
        }

        private static void OnSelectedModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public RgbColor ActualColor
        {
            get
            {
                return (RgbColor)GetValue(ActualColorProperty);
            }
            set
            {
                SetValue(ActualColorProperty, value);
            }
        }

        private static void OnActualColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            // Acts only when both old and new values are RgbColor; a null on either side leaves
            // tempFxParams unchanged.
            if (args.OldValue is RgbColor && args.NewValue is RgbColor)
            {
                LedStripViewControl view = (LedStripViewControl)obj;
                view.UpdateActualColor((RgbColor)args.OldValue, (RgbColor)args.NewValue);
            }
        }

        /// <summary>
        /// Builds the transition that NextIteration reads from tempFxParams, starting at the
        /// controller's current frame; nothing is drawn here, and the next frame picks it up.
        /// </summary>
        private void UpdateActualColor(RgbColor oldValue, RgbColor newValue)
        {
            // An empty new color becomes the off color, and an empty old color is replaced by the
            // new one, so nothing fades from an empty color: going from empty to red gives red as
            // both start and end.
            newValue = newValue.IsEmpty ? LedExtensions.DEFAULT_OFF_RGB_COLOR : newValue;
            oldValue = oldValue.IsEmpty ? newValue : oldValue;
            tempFxParams = new LedColorTempControlledEffectParameters
            {
                StartFrameIndex = LedColorAnimationController.Instance.FrameIndex,
                StartColor = oldValue,
                EndColor = newValue
            };
        }

        [Bindable(true)]
        public int ColorMargin
        {
            get
            {
                return (int)GetValue(ColorMarginProperty);
            }
            set
            {
                SetValue(ColorMarginProperty, value);
            }
        }

        private static void OnColorMarginChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public bool IsStatic
        {
            get
            {
                return (bool)GetValue(IsStaticProperty);
            }
            set
            {
                SetValue(IsStaticProperty, value);
            }
        }

        private static void OnIsStaticChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }

        [Bindable(true)]
        public Thickness Padding
        {
            get
            {
                return (Thickness)GetValue(PaddingProperty);
            }
            set
            {
                SetValue(PaddingProperty, value);
            }
        }

        private static void OnPaddingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            LedStripViewControl view = (LedStripViewControl)obj;
            view.InvalidateRendering();
        }
        #endregion
    }
}
