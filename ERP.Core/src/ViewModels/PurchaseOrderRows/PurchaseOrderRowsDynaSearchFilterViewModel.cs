/*
 * Builds the quick-search fields for purchase order rows. Each field is a predicate over a
 * PurchaseOrderRowDynaSearchItem tested against the shared MixedFilterString, together with a
 * localized label and a default-visibility flag. The list is created on first access and then
 * cached, and the filter function given to the constructor goes to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels.PurchaseOrderRows
{
    public class PurchaseOrderRowsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<PurchaseOrderRowDynaSearchItem>
    {
        private List<FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>> _filterableFields;

        /// <summary>
        /// The predicates capture this rather than the string's current value, so they read
        /// MixedFilterString each time they run and the cached list stays usable as the search text
        /// changes. The labels, however, are looked up only once, on first access.
        /// </summary>
        public override List<FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>> FilterableFields
        {
            get
            {
                // Supplier name and descriptions 2 and 3 pass isShownByDefault false, while the
                // other fields pass true as the third argument. The document date is matched on
                // its ToString() text. Only the product code predicate treats a null or empty
                // MixedFilterString as a match for every row; the others pass the string to
                // Contains directly.
                return _filterableFields ?? (_filterableFields = new List<FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>>
                {
                    new FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>
                             (purchaseOrderRow => purchaseOrderRow.PurchaseOrderDocumentNumber.Contains(this.MixedFilterString),App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"), true ),

                    new FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>
                             (purchaseOrderRow => purchaseOrderRow.DocumentDate.ToString().Contains(this.MixedFilterString),App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"), true ),

                    new FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>
                             (purchaseOrderRow => purchaseOrderRow.SupplierName1.Contains(this.MixedFilterString),App.Resources.GetByKey("Entities.Properties.Suppliers.Label") ,isShownByDefault:false),

                    new FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>
                             (purchaseOrderRow => purchaseOrderRow.ProductionOrderDocumentNumber.Contains(this.MixedFilterString),App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label"), true ),

                    new FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>
                             (purchaseOrderRow => string.IsNullOrEmpty(this.MixedFilterString) || purchaseOrderRow.ProductCode.Contains(this.MixedFilterString),App.Resources.GetByKey("Entities.Product.Properties.Code.Label"), true ),

                    new FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>
                             (purchaseOrderRow => purchaseOrderRow.Description1.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), true ),

                    new FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>
                             (purchaseOrderRow => purchaseOrderRow.Description2.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"),isShownByDefault:false),

                    new FilterableDynaSearchField<PurchaseOrderRowDynaSearchItem>
                             (purchaseOrderRow => purchaseOrderRow.Description3.Contains(this.MixedFilterString), App.Resources.GetByKey("Entities.Product.Properties.Description3.Label") ,isShownByDefault:false)
                }) ;
            }
        }

        /// <summary>
        /// The asynchronous filter delegate is handed to the base unchanged.
        /// </summary>
        public PurchaseOrderRowsDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// Nothing to set up here, because FilterableFields builds its list lazily.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
