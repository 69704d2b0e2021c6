/*
 * Backs the measure unit add form. The unit type combo items are built once and cached. SaveAsync
 * persists the model, refreshes the source list and reports the outcome.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class MeasureUnitAddViewModel : BaseAddViewModel<MeasureUnitModel, MeasureUnit>
    {
        private Dictionary<int, string> _measureUnitTypesComboItems;

        public Dictionary<int, string> MeasureUnitTypesComboItems
        {
            get
            {
                // Built on first access and reused afterwards.
                if (_measureUnitTypesComboItems == null)
                {
                    _measureUnitTypesComboItems = MeasureUnitModel.BuildMeasureUnitTypesComboItems();
                }

                return _measureUnitTypesComboItems;
            }
        }

        public MeasureUnitAddViewModel(IEditableListViewModel<MeasureUnitModel, MeasureUnit> editableListViewModel, MeasureUnitModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save is treated as failure. The source list is refreshed only on
            // success, and both messages go through the window's dispatcher.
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

        public override async Task CancelAsync()
        {
            // Cancelling only closes the dialog on the application dispatcher and leaves the
            // DbContext untouched.
            Application.Current.Dispatcher.Invoke(() => CloseDialog());
        }
    }
}
