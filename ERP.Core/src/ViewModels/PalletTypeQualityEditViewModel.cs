/*
 * Backs the form for editing a pallet type quality record. The constructor loads the model by id
 * through the base's database context and then initialises the view model. SaveAsync persists the
 * changes, re-filters the source list when present, and enqueues a success or error message on the
 * window's UI thread.
 */
namespace ERP.Core.ViewModels
{
    using ERP.Core.Models;
    using ERP.Database;
    using System.Threading.Tasks;
    using System.Windows;
    using ERP.Core.Interfaces.ViewModels.Lists;

    public class PalletTypeQualityEditViewModel : BaseEditViewModel<PalletTypeQualityModel, PalletTypeQuality>
    {
        public PalletTypeQualityEditViewModel(IEditableListViewModel<PalletTypeQualityModel, PalletTypeQuality> editableListViewModel, int PalletTypeQualityId) : base(editableListViewModel, PalletTypeQualityId)
        {
            // The model must exist before InitializeViewModel runs, so the assignment comes first.
            this.Model = new PalletTypeQualityModel(PalletTypeQualityId, this.DbContext);
            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // Save hands back the stored entity, or null on failure; with no await the method runs
            // synchronously.
            PalletTypeQuality result = this.Model.Save(this.DbContext);
            if (result != null)
            {
                if (this.SourceEditableListViewModel != null)
                {
                    // Re-filtering makes the source list pick up the saved values; a missing list
                    // is simply skipped.
                    this.SourceEditableListViewModel.Filter();
                }

                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                // On failure the error message is queued and false is returned, so callers can
                // keep the form open.
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }
    }
}
