/*
 * Supplies the lookup data behind the advanced filter of the inbound product transactions view:
 * combo box dictionaries of deposits and transaction types, and search list view models for
 * customers, suppliers, purchase order rows and carriers. Each property builds its value on first
 * read and keeps it in a private field, so later reads reuse it. Nothing clears these fields, so
 * the lists reflect the data as it was when first read, for as long as this instance lives.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Database.Views;
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Extensions;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions.InboundProductTransactionsView
{
    public class InboundProductTransactionsViewAdvancedFilterViewModel : BaseViewAdvancedFilterViewModel<InboundProductTransactionItem>
    {
        /// <summary>
        /// Backing fields for the lazy properties below; null means not loaded yet, and each is set
        /// once on first read.
        /// </summary>
        private Dictionary<int, string> _holderDepositsComboItems;
        private Dictionary<int, string> _depositsComboItems;
        private Dictionary<int, string> _transactionTypeComboItems;
        private CustomersSearchListViewModel _customersSearchListViewModel;
        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        private PurchaseOrderRowsSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        private CarriersSearchListViewModel _carriersSearchListViewModel;

        public Dictionary<int, string> HolderDepositsComboItems
        {
            get
            {
                // The null check is the only guard, so the query runs once per instance.
                if (_holderDepositsComboItems == null)
                {
                    using (DepositModel depositModel = new DepositModel())
                    {
                        // ToDictionary runs inside the using block, so the query is read before
                        // the model is disposed. Deposits of the subcontractor work type and
                        // deleted deposits are left out. Unlike the transaction types below, a
                        // null Description stays null here.
                        _holderDepositsComboItems = depositModel
                            .GetEntities(x => x.DepositTypeId != DepositModel.SubcontractorWorkDepositTypesId && !x.IsDeleted)
                            .Select(x => new { Key = x.Id, Value = x.Description })
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }

                return _holderDepositsComboItems;
            }
        }

        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    // Loading goes to the shared helper, with the arguments passed as they stand.
                    _depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits(0, true, null);
                }

                return _depositsComboItems;
            }
        }

        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                if (_transactionTypeComboItems == null)
                {
                    using (TransactionTypeModel transactionTypeModel = new TransactionTypeModel())
                    {
                        // The inbound treatment id comes from application settings rather than
                        // from code, so the list follows whatever id is configured under that key.
                        int inbound = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");

                        // Only non-deleted transaction types whose TreatmentId matches the
                        // configured inbound id are listed. A null Description becomes an empty
                        // string, so every entry shows some text.
                        _transactionTypeComboItems = transactionTypeModel
                            .GetEntities(x => x.TreatmentId == inbound && !x.IsDeleted)
                            .ToDictionary(x => x.Id, x => x.Description ?? "");
                    }
                }

                return _transactionTypeComboItems;
            }
        }

        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                // Each search list is given the Window value present at its first read and then
                // reused. It is not rebuilt if Window changes later.
                if (_customersSearchListViewModel == null)
                {
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
        }

        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        public PurchaseOrderRowsSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    _purchaseOrderRowsSearchListViewModel = new PurchaseOrderRowsSearchListViewModel(Window);
                }

                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        public CarriersSearchListViewModel CarriersSearchListViewModel
        {
            get
            {
                if (_carriersSearchListViewModel == null)
                {
                    _carriersSearchListViewModel = new CarriersSearchListViewModel(Window);
                }

                return _carriersSearchListViewModel;
            }
        }

        /// <summary>
        /// Two constructors let either filter view model own this advanced filter; both only hand
        /// it to the base class.
        /// </summary>
        public InboundProductTransactionsViewAdvancedFilterViewModel(InboundProductTransactionsViewFilterViewModel filterViewModel)
            : base(filterViewModel)
        {
        }

        public InboundProductTransactionsViewAdvancedFilterViewModel(Core.ViewModels.SuspendedInboundsHandler.SuspendedInboundsHandlerFilterViewModel filterViewModel)
            : base(filterViewModel)
        {
        }
    }
}
