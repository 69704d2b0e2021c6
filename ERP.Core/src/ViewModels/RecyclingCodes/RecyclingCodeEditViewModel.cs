/*
 * Backs the dialog that edits an existing recycling code, loaded by id. Saving works as in the add
 * dialog: a non-null result from Model.Save means success, and a message is posted to the window.
 * Cancel closes the dialog and then reloads a saved entity from the database, so unsaved edits
 * held in the shared context are thrown away. The image picker writes a base64 logo onto the
 * entity and raises a change for LogoImage.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Database;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using System.Windows;
using System.Windows.Forms;
using ERP.Core.Properties;
using ERP.Domain.Utilities.Images;

namespace ERP.Core.ViewModels.RecyclingCodes
{
    public class RecyclingCodeEditViewModel : BaseEditViewModel<Models.RecyclingCodeModel, RecyclingCode>
    {
        private DelegateCommand _getImageBase64Command;
        public DelegateCommand GetImageBase64Command => _getImageBase64Command ?? (_getImageBase64Command = new DelegateCommand(param => GetImageBase64(param)));

        public RecyclingCodeEditViewModel(IEditableListViewModel<Models.RecyclingCodeModel, RecyclingCode> editableListViewModel, int recyclingCodeId)
            : base(editableListViewModel, recyclingCodeId)
        {
            // The model is loaded through DbContext after the base constructor has run, and
            // InitializeViewModel is called only once Model is set, so initialization sees the
            // loaded record.
            Model = new Core.Models.RecyclingCodeModel(recyclingCodeId, DbContext);
            InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            RecyclingCode sc = Model.Save(DbContext);
            if (sc != null)
            {
                // Enqueue is dispatched to the window's UI thread before the method returns true.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
                return false;
            }
        }

        public override async Task CancelAsync()
        {
            // The dialog closes first. The reload below still runs afterwards, because the entity
            // stays tracked by DbContext.
            System.Windows.Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
            // A new entity has no database row to reload from, so the reload is skipped for it.
            if (!Model.Entity.IsNew)
            {
                // ReloadAsync overwrites the tracked entity's values with the stored ones, undoing
                // edits made in this dialog, including a changed logo.
                await DbContext.Entry(Model.Entity).ReloadAsync();
            }
        }

        public void GetImageBase64(object param)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = Resources.FileDialog_Filters_Images_Text + " (*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff)|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff";
                ofd.FilterIndex = 0;
                ofd.RestoreDirectory = true;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    Model.Entity.Base64Logo = Images.ConvertToBase64(ofd.FileName);
                    // LogoImage gets no notification of its own when Base64Logo is set directly on
                    // the entity, so it is raised here.
                    Model.NotifyPropertyChanged(nameof(Model.LogoImage));
                }
            }
        }
    }
}
