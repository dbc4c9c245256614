/*
 * Hosts a user control inside a modal dialog owned by the application's main window, with a title,
 * an optional close button, Escape-to-cancel and drag support. The two-argument constructor
 * installs the control and reads ShowModalWindowCloseButtonAttribute from the control's type. It
 * then wires the key, closing and owner-activation handlers, and OnClosed unwires them again and
 * sets IsClosed. A close is cancelled when the control's DataContext implements
 * ICancelConfirmation and its CancelConfirmed returns false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CyvaVan.Win7.Attributes;
using CyvaVan.Core.ViewModels.Interfaces;
using CyvaVan.Win7.Controls;

namespace CyvaVan.Win7
{
    public partial class ModalLayout 
    {
        #region Constructors

        public ModalLayout()
        {
            InitializeComponent();
            // Owner is taken at construction, and ModalLayoutRunner reads Owner.WindowState, so it
            // has to be set before the dialog is run.
            Owner = Application.Current.MainWindow;
        }

        public ModalLayout(UserControl userControl, String title) : this()
        {
            DialogTitle.Text = title;
            ShowInTaskbar = false;

            // The control is kept so that CanBeClosed and ModalLayoutRunner can reach its
            // DataContext.
            ContentControl = userControl;
            LayoutRoot.Children.Add(userControl);
            
            var hideCloseButtonAttribute = Attribute.GetCustomAttribute(ContentControl.GetType(),
                                            typeof(ShowModalWindowCloseButtonAttribute)) as ShowModalWindowCloseButtonAttribute;

           // Without the attribute the button stays visible; Hidden keeps the button's layout
           // space.
           if (hideCloseButtonAttribute != null && !hideCloseButtonAttribute.Value)
               CloseButton.Visibility = Visibility.Hidden;

            // Only this constructor registers handlers, so a window built with the parameterless
            // constructor has no Escape handling, closing check or owner hook.
            RegisterHandlers();
        }

        #endregion

        #region Properties

        public UserControl ContentControl { get; private set; }

        public bool IsClosed { get; private set; }

        #endregion

        #region Event handlers

        protected override void OnClosed(EventArgs e)
        {
            IsClosed = true;
            // Removing the handler from the main window's Activated event stops that long-lived
            // window from calling Activate on this one after it has closed.
            UnregisterHandlers();
            base.OnClosed(e);
        }

        /// <summary>
        /// Re-activating the dialog whenever its owner is activated keeps the dialog in front.
        /// </summary>
        private void MainWindowOnActivated(Object sender, EventArgs eventArgs)
        {
            Activate();
        }

        private void WindowDragMove(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        #endregion

        #region Privates
        
        private void RegisterHandlers()
        {
            PreviewKeyDown += OnEscapePressed;
            Closing += OnClosing;
            var window = Application.Current.MainWindow;
            if (window != null) window.Activated += MainWindowOnActivated;            
        }

        private void UnregisterHandlers()
        {
            PreviewKeyDown -= OnEscapePressed;
            Closing -= OnClosing;
            var window = Application.Current.MainWindow;
            if (window != null) window.Activated -= MainWindowOnActivated;            
        }

        /// <summary>
        /// Handled stops further processing of the key. Setting DialogResult on a window shown with
        /// ShowDialog closes it through OnClosing, so the view model can still veto the close.
        /// </summary>
        private void OnEscapePressed(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.Key == Key.Escape)
            {
                keyEventArgs.Handled = true;
                CloseButton.Focus();
                DialogResult = false;
            }
        }

        private void OnClosing(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !CanBeClosed();
        }

        /// <summary>
        /// Closing is allowed when there is no control, no DataContext, or the DataContext is not
        /// ICancelConfirmation. Otherwise the view model decides: if CancelConfirmed returns false,
        /// the dialog stays open.
        /// </summary>
        private bool CanBeClosed()
        {
            return ContentControl == null || ContentControl.DataContext == null
                   || !(ContentControl.DataContext is ICancelConfirmation)
                   || (ContentControl.DataContext as ICancelConfirmation).CancelConfirmed();
        }
        #endregion
    }
}
