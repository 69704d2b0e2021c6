/*
 * Backs the form that creates a checklist: it offers lookup lists for machines, the chosen
 * machine's sections and checklist types, and an inner list for editing the checklist's rows. Each
 * lookup list is read from the database on first access and then cached in its field. Changing
 * MachineId clears the chosen section and the cached sections, so the next read reloads them for
 * the new machine. SaveAsync saves the model through the shared DbContext, refreshes the list the
 * form was opened from, and posts a snackbar message on the window's UI thread.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class CheckListAddViewModel : BaseAddViewModel<CheckListModel, CheckList>
    {
        private CheckListRowsInnerEditableListViewModel _checkListRowsInnerEditableListViewModel;
        public CheckListRowsInnerEditableListViewModel CheckListRowsInnerEditableListViewModel
        {
            get
            {
                // Built on first read and then reused, so every binding works with the same rows
                // list.
                if (_checkListRowsInnerEditableListViewModel == null)
                {
                    // The rows list edits the entity's own rows along with the same DbContext,
                    // so rows added there belong to the checklist and share this save context.
                    _checkListRowsInnerEditableListViewModel = new CheckListRowsInnerEditableListViewModel(Model.Entity.CheckListRows, DbContext);
                }

                return _checkListRowsInnerEditableListViewModel;
            }
        }

        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    // The model is disposed when the using block ends, so ToDictionary must read
                    // the rows inside it. The key is the machine Id, and the text joins code and
                    // description: code M1 with description Press gives "M1 - Press".
                    using (MachineModel machineModel = new MachineModel())
                    {
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }

        /// <summary>
        /// The section list depends on the chosen machine, so the sections combo stays disabled
        /// while MachineId passes IsNullOrZero.
        /// </summary>
        public bool IsMachineSectionsComboEnabled => !Model.Entity.MachineId.IsNullOrZero();

        private Dictionary<int, string> _machineSectionsComboItems;
        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (_machineSectionsComboItems == null)
                {
                    using (MachineSectionModel machineSectionModel = new MachineSectionModel())
                    {
                        // Filters on the machine currently stored on the entity and sorts by name.
                        // Sections with no name show as empty text.
                        _machineSectionsComboItems = machineSectionModel.GetEntities(x => x.MachineId == Model.Entity.MachineId && !x.IsDeleted)
                                                                        .OrderBy(x => x.Name)
                                                                        .Select(x => new { Key = x.Id, Value = x.Name ?? "" })
                                                                        .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machineSectionsComboItems;
            }
        }

        private Dictionary<int, string> _checkListTypesComboItems;
        public Dictionary<int, string> CheckListTypesComboItems
        {
            get
            {
                if (_checkListTypesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Uses only the items of the combo box described as CheckListTypes. Each
                        // label is looked up in the resources by its key once, when the cache is
                        // filled.
                        _checkListTypesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "CheckListTypes")
                                                                .Select(x => new
                                                                {
                                                                    Key = x.Id,
                                                                    Value = App.Resources.GetByKey(x.NameResourceKey)
                                                                }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _checkListTypesComboItems;
            }
        }
        public int? MachineId
        {
            get
            {
                return Model.Entity.MachineId;
            }
            set
            {
                // Order matters here. The new machine is stored first. The old section is cleared
                // because it belonged to the previous machine. The cache is nulled before the
                // notification so the bound combo reloads. For example, switching from machine 3
                // to machine 5 empties the section, and the next read queries sections with
                // MachineId 5.
                Model.Entity.MachineId = value;
                Model.Entity.MachineSectionId = null;

                NotifyPropertyChanged("MachineId");
                NotifyPropertyChanged("IsMachineSectionsComboEnabled");

                _machineSectionsComboItems = null;
                NotifyPropertyChanged("MachineSectionsComboItems");
            }
        }

        public CheckListAddViewModel(IEditableListViewModel<CheckListModel, CheckList> editableListViewModel, CheckListModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // Save returns the saved entity or null, and null is treated as a failed save.
            CheckList createdCheckList = Model.Save(DbContext);

            if (createdCheckList != null)
            {
                // This is null when the form was opened without a source list. Otherwise the list
                // is filtered again so it reloads.
                if (SourceEditableListViewModel != null)
                {
                    SourceEditableListViewModel.Filter();
                }

                // Enqueue runs through the window's Dispatcher, so the message is posted on the UI
                // thread.
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label"));
                });
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() =>
                {
                    Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", ""));
                });
                return false;
            }
        }
    }
}
