/*
 * Backs the dialog that adds a new recycling code. SaveAsync passes the model to Model.Save with
 * the shared DbContext and treats a non-null result as success, posting a success or error message
 * to the window through its dispatcher. CancelAsync only closes the dialog. GetImageBase64,
 * exposed through a lazily created command, lets the user choose an image file and stores it on
 * the entity as base64. Both async methods contain no await, so each finishes its work before it
 * returns.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Utilities.Images;

namespace ERP.Core.ViewModels.RecyclingCodes
{
    public class RecyclingCodeAddViewModel : BaseAddViewModel<Models.RecyclingCodeModel, RecyclingCode>
    {
        private DelegateCommand _getImageBase64Command;
        public DelegateCommand GetImageBase64Command => _getImageBase64Command ?? (_getImageBase64Command = new DelegateCommand(param => GetImageBase64(param)));

        public RecyclingCodeAddViewModel(IEditableListViewModel<Models.RecyclingCodeModel, RecyclingCode> editableListViewModel, Models.RecyclingCodeModel model)
            : base(editableListViewModel, model)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            RecyclingCode sc = Model.Save(DbContext);
            if (sc != null)
            {
                // Enqueue runs through the window's dispatcher so it executes on the UI thread
                // even when SaveAsync is called from another thread.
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
            System.Windows.Application.Current.Dispatcher.Invoke(() => { CloseDialog(); });
        }

        public void GetImageBase64(object param)
        {
            using (var ofd = new OpenFileDialog())
            {
                // The text before the pipe is what the dialog shows. The pattern list after it is
                // what actually filters the files.
                ofd.Filter = Resources.FileDialog_Filters_Images_Text + " (*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff)|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tiff";
                ofd.FilterIndex = 0;
                // Resets the process's current directory after the dialog closes, so later
                // relative paths are not affected by the folder the user browsed to.
                ofd.RestoreDirectory = true;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    Model.Entity.Base64Logo = Images.ConvertToBase64(ofd.FileName);
                    // Base64Logo is written on the entity, not through a model property, so the
                    // change notification for LogoImage is raised here by hand to refresh any
                    // bound preview.
                    Model.NotifyPropertyChanged(nameof(Model.LogoImage));
                }
            }
        }
    }
}
