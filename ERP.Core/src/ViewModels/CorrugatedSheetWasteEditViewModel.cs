/*
 * Edits an existing corrugated sheet waste record. The constructor loads it by id, and saving
 * writes it back through the same DbContext, refreshes the source list and reports the outcome in
 * the window's snackbar.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.ComboBoxItems;
using System.Data.Entity;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class CorrugatedSheetWasteEditViewModel : BaseEditViewModel<CorrugatedSheetWasteModel, CorrugatedSheetWaste>
    {
        public CorrugatedSheetWasteEditViewModel(IEditableListViewModel<CorrugatedSheetWasteModel, CorrugatedSheetWaste> editableListViewModel, int CorrugatedSheetWasteId)
            : base(editableListViewModel, CorrugatedSheetWasteId)
        {
            // Loads the record with the given id through DbContext and assigns Model before
            // InitializeViewModel is called.
            Model = new CorrugatedSheetWasteModel(CorrugatedSheetWasteId, DbContext);
            InitializeViewModel();
        }

        /// <summary>
        /// Success is judged only by whether Model.Save returns an entity. On success the list is
        /// re-filtered and the save message shown, returning true. A null entity shows the error
        /// snackbar and returns false.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            CorrugatedSheetWaste item = Model.Save(DbContext);

            if (item is not null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() =>
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"))
               );
                return true;
            }
            Window.Dispatcher.Invoke(() =>
                Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""))
               );
            return false;
        }

        public async override Task CancelAsync()
        {

        }
    }
}
