/*
 * Shows modal dialogs, notifications and file pickers by resolving views registered under string
 * keys. Configure maps a key to a view type. PrepareModalLayout resolves that type from the
 * Ninject kernel with the caller's parameter and wraps the resulting UserControl in a ModalLayout
 * window. If a dialog with the same view-model type is already open, it activates that dialog
 * instead. ShowDialog runs the layout through ModalLayoutRunner, ShowDialogAnyway calls its
 * ShowDialog directly, and both report false when no layout was made. ShowNotification and
 * OpenTextEditDialog build on ShowDialog, and CloseModalLayout closes open dialogs by their parent
 * device.
 */
using System.Windows;
using Microsoft.Win32;

using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels.ModalDialog;
using CyvaVan.Win7.Windows;
using CyvaVan.Win7.Windows.Helpers;
using CyvaVan.Core.ViewModels.Sensors;
using System.Collections.Generic;
using Ninject;
using Ninject.Parameters;
using System.Threading.Tasks;
using CyvaVan.Core.ViewModels;
using CyvaVan.Win7.Utils;
using System.Windows.Controls;
using System;
using System.Linq;
using System.Reflection;
using CyvaVan.Common.DevicesDefinitions.Common;
using CyvaVan.Core.Scripting;
using CyvaVan.Common.Shared.Logger;
using CyvaVan.Common.Shared.Extensions;

namespace CyvaVan.Win7.Services
{
    public class ModalDialogService : IModalDialogService
    {
        /// <summary>
        /// Page key to view type. It is filled by Configure and read by PrepareModalLayout, and a
        /// later Configure call with the same key replaces the earlier type.
        /// </summary>
        private readonly Dictionary<string, Type> views;
        private readonly IKernel container;
        private readonly IDispatcher dispatcher;
        private readonly ILog logger;

        public ModalDialogService(IKernel kernel, IDispatcher appDispatcher)
        {
            this.logger = this.CreateLogger();
            this.views = new Dictionary<string, Type>();
            this.container = kernel;
            this.dispatcher = appDispatcher;
        }

        /// <summary>
        /// The message key and title are passed through LocalizationService before display. A
        /// minimized main window gets a tray notification with no title; otherwise the call blocks
        /// on an InfoMessageBox dialog until it finishes.
        /// </summary>
        public void ShowNotification(string messagekey, string title)
        {
            logger.Trace("ShowNotification, message = {0}, title = {1}", messagekey, title);

            Action mbCommand = () =>
            {
                var locServ = new LocalizationService();
                var isMinimized = Application.Current.MainWindow.WindowState == WindowState.Minimized;
                if (isMinimized)
                {
                    // Try to show notification in the tray if window is minimized at the moment
                    ((Application.Current.MainWindow as MainWindow).TrayView).ShowNotification(locServ.GetString(messagekey), "");
                }
                else
                {
                    ShowDialog("InfoMessageBox", new InfoMessageBoxViewModel(locServ.GetString(messagekey), locServ.GetString(title))).GetAwaiter().GetResult();
                }
            };

            // Calls from threads other than the UI thread are marshalled through the dispatcher. The
            // UI thread runs the action directly.
            if(!Application.Current.Dispatcher.CheckAccess())
            {
                this.dispatcher.Invoke(mbCommand);
            }
            else
            {
                mbCommand.Invoke();
            }
        }

        public void ShowNotification(string messagekey)
        {
            // Passes an empty title, which is still sent through the localization lookup.
            ShowNotification(messagekey, string.Empty);
        }

        public Task<bool> ShowDialog(string pageKey, object parameter = null)
        {
            return ShowDialogSync(pageKey, parameter);
        }

        /// <summary>
        /// Calls the layout's own ShowDialog rather than going through ModalLayoutRunner. A null
        /// dialog result, or no layout because one is already open, gives false.
        /// </summary>
        public bool ShowDialogAnyway(string pageKey, object parameter = null)
        {
            var modalLayout = PrepareModalLayout(pageKey, parameter);
            return modalLayout?.ShowDialog() ?? false;
        }

        /// <summary>
        /// Gives a completed false task when PrepareModalLayout returned null because a matching
        /// dialog is already open.
        /// </summary>
        private Task<bool> ShowDialogSync(string pageKey, object parameter)
        {
            var modalLayout = PrepareModalLayout(pageKey, parameter);
            if (modalLayout != null)
            {
                return ModalLayoutRunner.ShowDialog(modalLayout);
            }
            return Task.FromResult(false);
        }

