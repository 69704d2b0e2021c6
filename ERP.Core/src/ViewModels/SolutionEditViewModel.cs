/*
 * Backs the form that edits an existing solution. The constructor loads the solution by id through
 * DbContext, and SaveAsync later saves that model through the same context. Machine choices are
 * read once and cached. Section choices are cached per machine, so the MachineId setter clears the
 * chosen section and the section cache and raises change notices so the bound combo boxes read
 * again. A save shows a success or error message but does not call Filter on the source list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Solutions;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class SolutionEditViewModel : BaseEditViewModel<SolutionModel, Solution>
    {
        #region Machines ComboBox Implementation
        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                // Only machines not marked deleted are read, and only on the first read; each
                // label is code, " - " and description, e.g. "M1 - Press".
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
            // Sections can be chosen only when IsNullOrZero reports false for MachineId.
            get { return !Model.Entity.MachineId.IsNullOrZero(); }
        }
        #endregion

        #region MachineSections ComboBox Implementation
        private Dictionary<int, string> _machineSectionsComboItems;
        public Dictionary<int, string> MachineSectionsComboItems
        {
            get
            {
                // Sections are filtered by the MachineId set at the first read. There is no
                // OrderBy here, unlike the add form, so they come in query order; a null name
                // shows as an empty label.
                if (_machineSectionsComboItems == null)
                    using (MachineSectionModel model = new MachineSectionModel())
                        _machineSectionsComboItems = model.GetEntities(x => x.MachineId == Model.Entity.MachineId && !x.IsDeleted)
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
            set
            {
                // The section is reset because a section from the old machine would not fit the
                // new one. The cache is cleared before the notice so the re-read runs the query
                // again.
                Model.Entity.MachineId = value;
                Model.Entity.MachineSectionId = null;
                NotifyPropertyChanged(nameof(MachineId));
                NotifyPropertyChanged(nameof(IsMachineSectionsComboEnabled));
                _machineSectionsComboItems = null;
                NotifyPropertyChanged(nameof(MachineSectionsComboItems));
            }
        }
        #endregion

        public SolutionEditViewModel(IEditableListViewModel<SolutionModel, Solution> editableListViewModel, int solutionId) : base(editableListViewModel, solutionId)   
        {
            // The model comes from DbContext by id, so this form works on its own loaded copy and
            // not on the list row's entity.
            Model = new SolutionModel(solutionId, DbContext);
        }

        #region Save
        /// <summary>
        /// Declared async with no await, so it completes synchronously. Unlike the add form,
        /// success does not refresh the source list.
        /// </summary>
        public async override Task<bool> SaveAsync()
        {
            // A null result means the save failed.
            Solution savedEntity = Model.Save(DbContext);

            if (savedEntity != null) //save was successfull
            {
                // Dispatcher.Invoke puts the message on the window's dispatcher thread and waits
                // for it.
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
