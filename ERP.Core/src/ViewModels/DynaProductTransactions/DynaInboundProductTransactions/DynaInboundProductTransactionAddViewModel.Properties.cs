/*
 * Lazily builds and caches the lookup dictionaries behind an inbound product transaction form's
 * combo boxes, and maps the form's supplier, customer, currency and exchange-rate fields onto the
 * model, raising change notifications for dependent fields. Supplier plant and customer
 * destination are exposed as link-record ids but stored on the entity as plant and destination
 * ids, so they are translated through a short-lived database context. Row, pallet-row and
 * pallet-movement list view models are built on first read over the entity's collections and the
 * shared DbContext. Callbacks clear those cached instances and raise change notifications so
 * bindings read them again.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaProductTransactions.DynaTransformationProductTransactions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.DynaProductTransactions.DynaInboundProductTransactions
{
    public partial class DynaInboundProductTransactionAddViewModel : BaseAddViewModel<DynaInboundProductTransactionModel, ProductTransaction>
    {
        #region Properties

        /// <summary>
        /// Built on first read from the user's available deposits and then reused, so the lookup
        /// runs once per view model instance.
        /// </summary>
        public Dictionary<int, string> DepositsComboItems
        {
            get
            {
                if (_depositsComboItems == null)
                {
                    _depositsComboItems = ProductTransactionHelpers.GetUserAvailableDeposits();
                }
                return _depositsComboItems;
            }
        }

        public Dictionary<int, string> PaymentMethodsComboItems
        {
            get
            {
                if (_paymentMethodsComboItems == null)
                {
                    // ToDictionary runs the query before the model is disposed, which is needed
                    // because a deferred query would run after disposal.
                    using (PaymentMethodModel paymentMethodModel = new PaymentMethodModel())
                    {
                        // Deleted payment methods are left out, and each label is code and
                        // description joined by " - ", e.g. code "CASH" with description "Cash"
                        // shows "CASH - Cash", keyed by Id so the combo binds the id.
                        _paymentMethodsComboItems = paymentMethodModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            Description = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _paymentMethodsComboItems;
            }
        }

        public Dictionary<int, string> CarriageTypesComboItems
        {
            get
            {
                if (_carriageTypesComboItems == null)
                {
                    using (CarriageTypeModel carriageTypeModel = new CarriageTypeModel())
                    {
                        // Same pattern as payment methods: non-deleted carriage types only, keyed
                        // by Id, built once per instance.
                        _carriageTypesComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            Description = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _carriageTypesComboItems;
            }
        }

        public Dictionary<int, string> TransportTypesComboItems
        {
            get
            {
                if (_transportTypesComboItems == null)
                {
                    using (TransportTypeModel carriageTypeModel = new TransportTypeModel())
                    {
                        // Non-deleted transport types, keyed by Id, labelled "Code - Description".
                        _transportTypesComboItems = carriageTypeModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            Description = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _transportTypesComboItems;
            }
        }

        public Dictionary<int, string> CurrenciesComboItems
        {
            get
            {
                if (_currenciesComboItems == null)
                {
                    using (CurrencyModel currencyModel = new CurrencyModel())
                    {
                        // Non-deleted currencies, keyed by Id, labelled "Code - Description".
                        _currenciesComboItems = currencyModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            Description = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _currenciesComboItems;
            }
        }

        public Dictionary<int, string> SeriesComboItems
        {
            get
            {
                if (_seriesComboItems == null)
                {
                    using (SeriesModel seriesModel = new SeriesModel())
                    {
                        // Non-deleted series, keyed by Id, labelled "Code - Description".
                        _seriesComboItems = seriesModel.GetEntities(x => !x.IsDeleted).Select(x => new
                        {
                            x.Id,
                            Description = x.Code + " - " + x.Description
                        }).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _seriesComboItems;
            }
        }

        /// <summary>
        /// Read from SeriesHelpers.HasSeries each time, so the series combo is shown only while
        /// series exist.
        /// </summary>
        public bool IsSeriesComboItemsVisible { get => SeriesHelpers.HasSeries; }

        public int? SupplierId
        {
            get => Model.SupplierId;
            set
            {
              
                Model.SupplierId = value;
                // The plant list depends on the supplier, so the cached one is cleared when the
                // supplier changes.
                PlantsComboItems = null;
                NotifyPropertyChanged();
                // CurrencyId and ExchangeRateValue are re-announced so their bindings read the
                // model again after the supplier changes.
                NotifyPropertyChanged("CurrencyId");
                NotifyPropertyChanged("ExchangeRateValue");
            }
        }

        public int? SupplierPlantId
        {
            get
            {
                // Without a stored plant there is no supplier-plant link to look up.
                if (Model.Entity.PlantId.IsNullOrZero())
                {
                    return null;
                }

                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First throws InvalidOperationException when no non-deleted link matches the
                    // current supplier and plant, whereas CustomerDestinationId returns null in
                    // that case.
                    return context.SuppliersPlants.Where(x => x.SupplierId == SupplierId && x.PlantId == Model.Entity.PlantId && !x.IsDeleted).AsNoTracking().First().Id;
                }
            }
            set
            {
                // The combo supplies a supplier-plant link id; only its plant id is stored. Null
                // or zero clears the plant. First throws if the id has no link record.
                if (!value.IsNullOrZero())
                {
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        Model.Entity.PlantId = context.SuppliersPlants.Where(x => x.Id == value).AsNoTracking().First().PlantId;
                    }
                }
                else
                {
                    Model.Entity.PlantId = null;
                }
                NotifyPropertyChanged();
            }
        }

        public int? CustomerId
        {
            get => Model.CustomerId;
            set
            {
               
                Model.CustomerId = value;

                // This getter now runs with the new CustomerId. If the stored destination does not
                // belong to that customer, it returns null.
                int? destinationId = CustomerDestinationId;

                // A null or zero destination clears the destination search selection by selecting
                // id 0.
                if (destinationId.IsNullOrZero())
                {
                    CustomersDestinationsSearchListViewModel.SetSelectedModel(0);
                }
                else if (CustomersDestinationsSearchListViewModel.SelectedModel?.Id != destinationId)
                {
                    // The selection is set only when it differs, so an unchanged destination is
                    // not selected again.
                    CustomersDestinationsSearchListViewModel.SetSelectedModel(destinationId.Value);
                }

                NotifyPropertyChanged();
                NotifyPropertyChanged("CurrencyId");
                NotifyPropertyChanged("ExchangeRateValue");
            }
        }

        public int? CurrencyId
        {
            get => Model.CurrencyId;
            set
            {
                // Any change to the currency also re-announces ExchangeRateValue so its binding
                // reads the model again.
                Model.CurrencyId = value;
                NotifyPropertyChanged();
                NotifyPropertyChanged("ExchangeRateValue");
            }
        }

        public decimal? ExchangeRateValue
        {
            get => Model.Entity.ExchangeRateValue;
            set
            {
                Model.Entity.ExchangeRateValue = value;
                // The rate is stored first. Each row that has a value is then assigned its own
                // value, which runs that row's setter again against the new header rate. Rows with
                // no value are skipped.
                foreach (var row in InboundProductTransactionRowsInnerEditableListViewModel.ModelsList.Where(x => x.Entity.ExchangedInvoiceValuePerUnit.HasValue))
                {
                    row.ExchangedInvoiceValuePerUnit = row.ExchangedInvoiceValuePerUnit;
                }
                NotifyPropertyChanged();
            }
        }

        public int? CustomerDestinationId
        {
            get
            {
                // Both a destination and a customer are needed to find a customer-destination
                // link.
                if (Model.Entity.DestinationId.IsNullOrZero() || Model.Entity.CustomerId.IsNullOrZero())
                {
                    return null;
                }

                using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // FirstOrDefault yields null when the stored destination has no non-deleted
                    // link to the current customer. The CustomerId setter relies on this to clear
                    // the destination selection.
                    return context.CustomersDestinations.Where(x => x.CustomerId == CustomerId && x.DestinationId == Model.Entity.DestinationId && !x.IsDeleted).AsNoTracking().FirstOrDefault()?.Id;
                }
            }
            set
            {
                if (!value.IsNullOrZero())
                {
                    using (ErpDatabaseContainer context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The link id chosen in the combo is stored on the entity as its
                        // destination id. First throws if no link record has that id.
                        Model.Entity.DestinationId = context.CustomersDestinations.Where(x => x.Id == value).AsNoTracking().First().DestinationId;
                    }
                }
                else
                {
                    Model.Entity.DestinationId = null;
                }
                NotifyPropertyChanged();
            }
        }

        #endregion

        #region Palllets

        public PalletMovementsInnerEditableListViewModel PalletMovementsInnerEditableListViewModel
        {
            get
            {
                if (_palletMovementsInnerEditableListViewModel == null)
                {
                    // Shares this view model's DbContext and the entity's PalletMovements
                    // collection, and receives UpdateInnerPallets as its callback.
                    _palletMovementsInnerEditableListViewModel = new PalletMovementsInnerEditableListViewModel(Model.Entity.PalletMovements, DbContext, UpdateInnerPallets, Model.Entity);
                }
                return _palletMovementsInnerEditableListViewModel;
            }
        }

        public void UpdateInnerPallets()
        {
            // Dropping the cached instance and raising the change makes the binding call the
            // getter, which builds a new pallet-row list over the current rows.
            _palletMovementsInboundProductTransactionRowsInnerEditableListViewModel = null;
            NotifyPropertyChanged(nameof(PalletMovementsInboundProductTransactionRowsInnerEditableListViewModel));
        }
        #endregion

        #region TransformationInboundProductTransaction

        public DynaInboundProductTransactionUniversalRollInboundViewModel DynaInboundProductTransactionUniversalRollInboundViewModel
        {
            get
            {
                if (_dynaInboundProductTransactionUniversalRollInboundViewModel == null)
                {
                    // The save action passed in does nothing unless CanSave succeeds.
                    _dynaInboundProductTransactionUniversalRollInboundViewModel = new DynaInboundProductTransactionUniversalRollInboundViewModel(DbContext, Model, _universalRollInboundCallback, () =>
                    {
                        if (CanSave())
                        {
                            // A Detached entity is not yet tracked by the context, so it must be
                            // added before SaveChanges. An already tracked entity is only saved.
                            bool needsAdding = DbContext.Entry(Model.Entity).State == EntityState.Detached;

                            if (needsAdding)
                            {
                                DbContext.ProductTransactions.Add(Model.Entity);
                            }
                            DbContext.SaveChanges();
                            if (needsAdding)
                            {
                                // Lock is called only after the first save that inserts the
                                // transaction.
                                Model.Lock();
                            }
                        }
                    });
                }
                return _dynaInboundProductTransactionUniversalRollInboundViewModel;
            }
        }

        private Task _universalRollInboundCallback(int productTransactionRowId)
        {
            // Reload overwrites the header's tracked values with the database values, so edits to
            // the header that were never saved are lost here.
            DbContext.Entry(Model.Entity).Reload();

            // Loading the rows collection brings in rows stored by the roll inbound process that
            // the context is not yet tracking.
            DbContext.Entry(Model.Entity).Collection(x => x.ProductTransactionRows).Load();
            // The affected row is reloaded so its values in the context match the database. First
            // throws if the id is not in the collection.
            DbContext
                .Entry(
                    Model.Entity.ProductTransactionRows
                        .Where(x => x.Id == productTransactionRowId)
                        .First())
                .Reload();

            // Clearing ModelsList and raising its change makes the row list rebuild from the
            // refreshed collection.
            InboundProductTransactionRowsInnerEditableListViewModel.ModelsList = null;
            InboundProductTransactionRowsInnerEditableListViewModel.NotifyPropertyChanged(nameof(InboundProductTransactionRowsInnerEditableListViewModel.ModelsList));

            // The row count may have changed, so HasRows is re-announced on the model.
            Model.NotifyPropertyChanged(nameof(Model.HasRows));

            // All the work above is synchronous, so a completed task is returned.
            return Task.CompletedTask;
        }

        #endregion

        public DynaInboundProductTransactionRowsInnerEditableListViewModel InboundProductTransactionRowsInnerEditableListViewModel
        {
            get
            {
                if (_inboundProductTransactionRowsInnerEditableListViewModel == null)
                {
                    // This list and the pallet-row list below wrap the same ProductTransactionRows
                    // collection and are separated by IsPalletMovement. Deleted rows are hidden
                    // from both. Changes to row details refresh the recap.
                    _inboundProductTransactionRowsInnerEditableListViewModel = new DynaInboundProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model, OnRowWindowClose)
                    {
                        Predicate = x => !x.IsPalletMovement && !x.IsDeleted,
                        RefreshDetails = () =>
                        {
                            RefreshProductTransactionRowsRecap();
                        }
                    };
                }
                return _inboundProductTransactionRowsInnerEditableListViewModel;
            }
        }

        public DynaInboundProductTransactionRowsInnerEditableListViewModel PalletMovementsInboundProductTransactionRowsInnerEditableListViewModel
        {
            get
            {
                if (_palletMovementsInboundProductTransactionRowsInnerEditableListViewModel == null)
                {
                    // Shows only non-deleted pallet-movement rows. UpdateInnerPallets replaces
                    // this cached instance.
                    _palletMovementsInboundProductTransactionRowsInnerEditableListViewModel = new DynaInboundProductTransactionRowsInnerEditableListViewModel(Model.Entity.ProductTransactionRows, DbContext, Model, OnRowWindowClose) { Predicate = x => x.IsPalletMovement && !x.IsDeleted, IsPalletMovement = true };
                }
                return _palletMovementsInboundProductTransactionRowsInnerEditableListViewModel;
            }
        }

        public void RefreshProductTransactionRowsRecap()
        {

            // Clearing the cached recap and raising DynaInboundProductTransactionRowRecap makes
            // its binding read the recap again after row changes.
            _dynaInboundProductTransactionRowsRecap = null;
            NotifyPropertyChanged(nameof(DynaInboundProductTransactionRowRecap));
        }
    }

}
