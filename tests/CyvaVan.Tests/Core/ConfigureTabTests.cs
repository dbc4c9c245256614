/*
 * Checks that the configure tab's choose-case-image command goes through the modal dialog service,
 * and that the path picked there reaches ConfigureViewModel.CaseImage with a change notice. A fake
 * dialog, bound in a kernel with temporary settings, does the picking and saving itself and
 * returns no result. So the tab can only learn the image through the services it shares with the
 * dialog's view model.
 */
using System.Threading.Tasks;
using CyvaVan.Core.Services;
using CyvaVan.Core.ViewModels;
using CyvaVan.Core.ViewModels.ModalDialog;
using Ninject;
using Xunit;

namespace CyvaVan.Tests.Core
{
    public class ConfigureTabTests
    {
        [Fact]
        public void TheCaseImageChosenInItsDialogShowsOnTheConfigureTab()
        {
            var kernel = new StandardKernel();
            kernel.Bind<IAppSettings>().ToConstant(new TestSettings());
            var services = new AppCommonServices(kernel);
            // Bound after AppCommonServices is built, because the fake needs those same services
            // to save into.
            kernel.Bind<IModalDialogService>().ToConstant(new ChooseCaseImageDialog(services));
            var configure = new ConfigureViewModel(services);
            string changed = null;
            // Only the last property name raised is kept, so the first assert checks that
            // CaseImage is the final change announced.
            configure.PropertyChanged += (sender, e) => changed = e.PropertyName;

            configure.ChooseCaseImageCommand.Execute(null);

            Assert.Equal(nameof(ConfigureViewModel.CaseImage), changed);
            Assert.Equal("case.png", configure.CaseImage);
        }

        /// <summary>
        /// Does what the dialog's view does: picks with its own view model, saves on OK and closes
        /// with no result.
        /// </summary>
        private class ChooseCaseImageDialog : IModalDialogService
        {
            private readonly IAppCommonServices services;

            public ChooseCaseImageDialog(IAppCommonServices services)
            {
                this.services = services;
            }

            public Task<bool> ShowDialog(string pageKey, object parameter = null)
            {
                new ChooseCaseImageViewModel(this.services) { DialogImagePath = "case.png" }.Save();
                // False is the no-result close, so the test's outcome rests on the save above, not
                // on this value.
                return Task.FromResult(false);
            }
        }
    }
}
