using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using System;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class FluteTransportCostDistanceEditViewModel : BaseEditViewModel<FluteTransportCostDistanceModel, FluteTransportCostDistance>
    {
        public FluteTransportCostDistanceEditViewModel(BaseInnerEditableListViewModel<FluteTransportCostDistanceModel, FluteTransportCostDistance> editableListViewModel, FluteTransportCostDistanceModel model) : base(editableListViewModel, model, null)
        {
            this.Model = model;
            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        public override void Delete()
        {
            this.SourceInnerEditableListViewModel.FatherCollection.Remove(this.Model.Entity);
            // An entity that was added but never saved only needs to leave the collection.
            // Entities that are already stored are also marked for deletion in the context.
            if (this.SourceInnerEditableListViewModel.DbContext.Entry(this.Model.Entity).State != System.Data.Entity.EntityState.Added)
            {
                this.SourceInnerEditableListViewModel.DbContext.FluteTransportCostDistances.Remove(this.Model.Entity);
            }
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
    }
}
