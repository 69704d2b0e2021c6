/*
 * Edits a stereo definition machine in one of two modes, chosen by the constructor. In standalone
 * mode, built from an editable list, SaveAsync writes through Model.Save and reports whether that
 * call returned non-null. In inner mode, built from a parent inner list, the entity already lives
 * in the parent's collection, so SaveAsync only raises a ModelsList change. Delete works on the
 * parent's FatherCollection and DbContext. MachineComboItems loads and caches the same
 * cutting-machine list as the add view model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using static ERP.Database.ErpDatabaseContainer;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionMachineEditViewModel : BaseEditViewModel<StereoDefinitionMachineModel, StereoDefinitionMachine>
    {
        #region Properties

        private Dictionary<int, string> _machineComboItems;

        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    int notCuttingMachineMode = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                    using (var machineModel = new MachineModel())
                    {
                        // The projection runs in the database. ToList brings the rows into memory,
                        // where the "Code - Description" text is built and keyed by id.
                        _machineComboItems = machineModel
                            .GetEntities(x => !x.IsDeleted && x.CuttingModeId != null && x.CuttingModeId != notCuttingMachineMode)
                            .Select(x => new { x.Id, x.Code, x.Description })
                            .ToList()
                            .Select(x => new { x.Id, Name = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, x => x.Name);
                    }
                }

                return _machineComboItems;
            }
        }

        #endregion Properties

        #region Constructors

        public StereoDefinitionMachineEditViewModel(IEditableListViewModel<StereoDefinitionMachineModel, StereoDefinitionMachine> editableListViewModel,
                                        StereoDefinitionMachineModel model)
            : base(editableListViewModel, model)
        {
            // Only the standalone constructor turns off duplication.
            canDuplicate = false;
        }

        public StereoDefinitionMachineEditViewModel(BaseInnerEditableListViewModel<StereoDefinitionMachineModel, StereoDefinitionMachine> innerEditableListViewModel,
                                             StereoDefinitionMachineModel model)
            : base(innerEditableListViewModel, model)
        {
            // Only the inner-list constructor calls InitializeViewModel.
            InitializeViewModel();
        }

        #endregion Constructors

        #region Methods

        public async override Task<bool> SaveAsync()
        {
            // A null SourceInnerEditableListViewModel means the standalone constructor was used.
            if (SourceInnerEditableListViewModel == null)
            {
                return Model.Save(DbContext) != null;
            }

            // Edits made in inner mode reach the database only when the parent list saves its own
            // context.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        public override void Delete()
        {
            // This expects the inner-list constructor, because it reads
            // SourceInnerEditableListViewModel without a null check.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);

            // An entity that was never saved is only dropped from the collection. A saved one is
            // also removed from the parent's context set, which Entity Framework marks as deleted
            // for that context's next save.
            if (!Model.Entity.IsNew)
            {
                SourceInnerEditableListViewModel.DbContext.Set<StereoDefinitionMachine>().Remove(Model.Entity);
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }

        #endregion Methods
    }
}
