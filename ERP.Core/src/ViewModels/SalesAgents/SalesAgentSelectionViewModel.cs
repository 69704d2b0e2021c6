/*
 * Fills a selection list with sales agents limited by the session's user type: no user type gives
 * an empty list, a sales agent sees only itself, and any other type sees every sales agent not
 * marked IsDeleted. Each item calls the shared update action whenever its IsSelected value is set.
 */
using System.Linq;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Core.ViewModels.ComboBoxItems;
using System;
using ERP.Domain.Components;
using System.Threading.Tasks;
using ERP.Core.UserControls.Products;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.SalesAgents
{
    public class SalesAgentSelectionViewModel : BaseSelectionViewModel<SalesAgentSelectionItem>
    {
        public SalesAgentSelectionViewModel(string title) : base(title)
        {
            // Items are loaded as soon as the view model is created.
            BuildItemsWrapper();
        }
        public override async Task BuildItems()
        {
            var userType = SessionHandler.GetUserType();
            // The default clause keeps every row and applies to any user type that is neither null
            // nor a SalesAgent.
            Expression<Func<SalesAgent, bool>> extraClause = x => true;
            if (userType == null)
            {
                extraClause = x => false;
            }
            else if (userType is SalesAgent salesAgent)
            {
                extraClause = x => x.Id == salesAgent.Id;
            }
            // ToList runs the query here, so Items holds a snapshot taken at build time.
            var salesAgents = DbContext.SalesAgents.Where(x => !x.IsDeleted).Where(extraClause).ToList();
            foreach (var salesAgent in salesAgents)
            {
                Items.Add(new SalesAgentSelectionItem(salesAgent, UpdateAction));
            }
        }
    }
    public class SalesAgentSelectionItem : BaseSelectionItem
    {
        public SalesAgent SalesAgent { get; set; }


        private bool _isSelected;
        public override bool IsSelected
        {
            get { return _isSelected; }
            // The update action runs before the change notification, and it runs on every set,
            // even when the value stays the same.
            set { _isSelected = value; UpdateAction.Invoke(); NotifyPropertyChanged(nameof(IsSelected)); }
        }

        public Action UpdateAction { get; set; }

        
        //Tem a função de mostrar o "código + descrição" do agente no combobox
        public override string DisplayMemberPath { get => SalesAgent.Code + " - " + SalesAgent.Description; }

        public SalesAgentSelectionItem(SalesAgent salesAgent, Action updateAction)
        {
            Id = salesAgent.Id;
            SalesAgent = salesAgent;
            UpdateAction = updateAction;
        }
    }
}
