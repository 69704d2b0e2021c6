/*
 * View model for adding one anilox type to machine link inside a parent editable list. It loads
 * the machine choices for a combo box once, and saving only appends the entity to the parent's
 * in-memory collection.
 */
using ERP.Core.Models;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.AniloxTypesMachines
{
    public class AniloxTypesMachineAddViewModel : BaseAddViewModel<AniloxTypeMachineModel, AniloxTypeMachine>
    {
        /// <summary>
        /// Filled on first read, then cached for the life of the view model.
        /// </summary>
        private Dictionary<int, string> _machineComboItems;
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    using (MachineModel machineModel = new MachineModel())
                    {
                        // Deleted machines are left out. The key is the machine Id and the text is
                        // "Code - Description". ToDictionary throws if two rows share an Id.
                        _machineComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _machineComboItems;
            }
        }
        public AniloxTypesMachineAddViewModel(BaseInnerEditableListViewModel<AniloxTypeMachineModel, AniloxTypeMachine> editableList, AniloxTypeMachineModel model) : base(editableList, model)
        {
        }

        /// <summary>
        /// Adds the entity to the parent's FatherCollection without checking for duplicates, then
        /// raises ModelsList so the grid refreshes. Nothing is written to the database here, and
        /// the method always returns true.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            return await Task.FromResult(true);
        }
    }
}
