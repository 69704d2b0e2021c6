/*
 * Builds the set of fields a product transaction row search can be filtered on, where each entry
 * pairs a predicate over the shared MixedFilterString with a localized label and a boolean flag
 * passed through to FilterableDynaSearchField. The list is built on the first read of
 * FilterableFields and then cached, so the predicates are created once. They read
 * MixedFilterString only when they run, so the cached list follows whatever filter text is
 * current. One application setting decides whether the final date entry matches the transport date
 * or the document date. The filter callback given to the constructor is only handed on to the base
 * class.
 */
using System;
using System.Collections.Generic;
using ERP.Core.ViewModels.Base;
using System.Threading.Tasks;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;

namespace ERP.Core.ViewModels.DynaProductTransactionRows
{
    public class DynaProductTransactionDynaSearchFilterViewModel : BaseDynaSearchFilterViewModel<ProductTransactionRowDynaSearchItem>
    {
        /// <summary>
        /// Cache for FilterableFields; it stays null until the getter first runs and is never reset
        /// afterwards.
        /// </summary>
        private List<FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>> _filterableFields;

        public override List<FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>> FilterableFields
        {
            get
            {
                if (_filterableFields == null)
                {
                    // The setting is read only while the cached list is being built, so changing
                    // it later has no effect on an instance that has already built its fields.
                    bool shouldUseTransportDate = AppSettings.GetValue<bool>("DepositInformations.ShouldUseTransportDateTime");

                    // Seven fixed entries come first, in this order. The deposit and deposit type
                    // entries each match when either the row's own value or the holder's value
                    // contains the text.
                    _filterableFields = new List<FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>>
                    {
                        new FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>(
                            productTransactionRow => productTransactionRow.DocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Order.Properties.DocumentNumber.Label"),
                            true
                            ),
                        new FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>(
                            productTransactionRow => productTransactionRow.DepositDescription.Contains(MixedFilterString) || productTransactionRow.HolderDepositDescription.Contains(MixedFilterString),
                            App.Resources.GetByKey("Views.MainWindow.Menu.Items.Deposits.Text"),
                            false
                            ),
                        new FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>(
                            productTransactionRow => productTransactionRow.DepositTypeName.Contains(MixedFilterString) || productTransactionRow.HolderDepositTypeName.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Deposit.Properties.DepositType.Label"),
                            false
                            ),
                        new FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>(
                            productTransactionRow => productTransactionRow.PurchaseOrderDocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrder.Label"),
                            true
                            ),
                        new FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>(
                            productTransactionRow => productTransactionRow.SalesOrderDocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("ComboBoxes.TransactionTypeReferences.Items.SalesOrder"),
                            false
                            ),
                        new FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>(
                            productTransactionRow => productTransactionRow.ProductionOrderDocumentNumber.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrder.Label"),
                            false
                            ),
                        new FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>(
                            productTransactionRow => productTransactionRow.ProductCode.Contains(MixedFilterString),
                            App.Resources.GetByKey("Entities.Product.Properties.Code.Label"),
                            true
                            )
                    };

                    // Exactly one date entry is appended as the eighth and last field. The date is
                    // compared through its ToString text, so the filter string is matched against
                    // the formatted date rather than parsed as a date.
                    if (shouldUseTransportDate)
                    {
                        _filterableFields.Add(new FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>(
                            productTransactionRow => productTransactionRow.TransportDateTime.ToString().Contains(MixedFilterString),
                            App.Resources.GetByKey("ShippedReport.Properties.TransportDateTime.Label"),
                            true
                            ));
                    }
                    else
                    {
                        _filterableFields.Add(new FilterableDynaSearchField<ProductTransactionRowDynaSearchItem>(
                        productTransactionRow => productTransactionRow.DocumentDate.ToString().Contains(MixedFilterString),
                        App.Resources.GetByKey("Entities.ProductTransaction.Properties.DocumentDate.Label"),
                        true
                        ));
                    }
                }

                // Every later call returns this same list instance.
                return _filterableFields;
            }
        }


        /// <summary>
        /// The callback is stored by the base class; this constructor adds nothing of its own.
        /// </summary>
        public DynaProductTransactionDynaSearchFilterViewModel(Func<Task> filter) : base(filter)
        {

        }


        /// <summary>
        /// No initialization is needed here because the field list is built on demand by
        /// FilterableFields.
        /// </summary>
        public override void InitializeViewModel()
        {
        }
    }
}
