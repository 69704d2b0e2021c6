/*
 * Backs the form for creating a purchase request closing code. It also supplies the purchase
 * request types the user can choose from. Those types are exposed as a dictionary mapping each
 * PurchaseRequestType value to a localized label, suitable for a combo box. SaveAsync persists the
 * model, refreshes the source list when present, and reports success or failure on the window's UI
 * thread.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.Generic;
    using ERP.Core.Interfaces;
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;
    using System.Threading.Tasks;

    public class PurchaseRequestClosingCodeAddViewModel : BaseAddViewModel<PurchaseRequestClosingCodeModel, PurchaseRequestClosingCode>
    {
        private Dictionary<PurchaseRequestType, string> _purchaseRequestTypesComboItems;

        public Dictionary<PurchaseRequestType, string> PurchaseRequestTypesComboItems
        {
            get
            {
                // The dictionary is built on the first read and the same instance is returned
                // afterwards. Labels therefore come from the resource culture in effect at that
                // moment.
                if (this._purchaseRequestTypesComboItems == null)
                {
                    this._purchaseRequestTypesComboItems = new Dictionary<PurchaseRequestType, string>();
                    // Only LogisticCases and Consumption are offered. The keys are distinct, so
                    // Add cannot throw for a duplicate.
                    this._purchaseRequestTypesComboItems.Add(PurchaseRequestType.LogisticCases, Properties.Resources.Entities_Widget_LogisticWidget_Cases_Label);
                    this._purchaseRequestTypesComboItems.Add(PurchaseRequestType.Consumption, Properties.Resources.Entities_ProductTransaction_Properties_Consumption_Label);
                }
                return this._purchaseRequestTypesComboItems;
            }
        }

        public PurchaseRequestClosingCodeAddViewModel(IEditableListViewModel<PurchaseRequestClosingCodeModel, PurchaseRequestClosingCode> editableListViewModel, PurchaseRequestClosingCodeModel entityModel) : base(editableListViewModel, entityModel)
        {

        }

        public override async Task<bool> SaveAsync()
        {
            // A null result from Save means failure; without an await the method completes
            // synchronously.
            PurchaseRequestClosingCode result = this.Model.Save(this.DbContext);
            if (result != null)
            {
                if (this.SourceEditableListViewModel != null)
                {
                    // Re-filters the originating list, if any, so the new closing code appears in
                    // it.
                    this.SourceEditableListViewModel.Filter();
                }

                // Dispatcher.Invoke runs the Enqueue call on the window's UI thread and waits for
                // it to finish.
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }
    }
}
