/*
 * Saves a new pallet type quality record, refreshes the list it was opened from and reports the
 * outcome in the window's snackbar; SaveAsync contains no await, so all of this runs
 * synchronously.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class PalletTypeQualityAddViewModel : BaseAddViewModel<PalletTypeQualityModel, PalletTypeQuality>
    {
        public PalletTypeQualityAddViewModel(IEditableListViewModel<PalletTypeQualityModel, PalletTypeQuality> editableListViewModel, PalletTypeQualityModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public override async Task<bool>SaveAsync()
        {
            PalletTypeQuality entity = Model.Save(DbContext);
            // A null result from Save is treated as a failure.
            if (entity != null)
            {
                if (SourceEditableListViewModel != null)
                {
                    // The refresh is skipped when the dialog was not opened from a list.
                    SourceEditableListViewModel.Filter();
                }
                // Messages go through the window's dispatcher so the snackbar is updated on its UI
                // thread.
                Window.Dispatcher.Invoke(() =>
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"))
                );

                return true;
            }

            Window.Dispatcher.Invoke(() =>
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty))
            );
            return false;
            
        }
    }
}
