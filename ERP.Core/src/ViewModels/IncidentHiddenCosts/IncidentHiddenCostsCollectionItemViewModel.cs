/*
 * Wraps one incident hidden cost model as an item row of the incident hidden costs inner editable
 * list, leaving all construction to the shared collection item base.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.IncidentHiddenCosts;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;

namespace ERP.Core.ViewModels.IncidentHiddenCosts
{
    public class IncidentHiddenCostsCollectionItemViewModel : BaseCollectionItemViewModel<IncidentHiddenCostModel, IncidentHiddenCost>
    {
        #region CONSTRUCTOR
        /// <summary>
        /// The list view model passed last is the owner. It creates these items both when it first
        /// builds its item collection and in its Add.
        /// </summary>
        public IncidentHiddenCostsCollectionItemViewModel(IncidentHiddenCostModel model, DynaWindow window, ErpDatabaseContainer dbContext, IncidentHiddenCostsInnerEditableListViewModel IncidentHiddenCostsInnerEditableListViewModel) : base(model, window, dbContext, IncidentHiddenCostsInnerEditableListViewModel)
        {
        }
        #endregion
    }
}
