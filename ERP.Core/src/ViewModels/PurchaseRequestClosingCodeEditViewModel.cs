/*
 * Backs the form for editing an existing purchase request closing code loaded by id. It offers the
 * same choice of purchase request types as a dictionary from PurchaseRequestType to a localized
 * label. SaveAsync writes the model back, re-filters the source list when one is attached, and
 * enqueues a success or error message on the window's UI thread.
 */
namespace ERP.Core.ViewModels
{
    using System.Collections.Generic;
    using ERP.Core.Interfaces;
    using ERP.Core.Interfaces.ViewModels.Lists;
    using ERP.Core.Models;
    using ERP.Database;
    using System.Threading.Tasks;

    public class PurchaseRequestClosingCodeEditViewModel : BaseEditViewModel<PurchaseRequestClosingCodeModel, PurchaseRequestClosingCode>
    {
        private Dictionary<PurchaseRequestType, string> _purchaseRequestTypesComboItems;

        public Dictionary<PurchaseRequestType, string> PurchaseRequestTypesComboItems
        {
            get
            {
                // Lazily created on first access and cached, so every later read returns the same
                // two-entry dictionary.
                if (this._purchaseRequestTypesComboItems == null)
                {
                    this._purchaseRequestTypesComboItems = new Dictionary<PurchaseRequestType, string>();
                    // The keys are the enum values bound to the entity, and the values are the
                    // display labels. LogisticCases and Consumption are the only entries.
                    this._purchaseRequestTypesComboItems.Add(PurchaseRequestType.LogisticCases, Properties.Resources.Entities_Widget_LogisticWidget_Cases_Label);
                    this._purchaseRequestTypesComboItems.Add(PurchaseRequestType.Consumption, Properties.Resources.Entities_ProductTransaction_Properties_Consumption_Label);
                }
                return this._purchaseRequestTypesComboItems;
            }
        }

        public PurchaseRequestClosingCodeEditViewModel(IEditableListViewModel<PurchaseRequestClosingCodeModel, PurchaseRequestClosingCode> editableListViewModel, int PurchaseRequestClosingCodeId) : base(editableListViewModel, PurchaseRequestClosingCodeId)
        {
            // The model is loaded through the base's DbContext before InitializeViewModel, which
            // runs last.
            this.Model = new PurchaseRequestClosingCodeModel(PurchaseRequestClosingCodeId, this.DbContext);
            this.InitializeViewModel();
        }

        public override async Task<bool> SaveAsync()
        {
            // Save returns the stored entity or null; with no await the method runs synchronously.
            PurchaseRequestClosingCode result = this.Model.Save(this.DbContext);
            if (result != null)
            {
                if (this.SourceEditableListViewModel != null)
                {
                    // The source list is optional; re-filtering makes it show the edited closing
                    // code.
                    this.SourceEditableListViewModel.Filter();
                }

                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            else
            {
                // On failure the error message is queued and false is returned, so callers can
                // tell the two outcomes apart.
                this.Window.Dispatcher.Invoke(() => this.Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
                return false;
            }
        }
    }
}
