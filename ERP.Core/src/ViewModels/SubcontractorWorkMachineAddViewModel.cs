/*
 * Adds a machine to a subcontractor work. It can be opened from a standalone editable list or from
 * an inner list bound to a parent's machine collection. SaveAsync uses only the inner list: it
 * appends the entity to that parent collection and refreshes the list, writing nothing to the
 * database itself. The machine combo is loaded once per view model.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class SubcontractorWorkMachineAddViewModel : BaseAddViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine>
    {
        #region Properties
        private Dictionary<int, string> _machineComboItems;
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // Maps machine id to "Code - Description" text; for example, code M1 with
                        // description Press gives "M1 - Press". Deleted machines are left out.
                        _machineComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machineComboItems;
            }
        }
        #endregion

        #region Constructors
        public SubcontractorWorkMachineAddViewModel(Interfaces.ViewModels.Lists.IEditableListViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine> editableListViewModel, SubcontractorWorkMachineModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public SubcontractorWorkMachineAddViewModel(BaseInnerEditableListViewModel<SubcontractorWorkMachineModel, SubcontractorWorkMachine> innerEditableListViewModel, SubcontractorWorkMachineModel entityModel) : base(innerEditableListViewModel, entityModel)
        {
        }
        #endregion

        #region Methods
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The containment check stops a second save of the same entity from adding it twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }
            // Raises a ModelsList change so the bound list redraws with the new row.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
            return true;
        }
        #endregion
    }

}
