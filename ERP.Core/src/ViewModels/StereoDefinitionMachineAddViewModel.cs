/*
 * Adds a stereo definition machine to a parent inline list in memory and does not write to the
 * database itself. MachineComboItems runs one query the first time it is read and keeps the result
 * for the life of the instance. SaveAsync puts the model's entity into the parent's
 * FatherCollection and then raises a ModelsList change so views bound to the parent list refresh.
 * It always returns true.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class StereoDefinitionMachineAddViewModel : BaseAddViewModel<StereoDefinitionMachineModel, StereoDefinitionMachine>
    {
        #region Properties

        /// <summary>
        /// Stays null until MachineComboItems is first read. After that it holds the cached machine
        /// list.
        /// </summary>
        private Dictionary<int, string> _machineComboItems;

        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    // Machines with a null cutting mode are excluded, and so are machines whose
                    // mode equals this configured id.
                    int notCuttingMachineMode = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                    using (var machineModel = new MachineModel())
                    {
                        // Only Id, Code and Description are selected in the query. ToList brings
                        // them into memory, and the display text is joined there: Code "M1" with
                        // Description "Saw" becomes "M1 - Saw". The result is keyed by machine id.
                        _machineComboItems = machineModel
                            .GetEntities(x => !x.IsDeleted && x.CuttingModeId != null && x.CuttingModeId!= notCuttingMachineMode)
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

        public StereoDefinitionMachineAddViewModel(BaseInnerEditableListViewModel<StereoDefinitionMachineModel, StereoDefinitionMachine> innerEditableListViewModel,
                                                StereoDefinitionMachineModel entityModel)
            : base(innerEditableListViewModel, entityModel) { }

        #endregion Constructors

        #region Methods

        public async override Task CancelAsync()
        {

        }

        public async override Task<bool> SaveAsync()
        {

            // The Contains check stops a repeated save from adding the same entity to the parent
            // collection twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            }

            // Adding to FatherCollection alone does not refresh ModelsList, so the change is
            // raised by hand.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));

            return true;
        }

        #endregion Methods
    }
}
