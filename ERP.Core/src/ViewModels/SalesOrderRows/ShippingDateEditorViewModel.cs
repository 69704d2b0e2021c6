/*
 * Edits the shipping date of one sales order row and derives the production date from it by
 * subtracting the total lead time. It works in two modes: built from a row item view model inside
 * a sales order editor, or from a SalesOrderRow entity with explicit customer and machine ids.
 * Most getters branch on whether SalesOrderRow or SalesOrderRowCollectionItemViewModel is set.
 * Related data (production order row, destination, product, customer, machines) is read through
 * short-lived database contexts, some of it kept in fields and some queried on every get. Changing
 * the shipping date resets the production date, and ShouldWarn compares that date with the row's
 * minimum production date. Save writes only when no warning applies, then closes the window.
 */
using ERP.Core.ViewModels.Base;
using ERP.Core.Interfaces;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using ERP.Database;
using static ERP.Domain.DatabaseContextManager;
using ERP.Core.Models;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;

namespace ERP.Core.ViewModels.SalesOrderRows
{
    public class ShippingDateEditorViewModel : BaseViewModel
    {
        #region private attributes
        SalesOrderRowCollectionItemViewModel _salesOrderRowCollectionItemViewModel;
        SalesOrderRow _salesOrderRow;
        SalesOrderRowsInnerEditableListViewModel _salesOrderRowsInnerEditableListViewModel;
        ProductionOrderRow _productionOrderRow;
        Destination _destination;
        /// <summary>
        /// _shippingDate and _productionDate use DateTime.MinValue to mean not yet loaded, and
        /// _totalLeadTime uses null the same way.
        /// </summary>
        DateTime _shippingDate;
        DateTime _productionDate;
        int? _totalLeadTime;
        bool? _shouldWarn;
        #endregion

        #region public properties
        public SalesOrderRowCollectionItemViewModel SalesOrderRowCollectionItemViewModel
        {
            get { return this._salesOrderRowCollectionItemViewModel; }
            set
            {
                this._salesOrderRowCollectionItemViewModel = value;
                this.NotifyPropertyChanged("SalesOrderRowCollectionItemViewModel");
            }
        }

        public SalesOrderRow SalesOrderRow
        {
            get { return this._salesOrderRow; }
            set
            {
                this._salesOrderRow = value;
                this.NotifyPropertyChanged("SalesOrderRow");
            }
        }

        /// <summary>
        /// This resolves only in row item mode, because it reads through
        /// SalesOrderRowCollectionItemViewModel, which is null in entity mode. The as cast gives
        /// null when the source list is of another type, and that null is not kept, so the cast is
        /// retried on the next get.
        /// </summary>
        public SalesOrderRowsInnerEditableListViewModel SalesOrderRowsInnerEditableListViewModel
        {
            get
            {
                if (this._salesOrderRowsInnerEditableListViewModel == null)
                {
                    this._salesOrderRowsInnerEditableListViewModel = this.SalesOrderRowCollectionItemViewModel.SourceInnerEditableListViewModel as SalesOrderRowsInnerEditableListViewModel;
                }

                return this._salesOrderRowsInnerEditableListViewModel;
            }
        }

        public ProductionOrderRow ProductionOrderRow
        {
            get
            {
                // A null result is not remembered, so while no row is found every get queries
                // again.
                if (this._productionOrderRow == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The production order is matched on the sales order's own id and the same
                        // row number, skipping deleted rows. Routings are loaded eagerly because
                        // Machines reads them after this context is disposed.
                        if (this.SalesOrderRow != null)
                        {
                            this._productionOrderRow = dbContext.ProductionOrderRows
                                .Include("ProductionOrderRowRoutings")
                                .Where(x => !x.IsDeleted && x.ProductionOrderId == this.SalesOrderRow.SalesOrderId && x.RowNumber == this.SalesOrderRow.RowNumber)
                                .FirstOrDefault();
                        }
                        else
                        {
                            // In row item mode the id comes from the inner list's father entity
                            // and the row number from the item's model.
                            this._productionOrderRow = dbContext.ProductionOrderRows
                                .Include("ProductionOrderRowRoutings")
                                .Where(x => !x.IsDeleted && x.ProductionOrderId == this.SalesOrderRowsInnerEditableListViewModel.FatherEntity.Id && x.RowNumber == this.SalesOrderRowCollectionItemViewModel.Model.Entity.RowNumber)
                                .FirstOrDefault();
                        }

                        // When the database has no matching row, the inner list supplies one from
                        // the item view model.
                        if (this._productionOrderRow == null)
                        {
                            this._productionOrderRow = this.SalesOrderRowsInnerEditableListViewModel.GetProductionOrderRow(this.SalesOrderRowCollectionItemViewModel);
                        }
                    }
                }

                return this._productionOrderRow;
            }
            set
            {
                this._productionOrderRow = value;
                this.NotifyPropertyChanged("ProductionOrderRow");
            }
        }

