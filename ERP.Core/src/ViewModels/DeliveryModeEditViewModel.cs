/*
 * Backs the edit form for one delivery mode. The constructor loads the entity by id through this
 * view model's DbContext. Two dictionaries, built on first read, feed the priority and default
 * carriage type combo boxes, and a command lets the user pick a display colour. Saving writes
 * through the model and queues a success or error snackbar on the window's dispatcher. Cancelling
 * closes the dialog and then reloads the entity from the database, which overwrites any unsaved
 * edits on the tracked instance.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Dialogs;
using ERP.Database;
using Notification.Wpf;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class DeliveryModeEditViewModel : BaseEditViewModel<DeliveryModeModel, DeliveryMode>
    {
        private Dictionary<int, string> _prioritiesComboItems;
        public Dictionary<int, string> PrioritiesComboItems
        {
            get
            {
                // The dictionary is built on the first read and cached, so later reads never query
                // again. Only items not marked deleted whose parent combo box is described as
                // "Priorities" are kept, and each label is resolved from its resource key.
                if (_prioritiesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _prioritiesComboItems = comboBoxItemModel.GetEntities(item => !item.IsDeleted && item.ComboBox.Description == "Priorities", new List<string>{"ComboBox"})
                            .Select(x => new
                            { x.Id, Name = App.Resources.GetByKey(x.NameResourceKey)}
                            ).ToDictionary(x => x.Id, x => x.Name);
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
                    using (var carriageTypeModel = new CarriageTypeModel())
                    {
                        // The key is the carriage type id and the label joins code and
                        // description, e.g. code "A1" and description "Road" give "A1 - Road";
                        // deleted carriage types are left out.
                        _defaultCarriageTypeComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted).ToDictionary(x => x.Id, x => x.Code + " - " + x.Description);
                    }
                }
                return _defaultCarriageTypeComboItems;
            }
        }

        #region Commands

        #region PromptColorPickerCommand

        private DelegateCommand _promptColorPickerCommand;
        /// <summary>
        /// The command is created on first access and then reused; its parameter is ignored.
        /// </summary>
        public DelegateCommand PromptColorPickerCommand => _promptColorPickerCommand ?? (_promptColorPickerCommand = new DelegateCommand(param => this.PromptColorPicker()));

        #endregion PromptColorPickerCommand

        #endregion Commands
        public DeliveryModeEditViewModel(IEditableListViewModel<DeliveryModeModel, DeliveryMode> editableListViewModel, int deliveryModeId) : base(editableListViewModel, deliveryModeId)
        {
            // The model uses this view model's DbContext, so Save and the reload in CancelAsync
            // act on the same tracked entity.
            Model = new DeliveryModeModel(deliveryModeId, DbContext);
            this.InitializeViewModel();
        }

        public async Task PromptColorPicker()
        {
            var dialogResult = await UserControls.ApplicationFunctionalities.DialogsManager.PromptColorPicker();
            {
                // A null, empty or whitespace result leaves the current colour unchanged.
                if (!string.IsNullOrWhiteSpace(dialogResult))
                {
                    Model.Entity.DisplayColor = dialogResult;
                }
            }
        }

        public override bool CanSave()
        {
            return Model.Validate();
        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save counts as failure; both messages are queued through the
            // window's dispatcher so the UI thread shows them.
            var savedEntity = Model.Save(DbContext);
            if (savedEntity != null)
            {
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() =>
                {
                    this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }

        public override async Task CancelAsync()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                CloseDialog();
            });
            // This runs after the dialog has been closed; reloading replaces the entity's values
            // with the stored ones, so edits made in the form do not stay in the shared context.
            await DbContext.Entry(Model.Entity).ReloadAsync();
        }
    }
}
