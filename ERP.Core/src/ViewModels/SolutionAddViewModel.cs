/*
 * Backs the form that adds a solution, offering machine and machine-section choices and saving the
 * new entity. The machine list is read once and cached. The section list is cached too, but it
 * depends on the entity's current MachineId, so the MachineId setter clears the chosen section,
 * drops the cached sections and raises change notices so the bound combo boxes read them again.
 * SaveAsync saves the model through DbContext, runs Filter on the source list when one was given,
 * and shows a result message through the window's dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class SolutionAddViewModel : BaseAddViewModel<SolutionModel, Solution>
    {
        #region Machines ComboBox Implementation
        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                // Only machines not marked deleted are read, and only on the first read; later
                // reads return the cached dictionary. Each label joins code and description, e.g.
                // code M1 with description Press gives "M1 - Press".
                if (_machinesComboItems == null)
                    using (MachineModel model = new MachineModel())
                        _machinesComboItems = model.GetEntities(x => !x.IsDeleted)
                                        .Select(x => new { x.Id, Code = x.Code + " - " + x.Description })
                                        .ToDictionary(x => x.Id, x => x.Code);

                return _machinesComboItems;
            }
        }

        public bool IsMachineSectionsComboEnabled
        {
            // The section combo is enabled only when IsNullOrZero reports false for the chosen
            // MachineId.
            get { return !Model.Entity.MachineId.IsNullOrZero(); }
        }
        #endregion

        #region MachineSections ComboBox Implementation
        private Dictionary<int, string> _machineSectionsComboItems;
        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                // Reads the sections of whatever machine is set at the time of the first read,
                // ordered by name. A null name becomes an empty label, and ToDictionary throws if
                // two rows share an Id.
                if (_machineSectionsComboItems == null)
                using (MachineSectionModel model = new MachineSectionModel())
                        _machineSectionsComboItems = model.GetEntities(x => x.MachineId == Model.Entity.MachineId && !x.IsDeleted)
                                        .OrderBy(x => x.Name)
                                        .Select(x => new { x.Id, Name = x.Name ?? "" })
                                        .ToDictionary(x => x.Id, x => x.Name);

                return _machineSectionsComboItems;
            }
        }
        #endregion

        #region Properties
        public int? MachineId
        {
            get { return Model.Entity.MachineId; }
            // The order matters: the cache is cleared before MachineSectionsComboItems is raised,
            // so the binding's re-read queries the new machine's sections instead of returning the
            // old ones.
            set
            {
                Model.Entity.MachineId = value;
                Model.Entity.MachineSectionId = null;
                NotifyPropertyChanged(nameof(MachineId));
                NotifyPropertyChanged(nameof(IsMachineSectionsComboEnabled));
                _machineSectionsComboItems = null;
                NotifyPropertyChanged(nameof(MachineSectionsComboItems));
            }
        }
        #endregion

        #region Constructor
        public SolutionAddViewModel(IEditableListViewModel<SolutionModel, Solution> editableListViewModel, SolutionModel entityModel) :
            base(editableListViewModel, entityModel) { }
        #endregion

        #region Save
        /// <summary>
        /// No await appears in the body, so the method runs synchronously and returns a completed
        /// task.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            Solution savedEntity = Model.Save(DbContext);

            // Save returning null is the only sign of failure checked here.
            if (savedEntity != null) //save was successfull
            {
                // Only a view model created with a source list refreshes that list.
                if (SourceEditableListViewModel != null)
                    SourceEditableListViewModel.Filter();

                // Invoke runs the enqueue on the window's dispatcher thread and blocks until it is
                // done.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else //save failed
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }
        #endregion
    }
}
