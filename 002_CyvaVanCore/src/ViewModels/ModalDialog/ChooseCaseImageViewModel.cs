/*
 * Edits the case picture choice. The dialog holds a path copied from the saved case image settings
 * and offers the files of the case images folder; Save writes the chosen path back as new
 * settings.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyvaVan.Common.Shared.Utils;
using CyvaVan.Core.Services;
using CyvaVan.Core.Settings;
using GalaSoft.MvvmLight;

namespace CyvaVan.Core.ViewModels.ModalDialog
{
    /// <summary>
    /// Picks the case picture from the case images folder.
    /// </summary>
    public class ChooseCaseImageViewModel : ViewModelBase
    {
        private readonly IAppCommonServices services;
        private string dialogImagePath;

        public ChooseCaseImageViewModel(IAppCommonServices services)
        {
            this.services = services;
            this.ResetDialog();
        }

        public List<string> Images
        {
            get
            {
                string folder = UtilFunctions.GetCaseImagesFolderPath();
                // This is read from disk on each get and includes every file in the folder, with
                // no filter; a missing folder gives an empty list.
                return Directory.Exists(folder) ? Directory.GetFiles(folder).ToList() : new List<string>();
            }
        }

        public string DialogImagePath
        {
            get { return this.dialogImagePath; }
            set { this.Set(ref this.dialogImagePath, value); }
        }

        public void ResetDialog()
        {
            // Null when no case image settings exist.
            this.DialogImagePath = this.services.AppSettings.CaseImage?.ImagePath;
        }

        public void Save()
        {
            this.services.AppSettings.CaseImage = new CaseImageSettings { ImagePath = this.DialogImagePath };
        }
    }
}
