/*
 * Supplies the lookup lists for the advanced problem filter: machines, the sections of the machine
 * chosen in the filter, problem states and priorities. Each list is loaded from the database on
 * first read and kept in its field. The machine selection lives on the search view model's filter
 * model. Setting MachineId clears the filter's section and drops the cached sections, so the
 * sections combo reloads for the new machine.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace ERP.Core.ViewModels
{
    public class ProblemsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<ProblemModel, Problem>
    {
        /// <summary>
        /// Left empty, so a culture change does nothing here and the cached labels keep the
        /// language they were loaded in.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }

        public ProblemsAdvancedFilterViewModel(BaseFilterViewModel<ProblemModel, Problem> searchViewModel) : base(searchViewModel)
        {
        }

        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    // Built once and cached. The text joins machine code and description with " -
                    // ", and the model is disposed only after ToDictionary has read the rows.
                    using (MachineModel machineModel = new MachineModel())
                    {
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }

        /// <summary>
        /// Reads the machine from the filter entity. The sections combo stays disabled while that
        /// value passes IsNullOrZero.
        /// </summary>
        public bool IsMachineSectionsComboEnabled => !SearchViewModel.FilterModel.Entity.MachineId.IsNullOrZero();

        private Dictionary<int, string> _machineSectionsComboItems;
        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (_machineSectionsComboItems == null)
                {
                    using (MachineSectionModel machineSectionModel = new MachineSectionModel())
                    {
                        // Sections keep the order the query returns them in, and sections with no
                        // name show as empty text.
                        _machineSectionsComboItems = machineSectionModel.GetEntities(x => x.MachineId == SearchViewModel.FilterModel.Entity.MachineId && !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Name ?? "" }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _machineSectionsComboItems;
            }
        }

        private Dictionary<int, string> _problemStatesComboItems;
        public Dictionary<int, string> ProblemStatesComboItems
        {
            get
            {
                if (_problemStatesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Only items of the combo box described as ProblemStates are used. Labels
                        // are resolved from resource keys once, when the cache is filled.
                        _problemStatesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProblemStates")
                                                                .Select(x => new
                                                                {
                                                                    Key = x.Id,
                                                                    Value = App.Resources.GetByKey(x.NameResourceKey)
                                                                }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _problemStatesComboItems;
            }
        }

        private Dictionary<int, string> _prioritiesComboItems;
        public Dictionary<int, string> PrioritiesComboItems
        {
            get
            {
                if (_prioritiesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Same pattern as the states list, but for the combo box described as
                        // Priorities.
                        _prioritiesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "Priorities")
                                                                .Select(x => new
                                                                {
                                                                    Key = x.Id,
                                                                    Value = App.Resources.GetByKey(x.NameResourceKey)
                                                                }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _prioritiesComboItems;
            }
        }

        public int? MachineId
        {
            get
            {
                return SearchViewModel.FilterModel.Entity.MachineId;
            }
            // The value is written through ProblemFilterModel, so FilterModel must be of that
            // type; otherwise the as cast gives null and the assignment throws. The getter reads
            // the entity directly instead.
            set
            {
                (SearchViewModel.FilterModel as ProblemFilterModel).MachineId = value;
                // The old section belonged to the previous machine, so it is cleared. Dropping the
                // cache makes the next read of MachineSectionsComboItems query the new machine's
                // sections.
                SearchViewModel.FilterModel.Entity.MachineSectionId = null;

                NotifyPropertyChanged("MachineId");
                NotifyPropertyChanged("IsMachineSectionsComboEnabled");

                _machineSectionsComboItems = null;
                NotifyPropertyChanged("MachineSectionsComboItems");
            }
        }
    }
}
