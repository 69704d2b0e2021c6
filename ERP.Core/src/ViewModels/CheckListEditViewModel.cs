/*
 * Edit view model for one check list, built around a CheckListModel loaded by id with its rows and
 * their products. The combo sources for machines, sections and types are built on first read and
 * then cached. The section list depends on the current MachineId, so the MachineId setter clears
 * the chosen section and the cached list and raises notifications so bindings rebuild them. Saving
 * goes through the model with the shared DbContext, and the result is reported on the window's
 * message queue.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class CheckListEditViewModel : BaseEditViewModel<CheckListModel, CheckList>
    {
        private CheckListRowsInnerEditableListViewModel _checkListRowsInnerEditableListViewModel;

        public CheckListRowsInnerEditableListViewModel CheckListRowsInnerEditableListViewModel
        {
            get
            {
                // Built on first read from the loaded entity's row collection and the shared
                // DbContext, so it relies on Model having been set in the constructor.
                if (_checkListRowsInnerEditableListViewModel == null)
                {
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
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // Read once per view model, only non-deleted machines, labelled "Code -
                        // Description", e.g. code M01 with description Press gives "M01 - Press".
                        _machinesComboItems = machineModel
                            .GetEntities(x => x.IsDeleted == false)
                            .Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }

        /// <summary>
        /// Bound to the section combo so sections can only be picked once a machine is chosen;
        /// re-evaluated when the MachineId setter raises its notification.
        /// </summary>
        public bool IsMachineSectionsComboEnabled { get => !this.Model.Entity.MachineId.IsNullOrZero(); }

        private Dictionary<int, string> _machineSectionsComboItems;

        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (_machineSectionsComboItems == null)
                {

                    using (MachineSectionModel machineSectionModel = new MachineSectionModel())
                    {
                        // Sections of the machine currently on the entity, ordered by name, with a
                        // null name shown as an empty string; stays cached until the MachineId
                        // setter clears it.
                        _machineSectionsComboItems = machineSectionModel
                            .GetEntities(x => x.MachineId == this.Model.Entity.MachineId && x.IsDeleted == false)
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
                        // Types are the non-deleted items of the combo box described
                        // "CheckListTypes", keyed by item id and labelled by looking up each
                        // item's resource key in App.Resources.
                        _checkListTypesComboItems = comboBoxItemModel.GetEntities(x => x.IsDeleted == false && x.ComboBox.Description == "CheckListTypes")
                                .ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.NameResourceKey));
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
                Model.Entity.MachineId = value;
                // The previous section belongs to the old machine, so it is cleared whenever the
                // machine changes, even if the same value is set again.
                Model.Entity.MachineSectionId = null;

                NotifyPropertyChanged(nameof(MachineId));
                NotifyPropertyChanged("IsMachineSectionsComboEnabled");

                // The cache is nulled before the notification so that the binding's re-read runs
                // the getter again and queries sections for the new machine.
                _machineSectionsComboItems = null;
                NotifyPropertyChanged("MachineSectionsComboItems");
            }
        }

        public CheckListEditViewModel(IEditableListViewModel<CheckListModel, CheckList> editableListViewModel, int checkListid) : base(editableListViewModel, checkListid, null)
        {
            // The include path loads CheckListRows and each row's Product with the check list,
            // which the rows list reads through Model.Entity.CheckListRows.
            Model = new CheckListModel(checkListid, DbContext, new List<string>() { "CheckListRows.Product" });

        }

        public override async Task<bool> SaveAsync()
        {
            // Save runs synchronously with no await; a non-null result is treated as success, and
            // null leads to the error message and false.
            var newEntity = Model.Save(DbContext);

            if (newEntity != null)
            {
                // Enqueue touches the window's UI, so it is marshalled through the window's
                // dispatcher.
                Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")); });
                return true;
            }

            Window.Dispatcher.Invoke(() => { Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")); });
            return false;
        }
    }
}
