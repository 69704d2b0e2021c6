/*
 * Supplies the filter for the delivery quick-search list as a lazily built list of fields, each
 * pairing a predicate over DeliveryDynaSearchItem with a localized label. Most predicates test
 * whether an item's text contains MixedFilterString, which is read each time a predicate runs, so
 * one list serves every search string. The list is built on the first read of FilterableFields.
 * ShouldUseDefaultUserControl, which adds one extra field, is consulted only at that moment. The
 * Func<Task> passed to either constructor goes to the base class.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ERP.Core.ViewModels.Base;
using ERP.Database.DynaSearchs;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.Deliveries
{
    public class DeliveriesDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<DeliveryDynaSearchItem>
    {
        /// <summary>
        /// Cache for FilterableFields. It is null until the first read and is never reset in this
        /// class.
        /// </summary>
        private List<FilterableDynaSearchField<DeliveryDynaSearchItem>> _filterableFields;
        public override List<FilterableDynaSearchField<DeliveryDynaSearchItem>> FilterableFields
        {
            get
            {
                // The list is built only once, so changing ShouldUseDefaultUserControl later does
                // not alter a list already created. Set the flag before the first read.
                if (_filterableFields == null)
                {
                    // The holder code and holder name fields match on either the customer side or
                    // the supplier side. The stock field ignores the search text and keeps only
                    // items whose StockQuantity is above zero. The date field matches against the
                    // text from OrderDate.ToString(), so a search succeeds only if it matches that
                    // formatted form.
                    _filterableFields = new List<FilterableDynaSearchField<DeliveryDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        (delivery) => delivery.OrderDocumentNumber.Contains(MixedFilterString),
                         App.Resources.GetByKey("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label")),

                        new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        (delivery) => delivery.OrderDate.ToString().Contains(MixedFilterString),
                         App.Resources.GetByKey("Entities.Default.Properties.Date.Label"), true),

                        new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        (delivery) => delivery.CustomerCode.Contains(MixedFilterString) || delivery.SupplierCode.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.ProductStock.Properties.HolderCode.Label"), false),

                        new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        (delivery) => delivery.CustomerName1.Contains(MixedFilterString) || delivery.SupplierName1.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.ProductStock.Properties.Holder.Label"), false),
                        new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        (delivery) => delivery.ProductDescription1.Contains(MixedFilterString),
                         App.Resources.GetByKey("Entities.Product.Properties.Description.Label"), true),

                        new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        (delivery) => delivery.ProductDescription2.Contains(MixedFilterString),
                         App.Resources.GetByKey("Entities.Product.Properties.Description2.Label")),

                        new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        (delivery) => delivery.ProductDescription3.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.Product.Properties.Description3.Label")),

                        new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        (delivery) => delivery.ProductCode.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.Product.Properties.Code.Label")),

                        new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        (delivery) => delivery.HolderProductReferenceString.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.Default.Properties.Dimensions.Label")),

                        new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        delivery => delivery.StockQuantity > 0,
                        App.Resources.GetByKey("Entities.Deliveries.Properties.ShowOnlyInStock.Label"),
                        false,true)
                    };

                    if (ShouldUseDefaultUserControl)
                    {
                        // Unlike the other text fields, this one passes every item when
                        // MixedFilterString is null or empty. With "" as the search text it
                        // returns true without reading LastProductTransactionDocumentNumber.
                        _filterableFields.Add(new FilterableDynaSearchField<DeliveryDynaSearchItem>(
                        (delivery) => string.IsNullOrEmpty(MixedFilterString) || delivery.LastProductTransactionDocumentNumber.Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"), true));
                    }
                }
                return _filterableFields;
            }
        }

        /// <summary>
        /// Leaves ShouldUseDefaultUserControl false, so the list gets no last-transaction document
        /// field. A call with only a filter binds here rather than to the overload with the
        /// optional argument.
        /// </summary>
        public DeliveriesDynaSearchFilterViewModel(Func<Task> filter) : base(filter) { }

        public bool ShouldUseDefaultUserControl
        {
            get;
            set;
        }
        public DeliveriesDynaSearchFilterViewModel(Func<Task> filter, bool shouldUseDefaultUserControl = false) : base(filter) 
        {
            ShouldUseDefaultUserControl = shouldUseDefaultUserControl;
        }

        /// <summary>
        /// Does nothing, because the fields are built by the FilterableFields getter instead.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
