/*
 * Deletes a sales agent together with its commission adjustments in a separate database context,
 * then refreshes the list the agent came from.
 */
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Core.Interfaces.ViewModels.Lists;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class SalesAgentDeleteViewModel : BaseDeleteViewModel<SalesAgentModel, SalesAgent>
    {
        public SalesAgentDeleteViewModel(IEditableListViewModel<SalesAgentModel, SalesAgent> editableListViewModel, SalesAgentModel model) : 
            base(editableListViewModel, model)
        {
        }

        public override void Delete()
        {
            //Deletes SalesAgent and its SalesAgentCommissionAdjustments.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // With lazy loading off, the adjustments are present only because of the Include
                // below.
                dbContext.Configuration.LazyLoadingEnabled = false;

                // First throws if no agent has this Id. The adjustments are loaded so the context
                // tracks them when the agent is removed.
                var itemToDelete = dbContext.SalesAgents.Include(nameof(SalesAgent.SalesAgentCommissionAdjustments)).Where(x => x.Id == Model.Entity.Id).First();
                dbContext.SalesAgents.Remove(itemToDelete);
                dbContext.SaveChanges();
            }
            
            // Runs after SaveChanges, so the refresh no longer finds the deleted agent.
            SourceEditableListViewModel.Filter();
        }
    }
}
