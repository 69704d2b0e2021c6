/*
 * Wraps one CustomerToleranceModel as a row of the customer tolerances list; the constructor only
 * hands the model, window, context and owning list view model to the generic base item, adding no
 * behaviour of its own.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;


namespace ERP.Core.ViewModels.CustomerTolerances
{
    public class CustomerToleranceCollectionItemViewModel : BaseCollectionItemViewModel<CustomerToleranceModel, CustomerTolerance>
    {
        public CustomerToleranceCollectionItemViewModel(CustomerToleranceModel model, DynaWindow window, ErpDatabaseContainer dbContext, CustomerTolerancesInnerEditableListViewModel customerPalletizationsInnerEditableListViewModel)
            : base(model, window, dbContext, customerPalletizationsInnerEditableListViewModel)
        {

        }
    }
}
