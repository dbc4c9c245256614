/*
 * Paints a single colored area, colorArea, from the control's sensor type, LED mode, animation
 * brushes, brightness and interval. Every property change triggers a full redraw through
 * UpdateView. In Static mode the fill is replaced by one solid color. In Animation mode the
 * current fill brush pulses between the background color and the blended foreground color,
 * forever. The animation field is the only state kept between redraws, and StopAnimation uses it
 * to detach a running pulse before any new draw. The Logo sensor type uses a fixed blue and a
 * brightness scale; other types use the foreground brush color at full strength.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls.Chart;
using CyvaVan.Common.DevicesDefinitions;
using CyvaVan.Common.DevicesDefinitions.QuareViaCase;
using CyvaVan.Module.QuareVia;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Common.Shared.Settings;

namespace CyvaVan.Win7.Controls
{
	/// <summary>
	/// Interaction logic for QuareViaCaseViewControl.xaml
	/// </summary>
	public partial class QuareViaCaseViewControl : UserControl
	{
		#region Private Constants
		/// <summary>
		/// Desired frame rate handed to each color animation through Timeline.SetDesiredFrameRate,
		/// so the pulse is redrawn about ten times per second rather than at the display rate.
		/// </summary>
		private const int DEFAULT_ANIMATION_FPS = 10;
		#endregion Private Constants

		#region Dependency Properties

		// Register a dependency property with the specified property name, property type, 
		// owner type (declaring type reference), and property metadata.
		public static readonly DependencyProperty SensorTypeProperty = DependencyProperty.Register("SensorType",
			typeof(QuareViaCaseSensorType),
			typeof(QuareViaCaseViewControl),
			new FrameworkPropertyMetadata(
				default(QuareViaCaseSensorType),
				OnSensorTypeChanged));

		/// <summary>
		/// Like SensorType, every registered property sends changes to a callback that redraws.
		/// Callbacks fire only when a value actually changes, so a control whose values all stay at
		/// their defaults never draws and keeps the fill from its XAML.
		/// </summary>
		public static readonly DependencyProperty ModeProperty = DependencyProperty.Register("Mode",
			typeof(QuareViaCaseLedMode),
			typeof(QuareViaCaseViewControl),
			new FrameworkPropertyMetadata(
				default(QuareViaCaseLedMode),
				OnModeChanged));

		public static readonly DependencyProperty ForegroundAnimationBrushProperty = DependencyProperty.Register("ForegroundAnimationBrush",
			typeof(Brush),
			typeof(QuareViaCaseViewControl),
			new FrameworkPropertyMetadata(
				Brushes.White,
				OnForegroundAnimationBrushChanged));

		public static readonly DependencyProperty BackgroundAnimationBrushProperty = DependencyProperty.Register("BackgroundAnimationBrush",
			typeof(Brush),
			typeof(QuareViaCaseViewControl),
			new FrameworkPropertyMetadata(
				Brushes.Black,
				OnBackgroundAnimationBrushChanged));

		/// <summary>
		/// Read as a percentage, and only for the Logo sensor type; the default of 0 gives that
		/// type a brightness factor of 0.
		/// </summary>
		public static readonly DependencyProperty BrightnessProperty = DependencyProperty.Register("Brightness",
			typeof(Int32),
			typeof(QuareViaCaseViewControl),
			new FrameworkPropertyMetadata(
				default(Int32),
				OnBrightnessChanged));

		/// <summary>
		/// Multiplied by 100 in UpdateView to give the length of one direction of the pulse in
		/// milliseconds.
		/// </summary>
		public static readonly DependencyProperty IntervalProperty = DependencyProperty.Register("Interval",
			typeof(Int32),
			typeof(QuareViaCaseViewControl),
			new FrameworkPropertyMetadata(
				default(Int32),
				OnIntervalChanged));
		#endregion Dependency Properties

		#region Properties & Fields - Non-Public
		/// <summary>
		/// The animation currently attached to the fill brush, or null when none runs;
		/// StopAnimation checks it to know whether anything needs detaching.
		/// </summary>
		private ColorAnimation animation;
		#endregion Properties & Fields - Non-Public

		#region Construction
		public QuareViaCaseViewControl()
		{
			// Set before InitializeComponent so that any property callback fired while the XAML
			// loads already finds the blue used for the Logo sensor type.
			this.defaultBlueColor = Color.FromRgb(QuareViaBlueColor.UI_COLOR.Red, QuareViaBlueColor.UI_COLOR.Green, QuareViaBlueColor.UI_COLOR.Blue);
			
			this.InitializeComponent();
		}
		#endregion Construction

		#region Properties
		/// <summary>
		/// SensorType property
		/// </summary>
		[Bindable(true)]
		public QuareViaCaseSensorType SensorType
		{
			get
			{
				return (QuareViaCaseSensorType)this.GetValue(QuareViaCaseViewControl.SensorTypeProperty);
			}
			set
			{
				this.SetValue(QuareViaCaseViewControl.SensorTypeProperty, value);
			}
		}

		/// <summary>
		/// Every change callback on this control does the same thing: a full redraw from all
		/// current property values, not only the one that changed.
		/// </summary>
		private static void OnSensorTypeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var viewControl = (QuareViaCaseViewControl)obj;

			viewControl.UpdateView();
		}

		/// <summary>
		/// Mode property
		/// </summary>
		[Bindable(true)]
		public QuareViaCaseLedMode Mode
		{
			get
			{
				return (QuareViaCaseLedMode)this.GetValue(QuareViaCaseViewControl.ModeProperty);
			}
			set
			{
				this.SetValue(QuareViaCaseViewControl.ModeProperty, value);
			}
		}

		private static void OnModeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var viewControl = (QuareViaCaseViewControl)obj;

			viewControl.UpdateView();
		}

		/// <summary>
		/// ForegroundAnimationBrush property
		/// </summary>
		[Bindable(true)]
		public Brush ForegroundAnimationBrush
		{
			get
			{
				return (Brush)this.GetValue(QuareViaCaseViewControl.ForegroundAnimationBrushProperty);
			}
			set
			{
				this.SetValue(QuareViaCaseViewControl.ForegroundAnimationBrushProperty, value);
			}
		}

		private static void OnForegroundAnimationBrushChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var viewControl = (QuareViaCaseViewControl)obj;

			viewControl.UpdateView();
		}

		/// <summary>
		/// BackgroundAnimationBrush property
		/// </summary>
		[Bindable(true)]
		public Brush BackgroundAnimationBrush
		{
			get
			{
				return (Brush)this.GetValue(QuareViaCaseViewControl.BackgroundAnimationBrushProperty);
			}
			set
			{
				this.SetValue(QuareViaCaseViewControl.BackgroundAnimationBrushProperty, value);
			}
		}

		private static void OnBackgroundAnimationBrushChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var viewControl = (QuareViaCaseViewControl)obj;

			viewControl.UpdateView();
		}

		/// <summary>
		/// Brightness property
		/// </summary>
		[Bindable(true)]
		public Int32 Brightness
		{
			get
			{
				return (Int32)this.GetValue(QuareViaCaseViewControl.BrightnessProperty);
			}
			set
			{
				this.SetValue(QuareViaCaseViewControl.BrightnessProperty, value);
			}
		}

		private static void OnBrightnessChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var viewControl = (QuareViaCaseViewControl)obj;

			viewControl.UpdateView();
		}

		/// <summary>
		/// Interval property
		/// </summary>
		[Bindable(true)]
		public Int32 Interval
		{
			get
			{
				return (Int32)this.GetValue(QuareViaCaseViewControl.IntervalProperty);
			}
			set
			{
				this.SetValue(QuareViaCaseViewControl.IntervalProperty, value);
			}
		}

		private static void OnIntervalChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
		{
			var viewControl = (QuareViaCaseViewControl)obj;

			viewControl.UpdateView();
		}

		/// <summary>
		/// Only a SolidColorBrush yields its color; a gradient, image or null brush falls back to
		/// black.
		/// </summary>
		private Color BackgroundAnimationColor
		{
			get
			{
				var backgroundColor = Colors.Black;

				if (BackgroundAnimationBrush is SolidColorBrush)
				{
					backgroundColor = (BackgroundAnimationBrush as SolidColorBrush).Color;
				}

				return backgroundColor;
			}
		}

		private Color defaultBlueColor;

		/// <summary>
		/// Logo sensors ignore the foreground brush and always use the fixed blue; other types take
		/// the solid brush color, or black for any other brush or null.
		/// </summary>
		private Color ForegroundAnimationColor
		{
			get
			{
				var foregroundColor = Colors.Black;

				if(SensorType == QuareViaCaseSensorType.Logo)
				{
					foregroundColor = this.defaultBlueColor;
				}
				else if (ForegroundAnimationBrush is SolidColorBrush)
				{
					foregroundColor = (ForegroundAnimationBrush as SolidColorBrush).Color;
				}

				return foregroundColor;
			}
		}

		/// <summary>
		/// Scales brightness only for Logo sensors: Brightness 40 gives 0.4, 150 is clamped to 1.0
		/// and -10 to 0.0. Every other sensor type gets 1.0, so Brightness has no effect on them.
		/// </summary>
		private double BrightnessFactor
		{
			get
			{
				var factor = 1.0;

				if (SensorType == QuareViaCaseSensorType.Logo)
				{
					factor = (double)Brightness / 100;

					if (factor > 1.0)
					{
						factor = 1.0;
					}
					else if (factor < 0.0)
					{
						factor = 0.0;
					}
				}

				return factor; 
			}
		}
		#endregion Properties
		#region Methods

		/// <summary>
		/// Any mode other than Static or Animation leaves both the fill and any running animation
		/// as they are.
		/// </summary>
		private void UpdateView()
		{
			if (Mode == QuareViaCaseLedMode.Static)
			{
				DrawStatic(BackgroundAnimationColor, ForegroundAnimationColor, BrightnessFactor);
			}
			else if (Mode == QuareViaCaseLedMode.Animation)
			{
				// Interval 5 becomes 500 ms per direction; with auto-reverse, one full pulse out
				// and back takes 1000 ms.
				DrawAnimated(BackgroundAnimationColor, ForegroundAnimationColor, BrightnessFactor, Interval * 100d);
			}
		}

		private void DrawStatic(Color backgroundColor, Color foregroundColor, double brightnessFactor)
		{
			// Must run before Fill is replaced, because StopAnimation detaches the animation from
			// the brush currently in Fill; otherwise the animated brush would be dropped while
			// still animating.
			StopAnimation();

			// A fresh brush replaces the fill, holding the foreground combined with the background
			// by Blend using the brightness factor.
			colorArea.Fill = new SolidColorBrush(foregroundColor.Blend(backgroundColor, brightnessFactor));
		}
		
		private void DrawAnimated(Color backgroundColor, Color foregroundColor, double brightnessFactor, double intervalFactor)
		{
			// The previous animation is detached first, so only one animation ever drives the fill
			// brush's color.
			StopAnimation();

			CreateAnimation(backgroundColor, foregroundColor, brightnessFactor, intervalFactor);
		}

		/// <summary>
		/// Animates the brush already in colorArea.Fill rather than creating one. The pulse runs
		/// from the background color to the same blended color a static draw would show, then back.
		/// </summary>
		private void CreateAnimation(Color backgroundColor, Color foregroundColor, double brightnessFactor, double intervalFactor)
		{
			this.animation = new ColorAnimation();
			this.animation.Duration = new Duration(TimeSpan.FromMilliseconds(intervalFactor));
			this.animation.FillBehavior = FillBehavior.HoldEnd;
			this.animation.RepeatBehavior = RepeatBehavior.Forever;
			this.animation.AutoReverse = true;

			Timeline.SetDesiredFrameRate(this.animation, DEFAULT_ANIMATION_FPS);

			animation.From = backgroundColor;
			animation.To = foregroundColor.Blend(backgroundColor, brightnessFactor);

			// Starts the pulse on the existing brush's Color property; the brush's base color
			// stays whatever the last static draw or the XAML set.
			this.colorArea.Fill.BeginAnimation(SolidColorBrush.ColorProperty, animation);
		}

		private void StopAnimation()
		{
			if (this.animation != null)
			{
				// Passing null removes the animation, so the brush's Color returns to its base
				// value; clearing the field makes later calls do nothing until a new animation is
				// created.
				this.colorArea.Fill.BeginAnimation(SolidColorBrush.ColorProperty, null);
				this.animation = null;
			}
		}
		#endregion Methods
	}
}
