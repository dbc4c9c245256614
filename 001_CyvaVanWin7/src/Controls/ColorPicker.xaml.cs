/*
 * Holds an RgbColor in a dependency property and, on a button click, gets the modal dialog service
 * from the Ninject container and opens the "ColorEditor" dialog, passing this control. Its Title
 * text comes from the "Localizer" resource.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CyvaVan.Common.Shared.Settings;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels;
using CyvaVan.Win7.Services;
using Ninject;

namespace CyvaVan.Win7.Controls
{
    public partial class ColorPicker : UserControl
    {
        /// <summary>
        /// Binds two-way by default, so bindings on Color see changes without setting Mode; starts
        /// as RgbColor.Empty.
        /// </summary>
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof (RgbColor), typeof (ColorPicker), new FrameworkPropertyMetadata(RgbColor.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public ColorPicker()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return (Application.Current.Resources["Localizer"] as LocalizationService).GetString("Color.SelectColorTitle"); }
        }

        public RgbColor Color
        {
            get { return (RgbColor) GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        private void ButtonBase_OnClick(Object sender, RoutedEventArgs e)
        {
            // The control itself goes in as the dialog's second argument.
            ViewModelLocator.Container.Get<IModalDialogService>().ShowDialog("ColorEditor", this);
        }
    }
}
