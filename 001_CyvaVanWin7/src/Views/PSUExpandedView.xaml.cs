/*
 * Code-behind for PSUExpandedView that decides whether its second column is shown from the actual
 * layout of a panel. On each size change of the container panel, it compares where the panel's
 * first and last children sit relative to the panel. It sets SecondColumnVisibility to Visible
 * when the last child lies further right and to Hidden otherwise. Errors in that position check
 * are logged and not rethrown.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CyvaVan.Common.Shared.Extensions;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.Sensors;
using CyvaVan.Win7.Utils;

namespace CyvaVan.Win7.Views
{
    /// <summary>
    /// Interaction logic for PSUExpandedView.xaml
    /// </summary>
    public partial class PSUExpandedView
    {
        #region Dependency properties

        /// <summary>
        /// Set only by UpdateColumVisibility. The registered change callback has an empty body, so
        /// setting the value runs no code here.
        /// </summary>
        public static readonly DependencyProperty SecondColumnVisibilityProperty =
            DependencyProperty.Register(
                "SecondColumnVisibility",
                typeof(Visibility),
                typeof(PSUExpandedView),
                new FrameworkPropertyMetadata(OnSecondColumnVisibilityChanged));

        #endregion

        #region Private vars

        /// <summary>
        /// Created in the parameterless constructor after InitializeComponent, so both constructors
        /// have a logger.
        /// </summary>
        readonly ILog logger;

        #endregion

        #region Constructors

        public PSUExpandedView()
        {
            InitializeComponent();
            logger = this.CreateLogger();
        }

        public PSUExpandedView(DeviceViewModelBase context) : this()
        {
            DataContext = context;
        }

        #endregion

        #region Properties

        [Bindable(true)]
        public Visibility SecondColumnVisibility
        {
            get { return (Visibility)GetValue(SecondColumnVisibilityProperty); }
            set { SetValue(SecondColumnVisibilityProperty, value); }
        }

        #endregion

        #region Event handlers

        private static void OnSecondColumnVisibilityChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            
        }

        #endregion

        #region Container size changed

        /// <summary>
        /// A sender that is not a Panel becomes null, which UpdateColumVisibility ignores.
        /// </summary>
        private void OnContainerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateColumVisibility(sender as Panel);
        }

        private void UpdateColumVisibility(Panel container)
        {
            try
            { 
                // For correct position computing children must be rendered at least once. 
                // This handler gets triggered by container change.
                if (container != null && container.Children != null && container.Children.Count > 0)
                {
                    // Only the first and last children are compared; the positions of the children
                    // in between do not matter.
                    var first = container.Children[0] as FrameworkElement;
                    var last = container.Children[container.Children.Count - 1] as FrameworkElement;
                    if (first != null && last != null)
                    {
                        // TransformToAncestor maps each child's top-left corner into the
                        // container's coordinates. It throws if the element is not a descendant of
                        // the container, which the catch below handles.
                        var firstIndex = first.TransformToAncestor(container).Transform(new Point(0, 0));
                        var lastIndex = last.TransformToAncestor(container).Transform(new Point(0, 0));
                        // For example, a first child at X=0 and a last child at X=240 give
                        // Visible, while both at X=0 give Hidden. A single child is both first and
                        // last, so it gives Hidden.
                        SecondColumnVisibility = lastIndex.X > firstIndex.X ? Visibility.Visible : Visibility.Hidden;
                    }
                }
            }
            catch (Exception ex)
            {
                // After a failure, SecondColumnVisibility keeps its previous value.
                logger.Error(ex);
            }
        }

        #endregion
    }
}