        public Destination Destination
        {
            get
            {
                if (this._destination == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {
                        int? firstDestinationId;

                        // Only the first delivery's destination counts. With no deliveries
                        // FirstOrDefault yields the default id.
                        if (this.SalesOrderRow != null)
                        {
                            firstDestinationId = this.SalesOrderRow
                                                     .Deliveries
                                                     .Select(x => x.DestinationId)
                                                     .FirstOrDefault();
                        }
                        else
                        {
                            firstDestinationId = this.SalesOrderRowCollectionItemViewModel.DeliveriesInnerEditableListViewModel.ModelsList
                                                     .Select(x => x.Entity.DestinationId)
                                                     .FirstOrDefault();
                        }

                        // When IsNullOrZero holds, _destination stays null and the next get
                        // repeats the lookup. Otherwise First throws if no destination has that
                        // id. The City to Country chain is included for the delivery delays in
                        // TotalLeadTime.
                        if (!firstDestinationId.IsNullOrZero())
                        {
                            this._destination = dbContext.Destinations
                            .Include("City.Province.Region.Country")
                            .Where(x => x.Id == firstDestinationId.Value)
                            .First();
                        }
                    }
                }

                return this._destination;
            }
        }
        #region product
        /// <summary>
        /// The entity-mode constructor sets this; otherwise it stays 0 unless assigned, and Product
        /// then falls back to the item view model.
        /// </summary>
        public int ProductId
        {
            get;
            set;
        }

