/*
 * Backs the form that edits an existing problem, which is loaded by id into a ProblemModel over
 * the view model's DbContext. It repeats the add form's cached combo lookups and its machine and
 * section reset logic. It also adds search lists for the father problem, solution and
 * intervention, each created once and preselected with the entity's current id, or 0 when none is
 * set. The solution and intervention lists can add records, and their AfterAdd callbacks store the
 * new id on the model and select it in the list. SaveAsync saves through the DbContext and queues
 * a localized success or error message.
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
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ERP.Core.ViewModels
{
    public class ProblemEditViewModel : BaseEditViewModel<ProblemModel, Problem>
    {
        /// <summary>
        /// Caches filled on first read. Only the section cache is cleared again, because it depends
        /// on the chosen machine.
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
                        // Non-deleted machines keyed by Id, each shown as "Code - Description".
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _machinesComboItems;
            }
        }
        public bool IsMachineSectionsComboEnabled
        {
            get
            {
                // The section combo is enabled only when the entity's MachineId counts as set
                // under IsNullOrZero.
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
                        // Sections are loaded for the MachineId held when the cache was last empty
                        // and sorted by name, with null names shown as empty strings.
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
                        // The display text comes from each item's NameResourceKey at load time, so
                        // later changes to App.Resources do not reach this cached dictionary.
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
                        // Items belonging to the "Priorities" combo box, resolved through
                        // resources in the same way as the states.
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
                // Shows 0 when no machine is set.
                return Model.Entity.MachineId.GetValueOrDefault();
            }
            set
            {
                Model.Entity.MachineId = value;
                // The old section belongs to the previous machine, so it is cleared together with
                // the machine change.
                Model.Entity.MachineSectionId = null;
                NotifyPropertyChanged(nameof(MachineId));
                NotifyPropertyChanged(nameof(IsMachineSectionsComboEnabled));
                // The cache is cleared before the notification so the binding rebuilds the list
                // for the new machine.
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
                // Set through the model rather than the entity. MachineId and the section
                // properties are raised as well, so controls re-read them after the change.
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
                    // Preselects the current father problem, or 0 when it has none. Because the
                    // list is built only once, later changes to FatherProblemId do not change its
                    // starting value.
                    _problemsSearchListViewModel = new ProblemsSearchListViewModel(Model.Entity.FatherProblemId.GetValueOrDefault(), Window);
                }
                return _problemsSearchListViewModel;
            }
        }
        private SolutionsSearchListViewModel _solutionsSearchListViewModel;
        public SolutionsSearchListViewModel SolutionsSearchListViewModel
        {
            get
            {
                if (_solutionsSearchListViewModel == null)
                {
                    // Receives the current solution id, or 0, together with the entity being
                    // edited.
                    _solutionsSearchListViewModel = new SolutionsSearchListViewModel(Model.Entity.SolutionId.GetValueOrDefault(), Window, Model.Entity);
                    // Enables adding a new solution from inside the search list.
                    _solutionsSearchListViewModel.isAddEnabled = true;
                    _solutionsSearchListViewModel.AfterAdd = (int insertedId) =>
                    {
                        // An id that is 0 means nothing was inserted, so the model and the
                        // selection are left as they are.
                        if (!insertedId.IsNullOrZero())
                        {
                            // Links the new solution to the problem through the model before the
                            // selection is updated.
                            Model.SolutionId = insertedId;
                            // Re-reads the inserted row from DbContext by id. ToList runs the
                            // query, so the SolutionModel wrapper is built in memory, and
                            // FirstOrDefault leaves the selection null if no row matches.
                            _solutionsSearchListViewModel.SelectedModel = DbContext.Solutions.Where(x => x.Id == insertedId).ToList().Select(x => new SolutionModel(x)).FirstOrDefault();
                            // Raises the whole list property so bound controls pick up the new
                            // selection.
                            NotifyPropertyChanged(nameof(SolutionsSearchListViewModel));
                        }
                    };
                }
                return _solutionsSearchListViewModel;
            }
        }
        private InterventionsSearchListViewModel _interventionsSearchListViewModel;
        public InterventionsSearchListViewModel InterventionsSearchListViewModel
        {
            get
            {
                if (_interventionsSearchListViewModel == null)
                {
                    // Built the same way as the solution list, starting from the current
                    // intervention id or 0.
                    _interventionsSearchListViewModel = new InterventionsSearchListViewModel(Model.Entity.InterventionId.GetValueOrDefault(), Window, Model.Entity);
                    _interventionsSearchListViewModel.isAddEnabled = true;
                    _interventionsSearchListViewModel.AfterAdd = (int insertedId) =>
                    {
                        if (!insertedId.IsNullOrZero())
                        {
                            // Stores the new intervention id on the model, then selects the
                            // freshly read row, as in the solution callback.
                            Model.InterventionId = insertedId;
                            _interventionsSearchListViewModel.SelectedModel = DbContext.Interventions.Where(x => x.Id == insertedId).ToList().Select(x => new InterventionModel(x)).FirstOrDefault();
                            NotifyPropertyChanged(nameof(InterventionsSearchListViewModel));
                        }
                    };
                }
                return _interventionsSearchListViewModel;
            }
        }
        public ProblemEditViewModel(IEditableListViewModel<ProblemModel, Problem> editableListViewModel, int problemId) : base(editableListViewModel, problemId)
        {
            // Replaces the base class's Model with one loaded for problemId over this view model's
            // DbContext. Properties such as the search lists are read from this model afterwards.
            Model = new ProblemModel(problemId, DbContext);
        }

        /// <summary>
        /// Runs synchronously despite the async signature. A null result from Model.Save means the
        /// save failed.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            Problem result = Model.Save(DbContext);

            if (result != null)
            {
                // Marshalled to the window's UI thread with Dispatcher.Invoke.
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
