/*
 * Backs the form that creates a new problem. It offers lookup dictionaries for the machine,
 * machine section, state and priority combo boxes. Each dictionary is loaded once from its model
 * and then cached, while edits go straight to Model.Entity. Choosing a machine or a father problem
 * clears the cached section list and raises change notifications so that bound controls query it
 * again. SaveAsync writes the model through the view model's DbContext and refreshes the source
 * list on success. On both success and failure it queues a localized message on the window's
 * dispatcher.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.ViewModels
{
    public class ProblemAddViewModel : BaseAddViewModel<ProblemModel, Problem>
    {
        /// <summary>
        /// Lazy caches for the combo sources, where null means the list has not been loaded yet.
        /// Only the section cache is reset later, by the MachineId and FatherProblemId setters,
        /// because it is the only list that depends on the entity.
        /// </summary>
        private Dictionary<int, string> _machinesComboItems;
        private Dictionary<int, string> _machineSectionsComboItems;
        private Dictionary<int, string> _problemStatesComboItems;
        private Dictionary<int, string> _prioritiesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                if (_machinesComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // Only machines not marked deleted are included, keyed by Id and shown as
                        // "Code - Description". For example, Code "M01" with Description "Press"
                        // displays as "M01 - Press".
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _machinesComboItems;
            }
        }
        /// <summary>
        /// The section combo stays disabled until a machine is chosen. The IsNullOrZero check on
        /// MachineId treats a missing id and 0 as no machine.
        /// </summary>
        public bool IsMachineSectionsComboEnabled
        {
            get
            {
                return !Model.Entity.MachineId.IsNullOrZero();
            }
        }
        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                if (_machineSectionsComboItems == null)
                {
                    using (MachineSectionModel machineSectionModel = new MachineSectionModel())
                    {
                        // The filter reads Model.Entity.MachineId when the list is first built, so
                        // the list stays tied to that machine until the cache is cleared. Sections
                        // are sorted by Name, and a null name is shown as an empty string.
                        _machineSectionsComboItems = machineSectionModel.GetEntities(x => x.MachineId == Model.Entity.MachineId && !x.IsDeleted).OrderBy(x => x.Name).Select(x => new { x.Id, Name = $"{x.Name ?? ""}" }).ToDictionary(x => x.Id, x => x.Name);
                    }
                }
                return _machineSectionsComboItems;
            }
        }
        public Dictionary<int, string> ProblemStatesComboItems
        {
            get
            {
                if (_problemStatesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The rows are combo-box items whose parent ComboBox has the Description
                        // "ProblemStates". Each display text is resolved from NameResourceKey
                        // through App.Resources when the list is first loaded, and it stays fixed
                        // in the cache after that.
                        _problemStatesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "ProblemStates").Select(x => new { x.Id, ResourceKey = x.NameResourceKey }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.ResourceKey));
                    }
                }
                return _problemStatesComboItems;
            }
        }

        public Dictionary<int, string> PrioritiesComboItems
        {
            get
            {
                if (_prioritiesComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // Same lookup as the state list, but for items under the "Priorities"
                        // combo box.
                        _prioritiesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "Priorities").Select(x => new { x.Id, ResourceKey = x.NameResourceKey }).ToDictionary(x => x.Id, x => App.Resources.GetByKey(x.ResourceKey));
                    }
                }
                return _prioritiesComboItems;
            }
        }
        public int MachineId
        {
            get
            {
                // Reports 0 when the entity has no machine, so the combo has no selection.
                return Model.Entity.MachineId.GetValueOrDefault();
            }
            set
            {
                Model.Entity.MachineId = value;
                // A section from the previous machine would no longer match, so the selection is
                // dropped.
                Model.Entity.MachineSectionId = null;
                NotifyPropertyChanged(nameof(MachineId));
                NotifyPropertyChanged(nameof(IsMachineSectionsComboEnabled));
                // The cache is cleared before MachineSectionsComboItems is raised. The binding
                // then re-reads a list filtered by the new machine instead of the old cached one.
                _machineSectionsComboItems = null;
                NotifyPropertyChanged(nameof(MachineSectionsComboItems));
            }
        }
        public int? FatherProblemId
        {
            get
            {
                return Model.Entity.FatherProblemId;
            }
            set
            {
                // The value goes through Model.FatherProblemId rather than directly onto the
                // entity. The setter then raises MachineId and the section properties, so controls
                // re-read them after the model has handled the change.
                Model.FatherProblemId = value;
                NotifyPropertyChanged(nameof(MachineId));
                NotifyPropertyChanged(nameof(FatherProblemId));
                NotifyPropertyChanged(nameof(IsMachineSectionsComboEnabled));
                _machineSectionsComboItems = null;
                NotifyPropertyChanged(nameof(MachineSectionsComboItems));
            }
        }

        private ProblemsSearchListViewModel _problemsSearchListViewModel;
        public ProblemsSearchListViewModel ProblemsSearchListViewModel
        {
            get
            {
                if (_problemsSearchListViewModel == null)
                {
                    // Built on first access and bound to this form's window.
                    _problemsSearchListViewModel = new ProblemsSearchListViewModel(Window);
                }
                return _problemsSearchListViewModel;
            }
        }

        public ProblemAddViewModel(IEditableListViewModel<ProblemModel, Problem> editableListViewModel, ProblemModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        /// <summary>
        /// Nothing in the body is awaited, so the save runs synchronously. Model.Save returning
        /// null is taken as failure.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            Problem result = Model.Save(DbContext);

            if (result != null)
            {
                // Refreshes the list that opened this form, when there is one, so the new problem
                // appears in it.
                if (SourceEditableListViewModel != null) SourceEditableListViewModel.Filter();
                // The message is queued through the window's Dispatcher so that it runs on that
                // window's UI thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }
    }
}
