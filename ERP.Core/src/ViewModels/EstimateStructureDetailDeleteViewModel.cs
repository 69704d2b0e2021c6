/*
 * Deletes an estimate structure detail through the base delete logic, then keeps the list view
 * consistent. Only a detail without a father is removed from ModelsList; child rows are refreshed
 * through the ChildrenEstimateStructureDetails notification on every model, followed by a
 * ModelsList notification.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Linq;
using System.Windows;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels
{
    public class EstimateStructureDetailDeleteViewModel : BaseDeleteViewModel<EstimateStructureDetailModel, EstimateStructureDetail>
    {

        public EstimateStructureDetailDeleteViewModel(IEditableListViewModel<EstimateStructureDetailModel, EstimateStructureDetail> editableListViewModel, EstimateStructureDetailModel model)
            : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            base.Delete();

            // Deleting it from the structure
            if (this.Model.Entity.FatherEstimateStructureDetailId == null)
            {
                // A child detail stays out of this removal; its father's children property is
                // re-raised in the loop below instead.
                this.SourceEditableListViewModel.ModelsList.Remove(this.Model);
            }

            // Notify ChildrenEstimateStructureDetails property
            foreach (var item in this.SourceEditableListViewModel.ModelsList)
            {
                item.NotifyPropertyChanged(nameof(EstimateStructureDetailModel.ChildrenEstimateStructureDetails));
            }

            (this.SourceEditableListViewModel as EstimateStructureDetailsEditableListViewModel).NotifyPropertyChanged(nameof(this.SourceEditableListViewModel.ModelsList));
        }
    }
}
