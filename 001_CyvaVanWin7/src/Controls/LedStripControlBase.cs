/*
 * Draws an LED strip as a WPF Image whose picture is produced frame by frame by derived classes
 * through the abstract RenderFrame. Once the control is loaded, most bindable property changes,
 * mouse presses, hover changes and the load itself go through InvalidateRendering. That method
 * sizes the color buffer and hooks the control to the shared LedColorAnimationController, so each
 * animation tick calls RenderFrame with the controller's frame index. ActualColor changes do not
 * redraw directly; they record a start color, an end color and a starting frame in tempFxParams
 * for the renderer to use. Unloading detaches the tick handler and stops the controller, and a
 * size change discards the cached bitmap.
 */
using CyvaVan.Common.DevicesDefinitions;
using CyvaVan.Common.DevicesDefinitions.ProDevices.Enums;
using CyvaVan.Common.Shared;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.BarbudaAntigua;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Controls.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CyvaVan.Win7.Controls
{
	/// <summary>
	/// Derives from Image so a rendered picture can be shown through Source; InitResources sets
	/// Source to null whenever it rebuilds the LED color buffer.
	/// </summary>
	public abstract class LedStripControlBase : Image
	{
		#region Private members

		/// <summary>
		/// Default for LedCount, so a control with no binding allocates five LED colors.
		/// </summary>
		protected const int DEFAULT_LED_COUNT = 5;
		/// <summary>
		/// Default for LedSize; in this class a change to the size only triggers a re-render and is
		/// not read anywhere else.
		/// </summary>
		protected const double DEFAULT_LED_SIZE = 10;

		/// <summary>
		/// One color per LED. InitResources keeps its length equal to LedCount, and a newly
		/// allocated array starts with every entry set to the off color.
		/// </summary>
		protected Color[] colors;
		/// <summary>
		/// Cached render target. OnSizeChanged clears it and sets it to null, so code reading it
		/// must expect null after any resize.
		/// </summary>
		protected RenderTargetBitmap bitmap;
		/// <summary>
		/// Color transition built by UpdateActualColor: the start and end colors and the frame
		/// index at which the change happened, so the elapsed frames can be taken as the current
		/// frame index minus StartFrameIndex.
		/// </summary>
		protected LedColorTempControlledEffectParameters tempFxParams;
		/// <summary>
		/// Mimic from construction and switched to Direct when DirectColors is assigned; nothing in
		/// this class switches it back.
		/// </summary>
		private LedViewControlRenderingMode renderingMode;
		/// <summary>
		/// Created first in the constructor so the catch blocks there and in every handler can log.
		/// </summary>
		protected readonly ILog logger;

		#endregion

		#region Dependency Properties

		/// <summary>
		/// Identifies the <see cref="LedCount"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty LedCountProperty = DependencyProperty.Register( "LedCount", typeof( int ), typeof( LedStripControlBase ),
																								  new FrameworkPropertyMetadata( DEFAULT_LED_COUNT, OnLedCountChanged ) );

		/// <summary>
		/// Identifies the <see cref="LedSize"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty LedSizeProperty = DependencyProperty.Register( "LedSize", typeof( double ), typeof( LedStripControlBase ),
																								  new FrameworkPropertyMetadata( DEFAULT_LED_SIZE, OnLedSizeChanged ) );

		/// <summary>
		/// Identifies the <see cref="LedMode"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty LedModeProperty = DependencyProperty.Register( "LedMode", typeof( ProDeviceLedMode ), typeof( LedStripControlBase ),
																								  new FrameworkPropertyMetadata( ProDeviceLedMode.None, OnLedModeChanged ) );

		/// <summary>
		/// Identifies the <see cref="LedStrip"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty LedStripProperty = DependencyProperty.Register( "LedStrip", typeof( LedStripGroupViewModel ), typeof( LedStripControlBase ), new FrameworkPropertyMetadata( OnLedStripChanged ) );

		/// <summary>
		/// Identifies the <see cref="Background"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register( "Background", typeof( Brush ), typeof( LedStripControlBase ),
																									new FrameworkPropertyMetadata( OnBackgroundChanged ) );

		/// <summary>
		/// Identifies the <see cref="Foreground"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register( "Foreground", typeof( Brush ), typeof( LedStripControlBase ),
																									new FrameworkPropertyMetadata( OnForegroundChanged ) );

		/// <summary>
		/// Identifies the <see cref="BorderBrush"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register( "BorderBrush", typeof( Brush ), typeof( LedStripControlBase ),
																									new FrameworkPropertyMetadata( OnBorderBrushChanged ) );

		/// <summary>
		/// Identifies the <see cref="BorderThickness"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty BorderThicknessProperty = DependencyProperty.Register( "BorderThickness", typeof( Thickness ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( OnBorderThicknessChanged ) );

		/// <summary>
		/// Identifies the <see cref="Brightness"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty BrightnessProperty = DependencyProperty.Register( nameof( Brightness ), typeof( int ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( 0, OnBrightnessChanged ) );

		/// <summary>
		/// Identifies the <see cref="ActualColor"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty ActualColorProperty = DependencyProperty.Register( nameof( ActualColor ), typeof( RgbColor ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( OnActualColorChanged ) );

		/// <summary>
		/// Identifies the <see cref="SelectedPart"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty SelectedPartProperty = DependencyProperty.Register( nameof( SelectedPart ), typeof( LedStripGroupViewModel ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( OnSelectedPartChanged ) );

		/// <summary>
		/// Identifies the <see cref="SelectedMode"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty SelectedModeProperty = DependencyProperty.Register( nameof( SelectedMode ), typeof( LedStripGroupMode ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( OnSelectedModeChanged ) );

		/// <summary>
		/// Identifies the <see cref="ColorMargin"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty ColorMarginProperty = DependencyProperty.Register( nameof( ColorMargin ), typeof( int ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( OnColorMarginChanged ) );

		/// <summary>
		/// Identifies the <see cref="IsStatic"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty IsStaticProperty = DependencyProperty.Register( nameof( IsStatic ), typeof( bool ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( OnIsStaticChanged ) );

		/// <summary>
		/// Identifies the <see cref="Padding"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register( nameof( Padding ), typeof( Thickness ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( new Thickness( 0, 0, 0, 0 ), OnPaddingChanged ) );

		/// <summary>
		/// Identifies the <see cref="DirectColors"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty DirectColorsProperty = DependencyProperty.Register( nameof( DirectColors ), typeof( List<RgbColor> ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( OnDirectColorsChanged ) );

		/// <summary>
		/// Identifies the <see cref="IsConfigureTile"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty IsConfigureTileProperty = DependencyProperty.Register( nameof( IsConfigureTile ), typeof( bool ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( OnIsConfigureTileChanged ) );

		/// <summary>
		/// Identifies the <see cref="Orientation"/> Dependency Property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register( nameof( Orientation ), typeof( Orientation ), typeof( LedStripControlBase ),
																										new FrameworkPropertyMetadata( Orientation.Horizontal, OnOrientationChanged ) );

		/// <summary>
		/// Gets or sets the total number of LEDs.
		/// </summary>
		[Bindable( true )]
		public int LedCount
		{
			get
			{
				return ( int ) GetValue( LedCountProperty );
			}
			set
			{
				SetValue( LedCountProperty, value );
			}
		}

		/// <summary>
		/// Changing the size triggers InvalidateRendering; this class uses the value for nothing
		/// else.
		/// </summary>
		[Bindable( true )]
		public double LedSize
		{
			get
			{
				return ( double ) GetValue( LedSizeProperty );
			}
			set
			{
				SetValue( LedSizeProperty, value );
			}
		}

		/// <summary>
		/// Defaults to ProDeviceLedMode.None; a change re-renders through InvalidateRendering.
		/// </summary>
		[Bindable( true )]
		public ProDeviceLedMode LedMode
		{
			get
			{
				return ( ProDeviceLedMode ) GetValue( LedModeProperty );
			}
			set
			{
				SetValue( LedModeProperty, value );
			}
		}

		/// <summary>
		/// Gets or sets the led strip.
		/// </summary>
		[Bindable( true )]
		public LedStripGroupViewModel LedStrip
		{
			get
			{
				return ( LedStripGroupViewModel ) GetValue( LedStripProperty );
			}
			set
			{
				SetValue( LedStripProperty, value );
			}
		}

		/// <summary>
		/// Gets or sets the Background.
		/// </summary>
		[Bindable( true )]
		public Brush Background
		{
			get
			{
				return ( Brush ) GetValue( BackgroundProperty );
			}
			set
			{
				SetValue( BackgroundProperty, value );
			}
		}

		/// <summary>
		/// Gets or sets the Foreground.
		/// </summary>
		[Bindable( true )]
		public Brush Foreground
		{
			get
			{
				return ( Brush ) GetValue( ForegroundProperty );
			}
			set
			{
				SetValue( ForegroundProperty, value );
			}
		}

		/// <summary>
		/// Gets or sets the border brush.
		/// </summary>
		[Bindable( true )]
		public Brush BorderBrush
		{
			get
			{
				return ( Brush ) GetValue( BorderBrushProperty );
			}
			set
			{
				SetValue( BorderBrushProperty, value );
			}
		}

		/// <summary>
		/// Gets or sets the border thickness.
		/// </summary>
		[Bindable( true )]
		public Thickness BorderThickness
		{
			get
			{
				return ( Thickness ) GetValue( BorderThicknessProperty );
			}
			set
			{
				SetValue( BorderThicknessProperty, value );
			}
		}


		/// <summary>
		/// Defaults to 0. A change renders a frame at once instead of going through
		/// InvalidateRendering; see OnBrightnessChanged.
		/// </summary>
		[Bindable( true )]
		public int Brightness
		{
			get { return ( int ) GetValue( BrightnessProperty ); }
			set { SetValue( BrightnessProperty, value ); }
		}

		[Bindable( true )]
		public LedStripGroupViewModel SelectedPart
		{
			get { return ( LedStripGroupViewModel ) GetValue( SelectedPartProperty ); }
			set { SetValue( SelectedPartProperty, value ); }
		}

		[Bindable( true )]
		public LedStripGroupMode SelectedMode
		{
			get { return ( LedStripGroupMode ) GetValue( SelectedModeProperty ); }
			set { SetValue( SelectedModeProperty, value ); }
		}

		/// <summary>
		/// Setting it does not redraw; OnActualColorChanged turns the old and new values into
		/// tempFxParams so the change can be shown as a transition.
		/// </summary>
		[Bindable( true )]
		public RgbColor ActualColor
		{
			get { return ( RgbColor ) GetValue( ActualColorProperty ); }
			set { SetValue( ActualColorProperty, value ); }
		}

		/// <summary>
		/// Registered without a default, so it starts at 0; a change re-renders.
		/// </summary>
		[Bindable( true )]
		public int ColorMargin
		{
			get { return ( int ) GetValue( ColorMarginProperty ); }
			set { SetValue( ColorMarginProperty, value ); }
		}

		/// <summary>
		/// Registered without a default, so it starts as false; a change re-renders.
		/// </summary>
		[Bindable( true )]
		public bool IsStatic
		{
			get { return ( bool ) GetValue( IsStaticProperty ); }
			set { SetValue( IsStaticProperty, value ); }
		}

		[Bindable( true )]
		public Thickness Padding
		{
			get { return ( Thickness ) GetValue( PaddingProperty ); }
			set { SetValue( PaddingProperty, value ); }
		}

		/// <summary>
		/// Only assigning a different list fires the change callback that switches the control to
		/// Direct rendering; adding items to the same list raises nothing.
		/// </summary>
		[Bindable( true )]
		public List<RgbColor> DirectColors
		{
			get { return ( List<RgbColor> ) GetValue( DirectColorsProperty ); }
			set { SetValue( DirectColorsProperty, value ); }
		}

		[Bindable( true )]
		public bool IsConfigureTile
		{
			get { return ( bool ) GetValue( IsConfigureTileProperty ); }
			set { SetValue( IsConfigureTileProperty, value ); }
		}

		[Bindable( true )]
		public Orientation Orientation
		{
			get { return ( Orientation ) GetValue( OrientationProperty ); }
			set { SetValue( OrientationProperty, value ); }
		}

		/// <summary>
		/// Plain field-backed property, not a dependency property, so setting it triggers no
		/// rendering by itself; OnDirectColorsChanged follows it with InvalidateRendering.
		/// </summary>
		protected LedViewControlRenderingMode RenderingMode
		{
			get
			{
				return renderingMode;
			}
			set
			{
				renderingMode = value;
			}
		}

		#endregion

		#region Callbacks

		/// <summary>
		/// LedCountProperty property changed handler.
		/// </summary>
		/// <param name="obj">Control that changed its LedCount.</param>
		/// <param name="args">Event arguments.</param>
		static void OnLedCountChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			// Like the other property callbacks, this casts the sender and re-renders; the cast
			// holds because WPF calls it only for instances of the registering type or its
			// subclasses.
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnLedSizeChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}
		
		static void OnLedModeChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnLedStripChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnBackgroundChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnForegroundChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnBorderBrushChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnBorderThicknessChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		/// <summary>
		/// Renders even before the control is loaded, because there is no IsLoaded check, and it
		/// does not subscribe to animation ticks; it draws one frame at the controller's current
		/// index.
		/// </summary>
		static void OnBrightnessChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;

			// Raised before the render call so RenderFrame sees it during this frame.
			target.IsFirstFrame = true;
			target.RenderFrame( LedColorAnimationController.Instance.FrameIndex );
		}

		static void OnSelectedPartChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnSelectedModeChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnActualColorChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			// Acts only when both values are RgbColor instances, so a change where either side is
			// null is ignored.
			if ( args.OldValue is RgbColor && args.NewValue is RgbColor )
			{
				LedStripControlBase target = ( LedStripControlBase ) obj;
				target.UpdateActualColor( ( RgbColor ) args.OldValue, ( RgbColor ) args.NewValue );
			}
		}

		/// <summary>
		/// Empty values are replaced before the transition is stored. An empty new color becomes
		/// the off color, and an empty old color takes the already replaced new color, so no fade
		/// is played. Old empty and new red gives start red and end red. Old blue and new empty
		/// gives start blue and end the off color. Both empty gives off to off, which depends on
		/// the new value being replaced first.
		/// </summary>
		private void UpdateActualColor( RgbColor oldValue, RgbColor newValue )
		{
            newValue = newValue.IsEmpty ? LedExtensions.DEFAULT_OFF_RGB_COLOR : newValue;
            oldValue = oldValue.IsEmpty ? newValue : oldValue;
			// A new parameter object is made for each change, so a transition already in progress
			// is replaced, and the new one starts at the controller's frame at the moment of the
			// change.
			tempFxParams = new LedColorTempControlledEffectParameters()
				{
					StartFrameIndex = LedColorAnimationController.Instance.FrameIndex,
					StartColor = oldValue,
					EndColor = newValue
				};
		}

		static void OnColorMarginChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnIsStaticChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnPaddingChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			// Re-renders when the padding changes.
			LedStripControlBase target = ( LedStripControl ) obj;
			target.InvalidateRendering();
		}

		static void OnDirectColorsChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			// The mode is set before invalidating so the frames rendered afterwards already see
			// Direct.
			target.RenderingMode = LedViewControlRenderingMode.Direct;
			target.InvalidateRendering();
		}

		static void OnIsConfigureTileChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
			LedStripControlBase target = ( LedStripControlBase ) obj;
			target.InvalidateRendering();
		}

		static void OnOrientationChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
		{
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="LedStripControlBase"/> class.
		/// </summary>
		public LedStripControlBase()
		{
			// The logger is created outside the try so the catch below can use it.
			logger = this.CreateLogger<LedStripControlBase>();

			try
			{
				RenderingMode = LedViewControlRenderingMode.Mimic;
				// Pixel snapping and aliased edges keep the LED cells crisp instead of blending
				// their borders across device pixels.
				this.SnapsToDevicePixels = true;
				RenderOptions.SetEdgeMode( this, EdgeMode.Aliased );
				// Handlers are attached inside the try; a failure is logged and the control is
				// still created, possibly without some handlers attached.
				Loaded += OnLoaded;
				Unloaded += OnUnloaded;
				SizeChanged += OnSizeChanged;
				MouseDown += OnMouseDown;
				MouseUp += OnMouseUp;
				MouseEnter += OnMouseEnter;
				MouseLeave += OnMouseLeave;
			}
			catch ( Exception exc )
			{
				logger.Error( exc );
			}
		}

		/// <summary>
		/// Method called when control has been loaded.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Routed event arguments.</param>
		public void OnLoaded( object sender, RoutedEventArgs args )
		{
			try
			{
				// InvalidateRendering now passes its IsLoaded check, so values set before loading
				// take effect here. The direct RenderFrame call then draws a frame at once instead
				// of waiting for the next controller tick.
				InvalidateRendering();
				RenderFrame( LedColorAnimationController.Instance.FrameIndex );
			}
			catch ( Exception exc )
			{
				logger.Error( exc );
			}
		}

		/// <summary>
		/// Method called when control has been unloaded.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Routed event arguments.</param>
		public void OnUnloaded( object sender, RoutedEventArgs args )
		{
			try
			{
				// Detaches this control's tick handler and stops the shared controller.
				StopAnimation();
			}
			catch ( Exception exc )
			{
				logger.Error( exc );
			}
		}

		/// <summary>
		/// Method called when control size has been changed.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="args">Routed event arguments.</param>
		public void OnSizeChanged( object sender, RoutedEventArgs args )
		{
			try
			{
				// The bitmap is cleared and released rather than resized; it stays null until
				// something assigns a new one.
				if ( bitmap != null )
				{
					bitmap.Clear();
					bitmap = null;
				}
			}
			catch ( Exception exc )
			{
				logger.Error( exc );
			}
		}

		protected override Size MeasureOverride( Size availableSize )
		{
			// Measuring is left to Image.
			return base.MeasureOverride( availableSize );
		}

		protected override Size ArrangeOverride( Size finalSize )
		{
			// Returns the whole slot the parent offers instead of Image's own arrange result, so
			// the drawing area follows the layout size.
			return finalSize;
		}

		/// <summary>
		/// Invalidates control rendering.
		/// </summary>
		private void InvalidateRendering()
		{
			try
			{
				// Before Loaded fires, changes are only stored; OnLoaded renders them later.
				if ( IsLoaded )
				{
					RunAnimation();
				}
			}
			catch ( Exception exc )
			{
				logger.Error( exc );
			}
		}

		/// <summary>
		/// Executes led strip reaction animation (frame) for this control.
		/// </summary>
		private void RunAnimation()
		{
			// The buffer is sized before the first-frame flag is raised and the tick handler is
			// attached, so the first RenderFrame from a tick sees an array that matches LedCount.
			InitResources();

			IsFirstFrame = true;

			var animCtrl = LedColorAnimationController.Instance;
			// From here on, ticks from the shared controller drive RenderFrame until StopAnimation
			// detaches the handler.
			animCtrl.AnimationFrameReached += OnAnimationFrameReached;
			animCtrl.RunAnimation();
		}

		/// <summary>
		/// Stops LED strip animation effect.
		/// </summary>
		private void StopAnimation()
		{
			var animCtrl = LedColorAnimationController.Instance;
			animCtrl.AnimationFrameReached -= OnAnimationFrameReached;
			animCtrl.StopAnimation();
		}

		private void InitResources()
		{
			// Raising LedCount from 5 to 8 gives a new eight-element array of off colors and
			// clears Source. An unchanged count keeps the existing colors. A negative count makes
			// the allocation throw, and InvalidateRendering catches and logs that.
			if ( ( colors == null ) || ( colors.Length != LedCount ) )
			{
				colors = new Color[ LedCount ];
                colors.Colorize(LedExtensions.DEFAULT_OFF_COLOR);
				// Clearing Source removes the image drawn for the old LED count until something
				// sets it again.
				Source = null;
			}
		}

		private void OnAnimationFrameReached( object sender, LedColorAnimationController.LedStripAnimationEventArgs e )
		{
			// Renders with the frame index carried by the controller's event.
			RenderFrame( e.FrameIndex );
		}

		private void OnMouseUp( object sender, MouseButtonEventArgs e )
		{
			try
			{
				// A click counts only if the press started on this control and the pointer is
				// still over it at release.
				if ( IsClicked && IsEntered )
				{
					var strip = LedStrip;
					if ( strip != null )
					{
						// Custom sensor viewmodel
						DramRgbProLedStripSensorViewModel customSensorVM = strip.ParentViewModel as DramRgbProLedStripSensorViewModel;
						// When the parent sensor view model has DialogIsAll set, the press is
						// dropped and no dialog part is chosen.
						if ( ( customSensorVM != null ) && ( customSensorVM.DialogIsAll ) )
						{
							// Do not allow user to open dialog
							IsClicked = false;
							return;
						}

						// Device viewmodel
						var deviceVM = ( ( SensorViewModelBase<LedStripGroup> ) strip ).ParentDevice as BarbudaAntiguaLedDeviceViewModelBase;
						if ( deviceVM != null )
						{
							// The strip becomes the device's DialogMainPart, and the control
							// re-renders afterwards.
							deviceVM.DialogMainPart = strip;
							InvalidateRendering();
						}
					}
				}

				// Reset on every release that reaches here, so the next click needs a new press.
				IsClicked = false;
			}
			catch ( Exception exc )
			{
				logger.Error( exc );
			}
		}

		/// <summary>
		/// Press and hover state written by the mouse handlers; it is protected so derived
		/// renderers can read it.
		/// </summary>
		protected bool IsClicked;
		protected bool IsEntered;

		private void OnMouseDown( object sender, MouseButtonEventArgs e )
		{
			// Each mouse state change re-renders, so the new press or hover state reaches
			// RenderFrame at once.
			IsClicked = true;
			InvalidateRendering();
		}

		private void OnMouseEnter( object sender, MouseEventArgs e )
		{
			IsEntered = true;
			InvalidateRendering();
		}

		private void OnMouseLeave( object sender, MouseEventArgs e )
		{
			IsEntered = false;
			InvalidateRendering();
		}

		/// <summary>
		/// Factors out the animation algorithm.
		/// </summary>
		/// <param name="frameIndex"></param>
		protected abstract void RenderFrame( int frameIndex );

		/// <summary>
		/// Raised before the first frame after an invalidation or a brightness change; this class
		/// only ever sets it to true.
		/// </summary>
		protected bool IsFirstFrame;
	}
}
