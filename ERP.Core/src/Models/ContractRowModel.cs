/*
 * Wraps a contract row with properties that total how much of it has been ordered, delivered and
 * is still left, plus loading, saving, deleting and validation. Each quantity property opens its
 * own database context and branches on whether the parent contract's reference id equals the sales
 * reference setting. On the sales side it counts sales order rows and product transaction rows.
 * Otherwise it counts production order rows, using either downloaded pallets or linked shipping
 * quantities. OrdersDeliveredQuantity and UsedContractRow cache their totals in private fields,
 * while OrdersReferedQuantity queries again on every read.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class ContractRowModel : BaseModel<ContractRow, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Overwritten on every read of OrdersReferedQuantity, so it only holds the last total
        /// computed.
        /// </summary>
        private decimal? _ordersReferedQuantity;
        /// <summary>
        /// Null means not yet computed; once filled, the delivered total is reused for the life of
        /// this model instance.
        /// </summary>
        private decimal? _ordersDeliveredQuantity;
        /// <summary>
        /// Cache for UsedContractRow; it is refilled whenever MathExtensions.IsNullOrZero accepts
        /// the stored value.
        /// </summary>
        private decimal? _usedContractRow;

        /// <summary>
        /// Read once when the instance is created; IsSales reads the same setting again on each
        /// call.
        /// </summary>
        private int _salesReference = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ContractReferences:Sales");// riferimento a vendite

        #region Public Properties
        /// <summary>
        /// Opens a new context on each read and eagerly loads ProductGroup, so the group is
        /// available after the context is disposed; null when no product matches.
        /// </summary>
        public Product Product
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Products.Where(x => x.Id == Entity.ProductId).Include("ProductGroup").FirstOrDefault();
                }
            }
        }
        /// <summary>
        /// The query is materialized with ToList before each BomModel is built, because the bom is
        /// constructed with the still-open context; null when the product has no undeleted bom.
        /// </summary>
        public BomModel BomModel
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Boms.Where(x => x.ProductId == Entity.ProductId && x.IsDeleted == false).ToList().Select(x => new BomModel(x.Id, dbContext, BomModel.DefaultIncludes)).FirstOrDefault();
                }
            }
          
        }
        /// <summary>
        /// The model is built with Customer and Destination included, using a context that is
        /// disposed as soon as the getter returns.
        /// </summary>
        public ContractModel ContractModel
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return new ContractModel(Entity.ContractId, dbContext, new List<string> { "Customer", "Destination" });
                }
            }
        }
        /// <summary>
        /// Relies on the Contract navigation already being loaded on the entity; a null contract
        /// yields false.
        /// </summary>
        public bool IsSales
        {
            get
            {
                int salesReference = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ContractReferences:Sales");

                if (this.Entity.Contract != null && this.Entity.Contract.ReferenceId == salesReference)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Sums the quantities of undeleted order rows that point at this contract row and share
        /// its product; an empty match sums to 0.
        /// </summary>
        public decimal? OrdersReferedQuantity
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var salesOrderRows = dbContext.SalesOrderRows.Where(x => x.IsDeleted == false && x.ContractRow.ProductId == Entity.ProductId&&x.ContractRowId == Entity.Id).ToList();
                    // When Contract is null, ReferenceId lifts to null and never equals the sales
                    // reference, so such rows fall into the production branch.
                    if (Entity.Contract?.ReferenceId == _salesReference)
                    {
                        _ordersReferedQuantity = salesOrderRows.Sum(x => x.Quantity);
                    }
                    else
                    {
                        var productionOrderRows = dbContext.ProductionOrderRows.Include("Order").Where(x => x.IsDeleted == false && x.ContractRow.ProductId == Entity.ProductId&&x.ContractRowId == Entity.Id).ToList();
                        _ordersReferedQuantity = productionOrderRows.Sum(x => x.Quantity);
                    }
                }
                return _ordersReferedQuantity ?? default(decimal);
            }
        }
        public decimal? OrdersDeliveredQuantity
        {
            get
            {
                // Queries run only on the first read; later reads return the cached total.
                if (_ordersDeliveredQuantity is null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Starts at zero so the production loop below can accumulate into it.
                        _ordersDeliveredQuantity = 0;

                        //raccolta ordini
                        var salesOrderRows = dbContext.SalesOrderRows.Include("Order").Where(x => x.IsDeleted == false && x.ContractRow.ProductId == Entity.ProductId && x.ContractRowId == Entity.Id).ToList();
                        //raccolta consegne
                        var productTransactionsRows = dbContext.ProductTransactionRows.Include("Delivery.SalesOrderRow").Where(x => x.ProductId == Entity.ProductId&&x.Delivery.SalesOrderRow.ContractRowId == Entity.Id&&x.IsDeleted == false).ToList();
                        // On the sales side, the delivered total is the sum of MainQuantity over
                        // undeleted transaction rows whose delivery belongs to a sales order row
                        // of this contract row.
                        if (Entity.Contract?.ReferenceId == _salesReference)
                        {
                            _ordersDeliveredQuantity = productTransactionsRows.Sum(x => x.MainQuantity);

                        }
                        else
                        {
                            // Any other reference counts production order rows, matched through
                            // the ContractRow navigation id rather than ContractRowId.
                            var ordersPrOrderRows = dbContext.ProductionOrderRows.Include("Order").Where(x => x.IsDeleted == false && x.ContractRow.ProductId == Entity.ProductId && x.ContractRow.Id == Entity.Id).ToList();

                            foreach (var productionoOrderRow in ordersPrOrderRows)
                            {
                                // Locked orders take the shipped amount from the linked sales
                                // order row model, while unlocked orders count pallets already
                                // downloaded.
                                if (productionoOrderRow.Order.IsLocked)
                                {
                                    var po = new ProductionOrderRowModel(productionoOrderRow);
                                    _ordersDeliveredQuantity = _ordersDeliveredQuantity + po.SalesOrderRowModelAsync.ShippingQuantity;
                                }
                                else
                                {
                                    // The cast to decimal? makes Sum over no pallets return null
                                    // instead of throwing, and ?? 0 turns that into zero; for
                                    // example, pallets of 10 and 15 add 25.
                                    _ordersDeliveredQuantity = _ordersDeliveredQuantity + (dbContext.Pallets.Where(x => x.IsDeleted == false && x.HasBeenDownloaded == true && x.ProductionOrderRowId == productionoOrderRow.Id).Sum(x => (decimal?)x.Quantity) ?? 0);

                                }
                            }

                        }
                    }
                }
                return _ordersDeliveredQuantity;
            }
            
        }
        /// <summary>
        /// Row quantity minus delivered total; for example, 100 ordered and 30 delivered leaves 70
        /// to ship.
        /// </summary>
        public decimal? RemainingToShip
        {
            get
            {
                decimal? Quantity = Entity.Quantity;
                return Quantity - OrdersDeliveredQuantity;
            }
        }

        public decimal? UsedContractRow
        {
            get
            {

                if (MathExtensions.IsNullOrZero(_usedContractRow))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Reset to zero so a row without a contract, or without matching orders,
                        // returns 0 rather than null.
                        _usedContractRow = decimal.Zero;


                        if (Entity.Contract != null)
                        {
                            if (Entity.Contract.ReferenceId == _salesReference)
                            {
                                // Matches only on the deleted flag and row id, unlike
                                // OrdersReferedQuantity, which also requires the same product.
                                IQueryable<decimal> so = dbContext.SalesOrderRows.Where(x => x.IsDeleted == false && x.ContractRowId == Entity.Id).Select(x => x.Quantity);

                                // In Entity Framework, Sum over an empty non-nullable decimal
                                // query throws, so Any is checked first, at the cost of a second
                                // round trip.
                                if (so.Any())
                                {
                                    _usedContractRow = so.Sum();
                                }
                            }
                            //acquisto
                            else
                            {

                                // Non-sales contracts count production order rows instead.
                                IQueryable<decimal> pro = dbContext.ProductionOrderRows.Where(x => x.IsDeleted == false && x.ContractRowId == Entity.Id).Select(x => x.Quantity);

                                if (pro.Any())
                                {
                                    _usedContractRow = pro.Sum();
                                }

                            }

                        }
                    }
                }
                return _usedContractRow;
            }

        }
        /// <summary>
        /// Row quantity minus the ordered total; for example, 100 minus 40 already ordered leaves
        /// 60.
        /// </summary>
        public decimal? Remaining
        {
            get
            {
                decimal? Quantity = Entity.Quantity;
                return Quantity - UsedContractRow;
            }
        }
        /// <summary>
        /// Builds contract code, a dot, the row number plus one padded to two digits, then the
        /// expiration date as dd/MM/yyyy; RowNumber 0 on contract C12 gives "C12.01 - " followed by
        /// the date. It needs Contract loaded.
        /// </summary>
        public string FullName
        {
            get
            {
                return String.Join(" - ", new[] { Entity.Contract.Code +"." + (Entity.RowNumber+1).ToString("00"), Entity.ExpirationDate.ToString("dd/MM/yyyy") }.Where(component => component != null && component != ""));

            }

        }

        /// <summary>
        /// Depends on both the contract's currency and the product, and needs Contract loaded.
        /// </summary>
        public int ParsedPriceDecimalsNumber
        {
            get
            {
                return CurrencyModel.GetCurrencyDecimals(Entity.Contract.CurrencyId, Entity.ProductId);
            }
        }

        /// <summary>
        /// Reads the decimal count from the product's group; a product id that IsNullOrZero accepts
        /// returns 0 without a query.
        /// </summary>
        public int DecimalsNumber
        {
            get
            {

                if (!MathExtensions.IsNullOrZero(Entity.ProductId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        return dbContext.Products.Where(x => x.Id == Entity.ProductId).Include("ProductGroup").FirstOrDefault().ProductGroup.DecimalsNumber;
                    }
                }
                else
                {
                    return 0;
                }

            }
        }
        #endregion Public Properties
        #region Constructor
        public ContractRowModel() { }
        /// <summary>
        /// Loads the row by id through the base class using the caller's context.
        /// </summary>
        public ContractRowModel(int contractRowId, ErpDatabaseContainer dbContext) : base(contractRowId, dbContext)
        {
        }

        /// <summary>
        /// Same as above, but with the given navigation paths included.
        /// </summary>
        public ContractRowModel(int contractRowId, ErpDatabaseContainer dbContext, List<string> includes) : base(contractRowId, dbContext, includes)
        {
        }

        /// <summary>
        /// A missing entity is replaced by a new one, and unset check flags default to false so
        /// later code always sees a definite value.
        /// </summary>
        public ContractRowModel(ContractRow entity = null) : base(entity ?? new ContractRow())
        {
            if (!Entity.isQuantityCheckEnabled.HasValue)
            {
                Entity.isQuantityCheckEnabled = false;
            }
            if (!Entity.isExpirationDateCheckEnabled.HasValue)
            {
                Entity.isExpirationDateCheckEnabled = false;
            }
        }
        #endregion Constructor
        /// <summary>
        /// Each include path is applied before filtering; AsNoTracking returns a detached entity,
        /// or null when no row has the id.
        /// </summary>
        public override ContractRow GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ContractRow> query = dbContext.ContractRows;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query before the context is disposed, so the returned sequence stays
        /// usable afterwards.
        /// </summary>
        public override IEnumerable<ContractRow> GetEntities(System.Linq.Expressions.Expression<Func<ContractRow, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<ContractRow> query = dbContext.ContractRows;
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        /// <summary>
        /// An entity this context does not track is added as new; a tracked one is saved with its
        /// current changes.
        /// </summary>
        public override ContractRow Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.ContractRows.Add(Entity);
            }
            int updates = dbContext.SaveChanges();
            // Succeeds only when exactly one row was written; zero changes or extra cascaded
            // writes both return null.
            if (updates == 1)
            {
                return Entity;
            }
            return null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the entity's id within the caller's context.
            return Delete(Entity.Id, dbContext);
        }
        /// <summary>
        /// When no context is given, one is created here and disposed only in that case, leaving a
        /// caller's context open.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }
            // First throws if no row has this id.
            ContractRow entity = dbContext.ContractRows.Where(x => x.Id == id).First();
            dbContext.ContractRows.Remove(entity);
            int updates = dbContext.SaveChanges();
            if (disposeContext)
            {
                dbContext.Dispose();
            }
            // Returns true only when SaveChanges reports exactly one affected row.
            if (updates == 1)
            {
                return true;
            }
            return false;
        }

        public override bool Validate()
        {
            // The validator is created on first use and then reused by the base validation.
            if (Validator == null) Validator = new ContractRowValidator();
            return base.Validate();
        }

    }
    #region Validators
    /// <summary>
    /// Rules target the base model type and read every field through its Entity.
    /// </summary>
    public class ContractRowValidator : AbstractValidator<BaseModel<ContractRow, IGenericTable<ITableField>>>
    {
        public ContractRowValidator()
        {


            RuleFor(customerModel => customerModel.Entity.RowNumber)
                .NotNull().WithName(App.Resources.GetByKey("Entities.Default.Properties.RowNumber.Label"));
            // Product must be set and non-zero.
            RuleFor(customerModel => customerModel.Entity.ProductId)
                .NotNull().NotEmpty().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Product.Label"));
            // At most 4 decimals and 15 total digits; NotEmpty also rejects zero, so 0 or 1.23456
            // both fail.
            RuleFor(customerModel => customerModel.Entity.Quantity)
                .ScalePrecision(4,15).NotEmpty().WithName(App.Resources.GetByKey("Entities.Default.Properties.Quantity.Label"));
            RuleFor(customerModel => customerModel.Entity.ExpirationDate)
                .NotEmpty().WithName(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.ExpirationDate.Label"));
            // Only the value 0 is rejected by this rule, and the transport type rule works the
            // same way.
            RuleFor(customerModel => customerModel.Entity.CarriageTypeId)
                .NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.CarriageType.Label"));
            RuleFor(customerModel => customerModel.Entity.TransportTypeId)
                .NotEqual(0).WithName(App.Resources.GetByKey("Entities.Customer.Properties.TransportType.Label"));
            // Price allows up to 7 decimals and 17 total digits; zero is rejected.
            RuleFor(customerModel => customerModel.Entity.Price)
                .ScalePrecision(7,17).NotEmpty().WithName(App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label"));

        }
       
    }
    #endregion Validators

}
