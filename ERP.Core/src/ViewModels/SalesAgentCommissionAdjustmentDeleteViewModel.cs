/*
 * Deletes a sales agent commission adjustment from its dialog, but only when it has no child
 * adjustments. On success it removes the entity from the database context set and its model from
 * the source editable list, then refreshes that list's bindings.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class SalesAgentCommissionAdjustmentDeleteViewModel : BaseDeleteViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment>
    {
        public SalesAgentCommissionAdjustmentDeleteViewModel(IEditableListViewModel<SalesAgentCommissionAdjustmentModel, SalesAgentCommissionAdjustment> editableListViewModel, SalesAgentCommissionAdjustmentModel model) : base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            // An adjustment that has children is not deleted. A snackbar message is queued
            // instead.
            if (this.Model.Entity.ChildrenSalesAgentCommissionAdjustments.Count == 0)
            {        
                App.DatabaseContext.SalesAgentCommissionAdjustments.Remove(this.Model.Entity);
                // First throws when no model in the list wraps this entity. The empty catch lets
                // the notifications and dialog closing still run in that case.
                try
                {
                    (this.SourceEditableListViewModel as SalesAgentCommissionAdjustmentsEditableListViewModel).ModelsList.Remove((this.SourceEditableListViewModel as SalesAgentCommissionAdjustmentsEditableListViewModel).ModelsList.Where(x => x.Entity == this.Model.Entity).First());
                }
                catch (System.Exception)
                {}                
                (this.SourceEditableListViewModel as SalesAgentCommissionAdjustmentsEditableListViewModel).NotifyPropertyChanged("ModelsList");
                (this.SourceEditableListViewModel as SalesAgentCommissionAdjustmentsEditableListViewModel).NotifyPropertyChanged("SalesAgentCommissionAdjustments");       
                this.CloseDialog();
                this.CloseDialog();
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue("NO");
            }
        }
    }
}
