/*
 * Supplies the purchase request search with its text filter fields, each pairing a Contains test
 * on one item property with a localized label and a default visibility flag. The constructor hands
 * its filter delegate to the base class. FilterableFields creates the list on first read and
 * returns that same instance from then on.
 */
using ERP.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using ERP.Database.DynaSearchs;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.DynaDeposits
{
    /// <summary>
    /// Text filter over purchase request search items; only the document number is filtered by
    /// default, the others must be turned on.
    /// </summary>
    public class PurchaseRequestsDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<PurchaseRequestDynaSearchItem>
    {
        /// <summary>
        /// Null until FilterableFields is first read, and never reset after that.
        /// </summary>
        private List<FilterableDynaSearchField<PurchaseRequestDynaSearchItem>> _filterableFields;
        /// <summary>
        /// Built once and kept, so the same field objects keep their on/off state between searches.
        /// </summary>
        public override List<FilterableDynaSearchField<PurchaseRequestDynaSearchItem>> FilterableFields
        {
            get
            {
                if(_filterableFields == null)
                {
                    _filterableFields = new List<FilterableDynaSearchField<PurchaseRequestDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<PurchaseRequestDynaSearchItem>(
                            item => item.DocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"),
                            isShownByDefault: true),
                        new FilterableDynaSearchField<PurchaseRequestDynaSearchItem>(
                            item => item.ProductCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Product.Properties.Code.Label")),
                        new FilterableDynaSearchField<PurchaseRequestDynaSearchItem>(
                            item => item.ProductDescription1.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Product.Properties.ProductDescription.Label")),
                        new FilterableDynaSearchField<PurchaseRequestDynaSearchItem>(
                            item => item.ProductionOrderFullName.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label")),
                    };
                }
                return _filterableFields;
            }
        }
        public PurchaseRequestsDynaSearchFilterViewModel(Func<System.Threading.Tasks.Task> filter) : base(filter)
        {
        }

        /// <summary>
        /// There is nothing to prepare here, because FilterableFields builds the fields on demand.
        /// </summary>
        public override void InitializeViewModel()
        {
            
        }
    }
}
