/*
 * Shows a parent's customer price adjustments as an editable list over the parent's
 * ObservableCollection and shared DbContext. Add and Edit open dialogs whose edit view models
 * write back into that collection, and ModelBuilder wraps each entity for display.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomerPriceAdjustments;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels.CustomerPriceAdjustments
{
    public class CustomerPriceAdjustmentsInnerEditableListViewModel
		: BaseInnerEditableListViewModel<CustomerPriceAdjustmentModel,
			CustomerPriceAdjustment>
	{
        #region Constructor
        public CustomerPriceAdjustmentsInnerEditableListViewModel(
			ObservableCollection<CustomerPriceAdjustment> fatherCollection,
			ErpDatabaseContainer dbContext)
			: base(fatherCollection, dbContext)
		{
            
        } 
        #endregion

        #region Methods
        public override void Add(object param)
        {
            // Each add starts from a new, unattached entity wrapped in a model; it joins the
            // parent collection only when the dialog's save runs.
            WindowsManager.OpenWindowDialog(new AddWindow(new CustomerPriceAdjustmentAdd(this, new CustomerPriceAdjustmentModel(new CustomerPriceAdjustment()))), this.Window, "Customers.Properties.PercentageAdjustmentAdd.Label");
        }

        public override void Delete(CustomerPriceAdjustmentModel model)
        {
           
        }

        public override void Edit(CustomerPriceAdjustmentModel model)
        {
            // The dialog edits the existing model in place, so its changes show in the list
            // without copying.
            WindowsManager.OpenWindowDialog(new EditWindow(new CustomerPriceAdjustmentEdit(this, model)), this.Window, "Customers.Properties.PercentageAdjustmentEdit.Label");
        }

        public override CustomerPriceAdjustmentModel ModelBuilder(CustomerPriceAdjustment entity)
        {
            return new CustomerPriceAdjustmentModel(entity);
        } 
        #endregion
    }
}
