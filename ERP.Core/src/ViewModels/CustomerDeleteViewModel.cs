/*
 * Confirms a customer deletion: the base class removes the customer, and the source list is
 * refiltered afterwards so the grid drops the removed row.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Utils;
using ERP.Database;

namespace ERP.Core.ViewModels
{
    public class CustomerDeleteViewModel : BaseDeleteViewModel<CustomerModel, Customer>
    {
        public CustomerDeleteViewModel(IEditableListViewModel<CustomerModel, Customer> editableListViewModel, CustomerModel model) : base(editableListViewModel, model) { }
        #region Methods

        public override void Delete()
        {
            base.Delete();
            SourceEditableListViewModel.Filter();
        }
        #endregion
    }
}
