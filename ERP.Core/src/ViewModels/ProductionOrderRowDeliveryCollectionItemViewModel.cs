/*
 * Backs one editable delivery entry of a production order row, exposing lookup data for its
 * editors and passing the shipping quantity straight through to the Delivery entity. The three
 * combo dictionaries load once on first read, each from its own disposable manager, and map Id to
 * "Code - Description". The customer destinations search list is created once, preselected from
 * the delivery's destination. On every read its default filter is reset to the parent list's
 * customer, but only when that parent is a ProductionOrderRowDeliveriesInnerEditableListViewModel
 * with a nonzero customer id. Dispose releases the suppliers plants search list and clears the
 * cached dictionaries.
 */
using ERP.Core.Models;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.ViewModels
{
    public class ProductionOrderRowDeliveryCollectionItemViewModel : BaseCollectionItemViewModel<ProductionOrderRowDeliveryModel, Delivery>
    {
        public ProductionOrderRowDeliveryCollectionItemViewModel(ProductionOrderRowDeliveryModel model, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow window, ErpDatabaseContainer dbContext, ProductionOrderRowDeliveriesInnerEditableListViewModel deliveriesInnerEditableListViewModel) : base(model, window, dbContext, deliveriesInnerEditableListViewModel)
        {
        }


        #region Fields

        private Dictionary<int, string> _transactionTypeComboItems;
        public Dictionary<int, string> TransactionTypeComboItems
        {
            get
            {
                if (_transactionTypeComboItems == null)
                {
                    using (var manager = new DynaTransactionTypeModel())
                    {
                        var supplierId = DynaTransactionTypeModel.SupplierAccountTypeId;
                        var depositId = DynaTransactionTypeModel.DepositAccountTypeId;
                        var outboundId = DynaTransactionTypeModel.OutboundTreatmentId;

                        // Only non-deleted outbound types whose account type is supplier or
                        // deposit; for example Code "V1" with Description "Sale" becomes the entry
                        // "V1 - Sale". ToDictionary throws if two entities share an Id.
                        _transactionTypeComboItems = manager.GetEntities(x => !x.IsDeleted && x.TreatmentId.Equals(outboundId) && (x.AccountTypeId.Equals(supplierId) || x.AccountTypeId.Equals(depositId)))
                            .Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _transactionTypeComboItems;
            }
        }

        private Dictionary<int, string> _deliveryModeComboItems;
        public Dictionary<int, string> DeliveryModeComboItems
        {
            get
            {
                if (_deliveryModeComboItems == null)
                {
                    using (DeliveryModeModel manager = new DeliveryModeModel())
                    {
                        // All non-deleted delivery modes, in the same "Code - Description" form
                        // keyed by Id.
                        _deliveryModeComboItems = manager.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _deliveryModeComboItems;
            }
        }

        private CustomersDestinationsSearchListViewModel _customersDestinationsSearchListViewModel;
        public CustomersDestinationsSearchListViewModel CustomersDestinationsSearchListViewModel
        {
            get
            {
                if (_customersDestinationsSearchListViewModel == null)
                {
                    CustomerDestination customerDestination = null;
                    // The lookup runs only when the delivery has a destination id set, using a
                    // short-lived context on the selected connection string that is disposed once
                    // the first matching customer destination has been read.
                    if (!Model.Entity.DestinationId.IsNullOrZero())
                    {
                        using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                        {
                            // FirstOrDefault gives null when the destination has no matching customer
                            // destination row.
                            customerDestination = dbContext.CustomersDestinations.Where(x => x.DestinationId.Equals(Model.Entity.DestinationId.Value)).FirstOrDefault();
                        }
                    }
                    // With no destination or no matching row, the id passed to the search list is
                    // 0.
                    _customersDestinationsSearchListViewModel = new CustomersDestinationsSearchListViewModel(customerDestination?.Id ?? 0, Window);
                }

                // This block runs on every read, not just at creation, so the filter follows the
                // parent's current CustomerId; clearing first stops expressions from piling up
                // across reads.
                if (SourceInnerEditableListViewModel is ProductionOrderRowDeliveriesInnerEditableListViewModel)
                {
                    int? customerId = (SourceInnerEditableListViewModel as ProductionOrderRowDeliveriesInnerEditableListViewModel).CustomerId;
                    // With a null or zero customer id the existing default filters are left as
                    // they are.
                    if (!customerId.IsNullOrZero())
                    {
                        _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Clear();
                        _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => !x.IsDeleted);
                        _customersDestinationsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.CustomerId.Equals(customerId.Value));
                    }
                }

                return _customersDestinationsSearchListViewModel;
            }
        }

        private SuppliersPlantsSearchListViewModel _suppliersPlantsSearchListViewModel;
        public SuppliersPlantsSearchListViewModel SuppliersPlantsSearchListViewModel
        {
            get
            {
                if (_suppliersPlantsSearchListViewModel == null)
                {
                    _suppliersPlantsSearchListViewModel = new SuppliersPlantsSearchListViewModel(Window);
                }
                return _suppliersPlantsSearchListViewModel;
            }
        }

        private Dictionary<int, string> _depositsComboItems;
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    using (var manager = new DepositModel())
                    {
                        // All non-deleted deposits, in the same "Code - Description" form keyed by
                        // Id.
                        _depositsComboItems = manager.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Description = $"{x.Code} - {x.Description}" }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _depositsComboItems;
            }
        }

        public int ShippingQuantity
        {
            get
            {
                return Model.Entity.ShippingQuantity;
            }
            set
            {
                Model.Entity.ShippingQuantity = value;
                // The parent list is told to raise ScheduledShippingQuantityWarning, so a quantity
                // edit here refreshes that warning in the list.
                SourceInnerEditableListViewModel.NotifyPropertyChanged("ScheduledShippingQuantityWarning");
                NotifyPropertyChanged("ShippingQuantity");
            }
        }


        #endregion

        #region Dispose

        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first and on every call; the disposedValue guard covers only this
            // class's own cleanup.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Going through the property creates the search list if it was never read, so
                    // there is always an instance to dispose here.
                    SuppliersPlantsSearchListViewModel.Dispose();
                    _suppliersPlantsSearchListViewModel = null;

                    // With the caches set to null, a later read of any combo property queries its
                    // manager again.
                    _transactionTypeComboItems = null;
                    _deliveryModeComboItems = null;
                    _depositsComboItems = null;
                }
                disposedValue = true;
            }
        }
        #endregion
    }
}
