/*
 * Builds and drives the tray icon of the main window. The constructor sets a 16-pixel icon and
 * wires double-click to a show/hide command. The context menu is rebuilt from scratch each time it
 * opens, from the main view model's first profile set, the shared sensor pool and one static
 * localizer. Sensor rows stay live through bindings whose converter re-reads the sensor. The
 * show/hide command and the menu header both decide from the parent window's WindowState, so the
 * control must sit inside a MainWindow when they run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Interfaces;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Core.ViewModels.Sensors.Fans;
using CyvaVan.Win7.Services;
using CyvaVan.Win7.Utils;
using CyvaVan.Win7.ValueConverters;
using CyvaVan.Win7.ValueConverters.Sensors;
using CyvaVan.Win7.Windows;
using GalaSoft.MvvmLight.CommandWpf;

namespace CyvaVan.Win7.Controls {
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
    public partial class SystemTrayViewControl : UserControl {
        public SystemTrayViewControl() {
            // InitializeComponent must run first because it creates systemTrayNotifyIcon, which
            // the following lines use.
            InitializeComponent();

            // init double click behavior
            systemTrayNotifyIcon.DoubleClickCommand = ShowHideBelmeVoCommand;
            
            // We set system tray icon to 16px image, because system tray doesn't support Dpi scaling
            var icon16px = (systemTrayNotifyIcon.IconSource as BitmapFrame)
                .Decoder.Frames
                .Last(f => f.Height == 16)
                .ToIcon();
            // The icon assigned here is the last decoder frame exactly 16 pixels high, and
            // Enumerable.Last throws if the icon source has no such frame.
            systemTrayNotifyIcon.Icon = icon16px;
        }

        /// <summary>
        /// Resolved on every access rather than stored, so it always reflects the window the
        /// control currently sits in.
        /// </summary>
        private MainWindow ParentWindow {
            get { return (MainWindow)Window.GetWindow(this); }
        }

        /// <summary>
        /// Null when DataContext is not a MainWindowViewModel; ContextMenu_Opened checks for this
        /// and then leaves the menu empty.
        /// </summary>
        private MainWindowViewModel MainViewModel {
            get { return DataContext as MainWindowViewModel; }
        }

        /// <summary>
        /// Each get returns a new RelayCommand. The constructor reads it once for double-click, and
        /// the menu's Show/Hide item reuses that same instance through DoubleClickCommand.
        /// </summary>
        public ICommand ShowHideBelmeVoCommand {
            get { return new RelayCommand(OnShowHideBelmeVoCommand); }
        }

        /// <summary>
        /// The balloon uses the tray icon's own handle as its custom icon, so it matches the
        /// 16-pixel image set in the constructor; the title defaults to empty.
        /// </summary>
        public void ShowNotification(string text, string title = "") {
            systemTrayNotifyIcon.ShowNotification(title, text, customIconHandle: systemTrayNotifyIcon.Icon.Handle, largeIcon: false);
        }

        /// <summary>
        /// Items are cleared before the null check, so a menu opened without a view model shows
        /// nothing rather than stale entries. Rebuilding on each opening refreshes the checked
        /// profile, the visible sensors and the Show/Hide header. The order is profiles, separator,
        /// temperature and fan submenus, separator, Show/Hide, About, Exit.
        /// </summary>
        private void ContextMenu_Opened(object sender, RoutedEventArgs e) {
            systemTrayContextMenu.Items.Clear();
            if(MainViewModel == null){ return; }

            // Only the first entry of Profiles is used, and First throws when Profiles is empty.
            var currentProfile = MainViewModel.Profiles.First();

            // add first level profiles without the last item
            foreach (var profile in currentProfile.Profiles.Data.SkipLast()) {
                // Each item passes its profile as CommandParameter to that profile's own
                // ClickCommand, and IsChecked marks the current one.
                var item = new MenuItem {
                    Header = profile.Title,
                    IsChecked = profile.IsCurrent,
                    Command = profile.ClickCommand, // bind command
                    CommandParameter = profile
                };

                systemTrayContextMenu.Items.Add(item);
            }

            systemTrayContextMenu.Items.Add(new Separator());

            // add sensors
            var menuItemTemps = new MenuItem {
                Header = GetString("SystemTray.TempInfo")
            };

            // Only sensors with IsVisible true appear; if none do, the submenu has no children.
            foreach (var sensor in GetSensorsOfType<TemperatureSensorViewModel>()) {
                menuItemTemps.Items.Add(CreateSensorMenuItem(sensor));
            }

            systemTrayContextMenu.Items.Add(menuItemTemps);

            var menuItemFanSpeeds = new MenuItem {
                Header = GetString("SystemTray.FanPumpInfo")
            };

            foreach (var sensor in GetSensorsOfType<FanSpeedSensorViewModel>()) {
                menuItemFanSpeeds.Items.Add(CreateSensorMenuItem(sensor));
            }

            systemTrayContextMenu.Items.Add(menuItemFanSpeeds);
            systemTrayContextMenu.Items.Add(new Separator());

            // add Show/Hide
            var menuItemShowHide = new MenuItem {
                Header = GetShowHideMenuItemHeader(),
                Command = systemTrayNotifyIcon.DoubleClickCommand,
            };
            systemTrayContextMenu.Items.Add(menuItemShowHide);

            // About
            var about = new MenuItem {
                Header = GetString("SystemTray.About"),
                Command = new RelayCommand(OnAbout),
            };
            systemTrayContextMenu.Items.Add(about);

            // Exit
            var exit = new MenuItem {
                Header = GetString("SystemTray.Exit"),
                Command = new RelayCommand(OnExitCommand),
            };
            systemTrayContextMenu.Items.Add(exit);
        }

        /// <summary>
        /// Filters the shared sensor pool by runtime type, so subclasses of T are included too,
        /// then keeps only the visible ones.
        /// </summary>
        private IEnumerable<T> GetSensorsOfType<T>() where T:IVisible {
            return SensorViewModelPool.Instance.Sensors.Data.OfType<T>().Where(s => s.IsVisible);
        }

        /// <summary>
        /// The binding path is the name of the Value property, taken from the lambda. Each change
        /// notification on Value re-runs the converter, which rebuilds the whole header text.
        /// IsHitTestVisible false keeps the row from reacting to clicks.
        /// </summary>
        private MenuItem CreateSensorMenuItem(FloatValueSensorViewModelBase sensor) {
            var sensorValue = ReflectionUtil.GetPropertyInfo<FloatValueSensorViewModelBase, double>(sensor, s => s.Value);
            var valueBinding = new Binding(sensorValue.Name) {
                Source = sensor,
                Converter = new SystemTraySensorValueConverter(sensor, Localizer)
            };
            var menuItem = new MenuItem {
                IsHitTestVisible = false
            };
            menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, valueBinding);
            return menuItem;
        }
        
        /// <summary>
        /// Ignores the bound value it receives and reads title and value string from the sensor it
        /// was built for, so the binding serves only as a refresh trigger. For example, title T
        /// with value string V gives "T: V".
        /// </summary>
        private class SystemTraySensorValueConverter : OneWayValueConverter {
            private readonly FloatValueSensorViewModelBase sensor;
            private readonly LocalizationService localizer;
            private readonly SensorValueWithMeasurementUnit sensorValueConverter = new SensorValueWithMeasurementUnit();
            
            public SystemTraySensorValueConverter(FloatValueSensorViewModelBase sens, LocalizationService local) {
                sensor = sens;
                localizer = local;
            }
            
            protected override object DoConvert(object value, object parameter) {
                var sensorDisplayName = Core.Utils.SensorHelper.GetTitle(sensor);
                var sensorValueString = sensorValueConverter.GetSensorValueString(sensor, localizer);
                return string.Format("{0}: {1}", sensorDisplayName, sensorValueString);
            }
        }

        /// <summary>
        /// One static localizer, shared by all instances and handed to each row converter.
        /// </summary>
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        private static readonly LocalizationService Localizer = new LocalizationService();

        private string GetString(string key) {
            return Localizer.GetString(key);
        }

        private enum BelmeVoWindowUIState {
            Visible,
            NotVisible
        }

        /// <summary>
        /// The header names the action, not the state: a visible window offers Hide, and a
        /// minimized one offers Show.
        /// </summary>
        private string GetShowHideMenuItemHeader() {
            switch (GetCurrentUIState()) {
                case BelmeVoWindowUIState.Visible:
                    return GetString("SystemTray.HideBelmeVo");
                case BelmeVoWindowUIState.NotVisible:
                    return GetString("SystemTray.ShowBelmeVo");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same state test as the header, so the menu text and the action taken agree.
        /// </summary>
        private void OnShowHideBelmeVoCommand() {
            var parentWindow = ParentWindow;

            switch (GetCurrentUIState()) {
                case BelmeVoWindowUIState.Visible:
                    // hide basic ui
                    parentWindow.HideCyvaVan();
                    break;
                case BelmeVoWindowUIState.NotVisible:
                    // show basic ui
                    parentWindow.ShowCyvaVan();
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Normal and Maximized count as visible; Minimized and any other value count as not
        /// visible.
        /// </summary>
        private BelmeVoWindowUIState GetCurrentUIState() {
            switch (ParentWindow.WindowState) {
                case WindowState.Normal:
                case WindowState.Maximized:
                    return BelmeVoWindowUIState.Visible;
                case WindowState.Minimized:
                    return BelmeVoWindowUIState.NotVisible;
                default:
                    return BelmeVoWindowUIState.NotVisible;
            }
        }

        /// <summary>
        /// The view model's OnExit runs before the application is closed.
        /// </summary>
        private void OnExitCommand() {
            MainViewModel.OnExit();
            App.CurrentApp.CloseApp();
        }

        /// <summary>
        /// Delegates to the view model's AboutOpen command with no parameter.
        /// </summary>
        private void OnAbout() {
            MainViewModel.AboutOpen.Execute(null);
        }
    }
}
