/*
 * Backs the measure unit edit form. It loads the unit by id with this view model's DbContext
 * before initializing. The unit type combo items are cached, and SaveAsync persists the model and
 * refreshes the source list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class MeasureUnitEditViewModel : BaseEditViewModel<MeasureUnitModel, MeasureUnit>
    {
        private Dictionary<int, string> _measureUnitTypesComboItems;

        public Dictionary<int, string> MeasureUnitTypesComboItems
        {
            get
            {
                if (_measureUnitTypesComboItems == null)
                {
                    _measureUnitTypesComboItems = MeasureUnitModel.BuildMeasureUnitTypesComboItems();
                }

                return _measureUnitTypesComboItems;
            }
        }

        public MeasureUnitEditViewModel(IEditableListViewModel<MeasureUnitModel, MeasureUnit> editableListViewModel, int measureUnitId) : base(editableListViewModel, measureUnitId)
        {
            // Model is loaded from the id here, before InitializeViewModel, using this view
            // model's DbContext.
            Model = new MeasureUnitModel(measureUnitId, DbContext);

            InitializeViewModel();
        }


        public override async Task<bool> SaveAsync()
        {
            // Success depends on Save returning non-null. The list is filtered again only then,
            // and each outcome queues its own snackbar message.
            var result = Model.Save(DbContext);

            if (result != null)
            {
                SourceEditableListViewModel.Filter();
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));

            return false;
        }

        /// <summary>
        /// Cancelling performs no reload here, so edits already applied to the tracked entity
        /// remain in the DbContext.
        /// </summary>
        public override async Task CancelAsync()
        {
        }
    }
}