        /// <summary>
        /// Starts at initPath, or at the user's Personal folder when initPath is null. On cancel it
        /// returns initPath unchanged, which may be null.
        /// </summary>
        public string OpenFileDialog(string initPath = null)
        {
            logger.Trace("OpenFileDialog, path = {0}", initPath);

            var dlg = new OpenFileDialog
            {
                FileName = initPath ?? Environment.GetFolderPath(Environment.SpecialFolder.Personal)
            };
            var result = dlg.ShowDialog();
            return result == true ? dlg.FileName : initPath;
        }

        /// <summary>
        /// Blocks until the TextEdit dialog finishes. The callback and predicate go to
        /// TextEditViewModel. The result is false when the dialog returns false, and also when an
        /// edit dialog is already open, because the existing one is only activated.
        /// </summary>
        public bool OpenTextEditDialog(Action<string> callback, string baseText = "", Predicate<string> predicate = null, string title = "")
        {
            logger.Trace("OpenTextEditDialog");

            var editDlgMdl = new TextEditViewModel(baseText, callback, predicate)
            {
                Title = title
            };
            var result = ShowDialog("TextEdit", editDlgMdl).GetAwaiter().GetResult();
            return result;
        }

        public void Configure(string key, Type pageType)
        {
            lock (views)
            {
                views[key] = pageType;
            }
        }

        /// <summary>
        /// Close opened modal dialogs whose parent device instance key matches the predicate
        /// </summary>
        /// <param name="predicate">Instance key predicate</param>
        public void CloseModalLayout(Predicate<DeviceInstance> predicate)
        {
            // Dialogs without content, without an IParentDeviceViewModel context, or without a
            // parent device never match. ToList finishes the query over
            // Application.Current.Windows before any window is closed.
            List<ModalLayout> modals = Application.Current.Windows.OfType<ModalLayout>().Where(w =>
                {
                    if (w.ContentControl != null)
                    {
                        if (w.ContentControl.DataContext is IParentDeviceViewModel)
                        {
                            IParentDeviceViewModel devView = w.ContentControl.DataContext as IParentDeviceViewModel;
                            if (devView.ParentDevice != null && predicate(devView.ParentDevice.InstanceKey))
                                return true;
                        }
                    }
                    return false;
                }).ToList<ModalLayout>();

            foreach (var modal in modals)
                modal.Close();
        }

        /// <summary>
        /// Throws ArgumentException for an unregistered key, and a plain Exception when the
        /// resolved view is not a UserControl. The view is built with a constructor argument named
        /// "context" holding the parameter. It returns null, after activating the existing window,
        /// when an open ModalLayout already shows a DataContext of exactly the same type.
        /// </summary>
        private ModalLayout PrepareModalLayout(string pageKey, object parameter)
        {
            logger.Trace("ShowDialog, pageKey = {0}", pageKey);

            if (!views.ContainsKey(pageKey))
            {
                throw new ArgumentException($"No such page: {pageKey}. Did you forget to call ModalDialogService.Configure?", nameof(pageKey));
            }

            var uctrl = container.Get(views[pageKey], new ConstructorArgument("context", parameter)) as UserControl;

            if (uctrl == null)
            {
                throw new Exception($"Error with {pageKey} pageKey, can't cast view to UserControl");
            }

            // The duplicate check runs only when the view has a DataContext. A view without one
            // always gets a new window.
            var alreadyOpened = uctrl.DataContext == null ? null : Application.Current
                .Windows.OfType<ModalLayout>()
                .Where(w => w.ContentControl != null
                         && w.ContentControl.DataContext != null
                         && w.ContentControl.DataContext.GetType() == uctrl.DataContext.GetType()).FirstOrDefault();

            if (alreadyOpened == null)
            {
                // Reads a public string property named Title from the view model. If there is no
                // such property, or its value is null, the window gets an empty title.
                var prop = uctrl.DataContext == null ? null : uctrl.DataContext.GetType().GetProperty("Title", typeof(string));
                var title = prop == null ? string.Empty : prop.GetValue(uctrl.DataContext, null) as string;
                var modalLayout = new ModalLayout(uctrl, title ?? string.Empty);
                return modalLayout;
            }
            alreadyOpened.Activate();

            return null;
        }
    }
}
