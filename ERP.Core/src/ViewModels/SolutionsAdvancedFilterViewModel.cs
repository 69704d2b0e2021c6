/*
 * Builds the advanced filter's lookup tables for solutions: all undeleted machines, and the
 * undeleted sections of the machine held in the shared filter model. Each table is loaded lazily
 * through its model class, then cached in a field until cleared. The machine table is never
 * cleared, so it is built once per instance. MachineId reads and writes the search view model's
 * filter entity directly. Its setter resets the section choice and the section cache, so the next
 * read of the section table queries the new machine.
 */
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using LinqKit;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class SolutionsAdvancedFilterViewModel : BaseAdvancedFilterViewModel<SolutionModel, Solution>
    {
        /// <summary>
        /// Both caches map entity id to display text; null means the table has not been loaded yet.
        /// </summary>
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _machineSectionsComboItems;

        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machine = new MachineModel())
                    {
                        // Each label is the code, a dash and the description, so code "M1" with
                        // description "Press" shows as "M1 - Press".
                        _machinesComboItems = machine.GetEntities(x => x.IsDeleted == false, null)
                                                       .Select(x => new
                                                       {
                                                           Key = x.Id,
                                                           Value = x.Code + " - " + x.Description,
                                                       }).ToDictionary(
                                                            x => x.Key,
                                                            x => x.Value);
                    }
                }

                return _machinesComboItems;
            }
        }

        /// <summary>
        /// The section combo stays disabled until a machine other than null or zero is chosen.
        /// </summary>
        public bool IsMachineSectionsComboEnabled => SearchViewModel.FilterModel.Entity.MachineId.IsNullOrZero() == false;

        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (_machineSectionsComboItems == null)
                {
                    using (MachineSectionModel machineSection = new MachineSectionModel())
                    {
                        // The query uses whatever machine id the filter model holds at the moment
                        // of the first read. The cache stays tied to that machine until the
                        // MachineId setter clears it. A null section name is shown as an empty
                        // string.
                        _machineSectionsComboItems = machineSection.GetEntities(x => x.MachineId == SearchViewModel.FilterModel.Entity.MachineId && x.IsDeleted == false, null)
                                                       .Select(x => new
                                                       {
                                                           Key = x.Id,
                                                           Value = x.Name ?? "",
                                                       }).ToDictionary(
                                                            x => x.Key,
                                                            x => x.Value);
                    }
                }

                return _machineSectionsComboItems;
            }
        }

        public int? MachineId
        {
            get
            {
                return SearchViewModel.FilterModel.Entity.MachineId;
            }
            set
            {
                SearchViewModel.FilterModel.Entity.MachineId = value;
                // Changing the machine clears the chosen section, because that section belongs to
                // the previous machine.
                SearchViewModel.FilterModel.Entity.MachineSectionId = null;
                NotifyPropertyChanged(nameof(MachineId));
                // Raised after the new id is stored, so the enabled flag is worked out from the
                // new machine.
                NotifyPropertyChanged(nameof(IsMachineSectionsComboEnabled));

                // The cache is dropped before the change notice is raised, so the binding reads
                // the sections of the new machine.
                _machineSectionsComboItems = null;
                NotifyPropertyChanged(nameof(MachineSectionsComboItems));
            }
        }


        public SolutionsAdvancedFilterViewModel(BaseFilterViewModel<SolutionModel, Solution> searchViewModel) : base(searchViewModel)
        {
        }

        /// <summary>
        /// Left empty, so a culture change does not rebuild or relabel either cached table.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }
    }
}