        /// <summary>
        /// The product is not kept: each get opens a context and runs a query, returning a detached
        /// entity with its product group. When IsNullOrZero holds for ProductId, it returns the
        /// item view model's product instead.
        /// </summary>
        public Product Product
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!((int?)this.ProductId).IsNullOrZero())
                    {
                        return dbContext.Products
                                .Include("ProductGroup")
                                .Where(x => x.Id.Equals(ProductId))
                                .AsNoTracking()
                                .FirstOrDefault();
                    }

                    return this.SalesOrderRowCollectionItemViewModel.Product;
                }
            }
        }
        #endregion

        #region customer
        public int CustomerId
        {
            get;
            set;
        }

        /// <summary>
        /// Like Product, this is queried on every get. Without a CustomerId it takes the customer
        /// id from the father entity of the source inner list, which needs row item mode.
        /// </summary>
        public Customer Customer
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!((int?)this.CustomerId).IsNullOrZero())
                    {
                        return dbContext.Customers
                                .Include("City.Province.Region.Country")
                                .Where(x => x.Id.Equals(CustomerId))
                                .AsNoTracking()
                                .FirstOrDefault();
                    }

                    var salesOrderRowsInnerEditableListViewModel = this.SalesOrderRowCollectionItemViewModel.SourceInnerEditableListViewModel as SalesOrderRowsInnerEditableListViewModel;
                    var customerId = salesOrderRowsInnerEditableListViewModel.FatherEntity.CustomerId;
                    return dbContext.Customers
                            .Include("City.Province.Region.Country")
                            .Where(x => x.Id.Equals(customerId))
                            .AsNoTracking()
                            .FirstOrDefault();
                }
            }
        }
        #endregion

        #region machine
        public int MachineId
        {
            get;
            set;
        }

        /// <summary>
        /// With a MachineId the list holds that machine alone, or is empty when no machine has that
        /// id. Otherwise it follows the production order row's routings that are not deleted, in
        /// Sequence order, and runs one query per routing step. First throws if a routed machine id
        /// has no machine.
        /// </summary>
        public List<Machine> Machines
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    if (!((int?)this.MachineId).IsNullOrZero())
                    {
                        return dbContext.Machines
                            .Where(x => x.Id.Equals(MachineId))
                            .AsNoTracking()
                            .Select(x => x)
                            .ToList();
                    }

                    return this.ProductionOrderRow
                                .ProductionOrderRowRoutings
                                .Where(x => !x.IsDeleted)
                                .OrderBy(x => x.Sequence)
                                .Select(x => x.MachineId)
                                .ToList()
                                .Select(x => dbContext.Machines
                                                      .Where(y => y.Id == x)
                                                      .First())
                                .ToList();
                }
            }
        }
        #endregion

        #region shipping date
        public DateTime ShippingDate
        {
            get
            {
                // The date is taken from the row entity or the item view model the first time it
                // is read while still at DateTime.MinValue.
                if (this._shippingDate == DateTime.MinValue)
                {
                    if (this.SalesOrderRow != null)
                    {
                        this._shippingDate = this.SalesOrderRow.ShippingDate;
                    }
                    else
                    {
                        this._shippingDate = this.SalesOrderRowCollectionItemViewModel.ShippingDate;
                    }
                }

                return this._shippingDate;
            }
            set
            {
                // The field is set before the production date is recomputed, because
                // MinimumValidDate reads ShippingDate. Any manual production date is overwritten:
                // with a 5-day lead time, moving shipping from the 20th to the 21st sets
                // production to the 16th.
                this._shippingDate = value;
                this.NotifyPropertyChanged("ShippingDate");
                this.NotifyPropertyChanged("MinimumValidDate");
                this.ProductionDate = this.MinimumValidDate;
                this.NotifyPropertyChanged("ShouldWarn");
            }
        }
        #endregion

        #region production date
        public DateTime ProductionDate
        {
            get
            {
                // The production date defaults to MinimumValidDate until set. That reads
                // TotalLeadTime, so the first read may load customer, product and destination.
                if (this._productionDate == DateTime.MinValue)
                {
                    this._productionDate = this.MinimumValidDate;
                }

                return this._productionDate;
            }
            set
            {
                this._productionDate = value;
                this.NotifyPropertyChanged("ProductionDate");
                this.NotifyPropertyChanged("ShouldWarn");
            }
        }

        public DateTime MinimumValidDate
        {
            get
            {
                // The shipping date minus TotalLeadTime days: shipping on the 20th with a 7-day
                // lead time gives the 13th.
                return this.ShippingDate.AddDays(-1 * this.TotalLeadTime);
            }
        }
        #endregion

        #region total lead time
        public int TotalLeadTime
        {
            get
            {
                // The lead time is computed once and kept.
                if (!this._totalLeadTime.HasValue)
                {
                    if (this.SalesOrderRowCollectionItemViewModel == null)
                    {
                        // Entity mode sums the customer lead time, the product group lead time and
                        // the delivery delays of the destination's city, province, region and
                        // country, counting unset values as zero. For example, 2 + 3 + 1 + 0 + 0 +
                        // 1 gives 7. It needs Customer, Product with its group, and Destination to
                        // be non-null.
                        this._totalLeadTime = (int)(this.Customer.LeadTime.GetValueOrDefault()
                                              + this.Product.ProductGroup.LeadTime
                                              + this.Destination.City.DeliveryDelay.GetValueOrDefault()
                                              + this.Destination.City.Province.DeliveryDelay.GetValueOrDefault()
                                              + this.Destination.City.Province.Region.DeliveryDelay.GetValueOrDefault()
                                              + this.Destination.City.Province.Region.Country.DeliveryDelay.GetValueOrDefault());
                    }
                    else
                    {
                        // Row item mode takes the lead time already held by the row's model.
                        this._totalLeadTime = this.SalesOrderRowCollectionItemViewModel.Model.LeadTimes;
                    }
                }

                return this._totalLeadTime.Value;
            }
        }
        #endregion

        public bool ShouldWarn
        {
            get
            {
                // This is recomputed on every read. It warns when the production date falls before
                // the day preceding the row's minimum production date: with a minimum of the 10th
                // the threshold is the 9th, so the 8th warns and the 9th does not. The .Value
                // needs GetMinProductionDate to return a date.
                return this.ProductionDate < ProductionOrderRowModel.GetMinProductionDate(this.ProductionOrderRow, null)
                                                                    .Value
                                                                    .AddDays(-1);
            }
        }
        #endregion

        #region commands
        /// <summary>
        /// Each command is created on first access, ignores its parameter and calls one private
        /// method.
        /// </summary>
        DelegateCommand _increaseShippingDateCommand;
        public DelegateCommand IncreaseShippingDateCommand
        {
            get
            {
                if (this._increaseShippingDateCommand == null)
                {
                    this._increaseShippingDateCommand = new DelegateCommand(
                        param =>
                        {
                            this.IncreaseShippingDate();
                        }
                    );
                }

                return this._increaseShippingDateCommand;
            }
        }

        DelegateCommand _decreaseShippingDateCommand;
        public DelegateCommand DecreaseShippingDateCommand
        {
            get
            {
                if (this._decreaseShippingDateCommand == null)
                {
                    this._decreaseShippingDateCommand = new DelegateCommand(
                        param =>
                        {
                            this.DecreaseShippingDate();
                        }
                    );
                }

                return this._decreaseShippingDateCommand;
            }
        }

        DelegateCommand _increaseProductionDateCommand;
        public DelegateCommand IncreaseProductionDateCommand
        {
            get
            {
                if (this._increaseProductionDateCommand == null)
                {
                    this._increaseProductionDateCommand = new DelegateCommand(
                        param =>
                        {
                            this.IncreaseProductionDate();
                        }
                    );
                }

                return this._increaseProductionDateCommand;
            }
        }

        DelegateCommand _decreaseProductionDateCommand;
        public DelegateCommand DecreaseProductionDateCommand
        {
            get
            {
                if (this._decreaseProductionDateCommand == null)
                {
                    this._decreaseProductionDateCommand = new DelegateCommand(
                        param =>
                        {
                            this.DecreaseProductionDate();
                        }
                    );
                }

                return this._decreaseProductionDateCommand;
            }
        }

        DelegateCommand _closeWindowCommand;
        public DelegateCommand CloseWindowCommand
        {
            get
            {
                if (this._closeWindowCommand == null)
                {
                    this._closeWindowCommand = new DelegateCommand(
                        param =>
                        {
                            this.CloseWindow();
                        }
                    );
                }

                return this._closeWindowCommand;
            }
        }

        DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (this._saveCommand == null)
                {
                    this._saveCommand = new DelegateCommand(
                        param =>
                        {
                            this.Save();
                        }
                    );
                }

                return this._saveCommand;
            }
        }

        public void Save()
        {
            // With a warning nothing is written, yet the window still closes. Otherwise the
            // shipping date goes back to whichever source this editor was built from.
            if (!this.ShouldWarn)
            {
                if (this.SalesOrderRow != null)
                {
                    this.SalesOrderRow.ShippingDate = this.ShippingDate;
                }
                else
                {
                    this.SalesOrderRowCollectionItemViewModel.ShippingDate = this.ShippingDate;
                }

                // Production date is pushed through the inner list, which only the row view model
                // mode has.
                if (this.SalesOrderRowCollectionItemViewModel != null)
                {
                    this.SalesOrderRowsInnerEditableListViewModel.UpdateProductionDate(this.SalesOrderRowCollectionItemViewModel, this.ProductionDate, true);
                }
            }

            this.Window.Close();
        }
        #endregion

        #region constructor
        /// <summary>
        /// Row item mode: all other data comes from the item view model and its inner list.
        /// </summary>
        public ShippingDateEditorViewModel(SalesOrderRowCollectionItemViewModel salesOrderRowCollectionItemViewModel) : base(true)
        {
            this.SalesOrderRowCollectionItemViewModel = salesOrderRowCollectionItemViewModel;
        }

        /// <summary>
        /// Entity mode: the ids drive the Customer, Machines and Product lookups. salesOrderRow
        /// must not be null, since its ProductId is read here.
        /// </summary>
        public ShippingDateEditorViewModel(int customerId, int machineId, SalesOrderRow salesOrderRow) : base(true)
        {
            this.CustomerId = customerId;
            this.MachineId = machineId;
            this.SalesOrderRow = salesOrderRow;
            this.ProductId = salesOrderRow.ProductId;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Closes without writing anything back.
        /// </summary>
        private void CloseWindow()
        {
            this.Window.Close();
        }

        private void IncreaseShippingDate()
        {
            // This goes through the ShippingDate setter, so the production date is reset as well.
            this.ShippingDate = this.ShippingDate.AddDays(1d);
        }

        private void DecreaseShippingDate()
        {
            this.ShippingDate = this.ShippingDate.AddDays(-1d);
        }

        private void IncreaseProductionDate()
        {
            // Only the production date moves, and its setter re-signals ShouldWarn.
            this.ProductionDate = this.ProductionDate.AddDays(1d);
        }

        private void DecreaseProductionDate()
        {
            this.ProductionDate = this.ProductionDate.AddDays(-1d);
        }
        #endregion
    }
}
