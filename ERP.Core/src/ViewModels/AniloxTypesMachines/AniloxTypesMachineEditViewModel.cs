/*
 * Edits one anilox-type-to-machine row that belongs to a parent editable list. SaveAsync writes
 * nothing itself. It only has the parent list re-announce ModelsList and reports success. Delete
 * removes the entity from the parent's collection and, if the context tracks it, from the
 * context's AniloxTypesMachines set. MachineComboItems lists the machines that can be chosen for
 * the row.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace ERP.Core.ViewModels.AniloxTypesMachines
{
    public class AniloxTypesMachineEditViewModel : BaseEditViewModel<AniloxTypeMachineModel, AniloxTypeMachine>
    {
        private Dictionary<int, string> _machineComboItems;
        public Dictionary<int, string> MachineComboItems
        {
            get
            {
                if (_machineComboItems == null)
                {
                    using (var machineModel = new MachineModel())
                    {
                        // Keeps non-deleted machines with more than zero printing or painting
                        // units; null counts are excluded by the comparisons. Labels join code and
                        // description, e.g. "M1" and "Press" give "M1 - Press".
                        _machineComboItems = machineModel.GetEntities(x => (!x.IsDeleted) && ((x.PrintingUnits > 0 && x.PrintingUnits != null) || (x.PaintingUnits > 0 && x.PaintingUnits != null)))
                            .Select(x => new { x.Id, Code = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Code);
                    }
                }

                return _machineComboItems;
            }
        }

        public AniloxTypesMachineEditViewModel(BaseInnerEditableListViewModel<AniloxTypeMachineModel, AniloxTypeMachine> editableList, AniloxTypeMachineModel model) : base(editableList, model, null)
        {
            Model = model;
        }

        public override async Task<bool> SaveAsync()
        {
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
            // Contains no await, so it completes synchronously and always reports success.
            return true;
        }

        public override void Delete()
        {
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);

            // An entity never attached to the context is only dropped from the collection; a
            // tracked one is also marked for deletion in the parent's context.
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                this.SourceInnerEditableListViewModel.DbContext.AniloxTypesMachines.Remove(this.Model.Entity);
            }

            this.SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(SourceInnerEditableListViewModel.ModelsList));
        }
    }
}
