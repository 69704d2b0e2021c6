/*
 * View model for a dialog that adds a delivery mode. Two lazily built, cached dictionaries feed
 * combo boxes: priorities taken from the "Priorities" combo box items with localized names, and
 * carriage types labelled by code and description. A command opens a color picker and copies the
 * picked value into the entity's DisplayColor. CanSave defers to the model's validation, and
 * SaveAsync saves through DbContext and queues a success or error message on the window's
 * dispatcher, returning whether an entity came back.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class DeliveryModeAddViewModel : BaseAddViewModel<DeliveryModeModel,DeliveryMode>
    {
        #region Properties
        private Dictionary<int, string> _prioritiesComboItems;
        public Dictionary<int, string> PrioritiesComboItems
        {
            get
            {
                // Filled on first read only; later reads return the cached dictionary even if the
                // table changes.
                if(_prioritiesComboItems == null)
                {
                    using(ComboBoxItemModel itemModel = new ComboBoxItemModel())
                    {
                        // Keeps non-deleted items whose parent combo box is described as
                        // "Priorities"; ComboBox is included so that condition can reach it. Keys
                        // are item ids, values are names resolved from resource keys.
                        _prioritiesComboItems = itemModel.GetEntities(x=>x.IsDeleted == false && x.ComboBox.Description == "Priorities", new List<string>
                        {
                            nameof(ComboBox)
                        })
                            .Select(x=> new {key= x.Id, value= App.Resources.GetByKey(x.NameResourceKey)})
                            .ToDictionary(x=> x.key, x=> x.value);
                    }
                }
                return _prioritiesComboItems;
            }
        }
        private Dictionary<int, string> _defaultCarriageTypeComboItems;
        public Dictionary<int, string> DefaultCarriageTypeComboItems
        {
            get
            {
                if (_defaultCarriageTypeComboItems == null)
                {
                    using (CarriageTypeModel carriageTypeModel = new CarriageTypeModel())
                    {
                        // Only non-deleted types; a type with Code "A" and Description "Road"
                        // shows as "A - Road".
                        _defaultCarriageTypeComboItems = carriageTypeModel.GetEntities(x => x.IsDeleted == false)
                            .ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _defaultCarriageTypeComboItems;
            }
        }

        private DelegateCommand _promptColorPickerCommand;
        public DelegateCommand PromptColorPickerCommand
        {
            get
            {
                if (_promptColorPickerCommand == null)
                {
                    // The command ignores its parameter and does not await the returned task.
                    _promptColorPickerCommand = new DelegateCommand((param) =>
                    {
                        PromptColorPicker();
                    });
                }
                return _promptColorPickerCommand;
            }
        }
        #endregion

        #region Methods
        public DeliveryModeAddViewModel(IEditableListViewModel<DeliveryModeModel, DeliveryMode> editableListViewModel, DeliveryModeModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public async Task PromptColorPicker()
        {
            var result = await DialogsManager.PromptColorPicker();
            // An empty or blank result leaves the current color unchanged.
            if (!string.IsNullOrWhiteSpace(result))
            {
                Model.Entity.DisplayColor = result;
            }
        }

        public async override Task CancelAsync()
        {
            // CloseDialog is run through the application's UI dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke(delegate
            {
                CloseDialog();
            });
        }

        public override bool CanSave()
        {
            bool result = Model.Validate();
            return result;
        }

        public async override Task<bool> SaveAsync()
        {
            // A null result from Save counts as a failed save.
            DeliveryMode savedModel = Model.Save(DbContext);
            if (savedModel != null)
            {
                // The message is queued through the window's dispatcher.
                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(delegate
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }
        #endregion
    }
}
