/*
 * Saves a flute transport cost distance from its add dialog into the parent list's collection. It
 * does not write to the database here, and it always reports success.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{
    public class FluteTransportCostDistanceAddViewModel : BaseAddViewModel<FluteTransportCostDistanceModel, FluteTransportCostDistance>
    {
        public FluteTransportCostDistanceAddViewModel(BaseInnerEditableListViewModel<FluteTransportCostDistanceModel, FluteTransportCostDistance> editableListViewModel, FluteTransportCostDistanceModel entityModel) : base(editableListViewModel, entityModel)
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The entity is added only if it is not already present, so saving the same dialog
            // twice does not duplicate it. ModelsList is then re-notified so the list view
            // refreshes.
            if (!this.SourceInnerEditableListViewModel.FatherCollection.Contains(this.Model.Entity))
            {
                this.SourceInnerEditableListViewModel.FatherCollection.Add(this.Model.Entity);
            }
            this.SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }
    }
}
