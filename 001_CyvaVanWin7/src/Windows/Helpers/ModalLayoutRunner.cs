/*
 * Shows a ModalLayout modally and exposes the outcome as a Task<bool>. If the owner window is
 * minimized, showing waits for a StateChanged that leaves the minimized state. A view model
 * implementing IOnlyMessageInstance is shown only when IsInstanceExists is false, and it is
 * reserved with UseInstance while open. A skipped dialog completes with false.
 */
using System;
using System.Windows;
using CyvaVan.Core.ViewModels.ModalDialog;
using System.Threading.Tasks;

namespace CyvaVan.Win7.Windows.Helpers
{
    public class ModalLayoutRunner
    {
        #region Private vars

        private readonly ModalLayout layout;
        /// <summary>
        /// Completed once, in ShowDialog, with true only when the dialog returned a DialogResult of
        /// true.
        /// </summary>
        private readonly TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

        #endregion

        #region Constructors

        private ModalLayoutRunner(ModalLayout layout)
        {
            this.layout = layout;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Each call builds a new runner, so every dialog gets its own TaskCompletionSource.
        /// </summary>
        public static Task<bool> ShowDialog(ModalLayout layout)
        {
            var runner = new ModalLayoutRunner(layout);
            return runner.Run();
        }

        #endregion

        #region Private methods

        private Task<bool> Run()
        {
            // While the owner stays minimized, the returned task stays incomplete.
            if (layout.Owner.WindowState == WindowState.Minimized)
            {
                layout.Owner.StateChanged += Owner_StateChanged;
            }
            else
            {
                ShowDialog();
            }

            return tcs.Task;
        }

        private void Owner_StateChanged(object sender, EventArgs e)
        {
            if (layout.Owner.WindowState != WindowState.Minimized)
            {
                // The handler is removed before showing, so later state changes cannot show the
                // dialog again or set the result twice.
                layout.Owner.StateChanged -= Owner_StateChanged;
                ShowDialog();
            }
        }

        private void ShowDialog()
        {
            var res = false;
            if (layout.ContentControl.DataContext is IOnlyMessageInstance)
            {
                var dialogContext = layout.ContentControl.DataContext as IOnlyMessageInstance;
                if (!dialogContext.IsInstanceExists)
                {
                    dialogContext.UseInstance();
                    res = ShowLayout();
                    dialogContext.ReleaseInstance();
                }
            }
            else
            {
                res = ShowLayout();
            }

            tcs.SetResult(res);
        }

        private bool ShowLayout()
        {
            var result = layout.ShowDialog();
            // A DialogResult of null or false both map to false.
            return result.HasValue && result.GetValueOrDefault();
        }

        #endregion
    }
}
