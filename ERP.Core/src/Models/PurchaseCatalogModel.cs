/*
 * Edits and stores supplier price catalogs for one product: a PurchaseCatalog header with
 * supplier, product, currency, exchange rate and validity dates, plus PurchaseCatalogRow prices
 * keyed by quantity. Setters cascade: setting SupplierId sets CurrencyId, which looks up the
 * exchange rate for EffectiveDate. Setting ProductId copies the product's main measure unit. Most
 * lookups open a short-lived ErpDatabaseContainer per call and read untracked data, while Save,
 * Delete and Duplicate work in the caller's context. The two static builders close the validity of
 * a matching catalog and insert an edited clone of it, or create a new catalog when none matches.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;


namespace ERP.Core.Models
{
    public class PurchaseCatalogModel : BaseModel<PurchaseCatalog, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata, loaded once on the first read of Table and reused for the life of
        /// this model.
        /// </summary>
        private IGenericTable<ITableField> _table;
        private bool _isInternal;
        public Currency _systemCurrency;
        private PurchaseCatalogRowsInnerEditableListViewModel _purchaseCatalogRowsInnerEditableListViewModel;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        db.Configuration.LazyLoadingEnabled = false;
                        // Lazy loading is turned off so the detached Table is not asked for
                        // navigation data after the context is disposed. First throws if no table
                        // is registered with this entity name.
                        _table = db.Tables.Where(x => x.EntityName == "PurchaseCatalog").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every read, over the cached Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        public bool IsInternal
        {
            get => _isInternal;
            set
            {
                _isInternal = value; NotifyPropertyChanged("IsInternal");
            }
        } 

        public string ProductSupplierReference
        {
            get
            {
	            // With no product (null or zero) the result is an empty string, while a product
	            // that has no matching, undeleted reference for this supplier yields null.
	            if (!MathExtensions.IsNullOrZero(Entity.ProductId))
	            {
		            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		            {
						// Queried on every read and filtered by both ProductId and SupplierId, so
						// changing either changes the result.
						var productSupplierReference = db.ProductSupplierReferences.Where(x => x.ProductId == this.Entity.ProductId && !x.IsDeleted && x.SupplierId == this.Entity.SupplierId).AsNoTracking().FirstOrDefault();
			            return productSupplierReference?.Reference;
		            }
	            }

	            return String.Empty;
            }
        }

        public int SupplierId
        {
            get => Entity.SupplierId;
            set
            {
                // The entity is updated before the query because the lambda reads
                // Entity.SupplierId.
                Entity.SupplierId = value;
	            if (!MathExtensions.IsNullOrZero(Entity.SupplierId))
	            {
		            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
		            {
			            // Assigning through the CurrencyId property, not the entity, also
			            // refreshes ExchangeRateValue and raises the Currency notifications. A
			            // supplier with no currency gives 0, which leaves the rate unchanged.
			            this.CurrencyId = db.Suppliers.Where(x => x.Id == this.Entity.SupplierId).FirstOrDefault().CurrencyId.GetValueOrDefault();
		            }
	            }
                NotifyPropertyChanged("SupplierId");
            }
        }

        public int? ProductId
        {
            get => Entity.ProductId;
            set
            {
                // Set first because the product query filters on Entity.ProductId.
                Entity.ProductId = value;
                if (value != null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var productModel = db.Products.Include("MainMeasureUnit").Where(x => x.Id == this.Entity.ProductId).FirstOrDefault();
                        // Overwrites any measure unit chosen earlier; clearing ProductId to null
                        // keeps the previous MeasureUnitId.
                        this.Entity.MeasureUnitId = productModel.MainMeasureUnitId;                        
                    }
                }

                NotifyPropertyChanged("ProductId");
            }
        }

        public Int32? SubcontractorWorkId
        {
            get => Entity.SubcontractorWorkId;
            set
            {
                Entity.SubcontractorWorkId = value;
                // A minimum amount is kept only while a subcontractor work is set: clearing it
                // (null or 0) resets MinimumAmount to 0.
                Entity.MinimumAmount = MathExtensions.IsNullOrZero(Entity.SubcontractorWorkId) ? 0 : Entity.MinimumAmount;
                NotifyPropertyChanged("SubcontractorWorkId");
            }
        }

        public Product Product
        {
            get
            {
                // Runs a fresh query on every read, so each access returns a new detached Product
                // with only ProductGroup and MainMeasureUnit loaded.
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (Entity.ProductId != null)
                        return db.Products.Include("ProductGroup").Include("MainMeasureUnit").Where(x => x.Id == this.Entity.ProductId).FirstOrDefault();
                    
                    return null;
                }
                             
            }         
        }

        public Currency Currency
        {
            get
            {
	            // CurrencyId 0 means no currency, so no query runs and null is returned.
	            if (MathExtensions.IsNullOrZero(CurrencyId))
	            {
		            return null;
	            }
	            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
	            {
		             return db.Currencies.AsNoTracking().Where(x => x.Id == this.CurrencyId).FirstOrDefault();
	            }
            }         
        }

        public int CurrencyId
        {
            get => Entity.CurrencyId;

            set
            {
                Entity.CurrencyId = value;
                // With CurrencyId 0, ExchangeRateValue keeps whatever value it had.
                if (!MathExtensions.IsNullOrZero(Entity.CurrencyId))
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        decimal exchangeRateValue;
                        // The rate is looked up for Entity.EffectiveDate, so EffectiveDate must be
                        // set before CurrencyId to get the rate of the intended day.
                        if (CurrencyModel.TryGetCurrencyExchangeRate(Entity.CurrencyId, Entity.EffectiveDate, db, out exchangeRateValue))
                        {
                            Entity.ExchangeRateValue = exchangeRateValue;
	                        
                        }
                        else
                        {
	                        // With no rate found the catalog is priced as if in the base currency,
	                        // at a rate of 1.
	                        Entity.ExchangeRateValue = 1;
                        }
                    }
                }

                // Currency is derived from CurrencyId, so both notifications are raised to let
                // bound views reload the currency object.
                NotifyPropertyChanged("Currency");
                NotifyPropertyChanged("CurrencyId");
            }
        }

        public Currency SystemCurrency
        {
            get
            {
                // Cached after the first successful lookup. If GetDefaultCurrency returns null,
                // nothing is cached and the next read asks again.
                return _systemCurrency ?? (_systemCurrency = CurrencyModel.GetDefaultCurrency());
            }
        }
		/// <summary>
		/// Unlike the other constructors, leaves the entity's dates untouched.
		/// </summary>
		public PurchaseCatalogModel() : base()
        {
	        
        }
        public PurchaseCatalogModel(int purchaseCatalogId, ErpDatabaseContainer dbContext) : base(purchaseCatalogId, dbContext)
        {
            // A new catalog starts valid for today only; both dates are today until the user edits
            // them.
            if(Entity.IsNew)
			{
	            Entity.EffectiveDate = DateTime.Today;
				Entity.ExpirationDate = DateTime.Today;
            }
	        
        }
        public PurchaseCatalogModel(int purchaseCatalogId, ErpDatabaseContainer dbContext, List<string> includes) : base(purchaseCatalogId, dbContext, includes)
        {
	        if(Entity.IsNew)
	        {
		        Entity.EffectiveDate = DateTime.Today;
		        Entity.ExpirationDate = DateTime.Today;
	        }
        }

		public PurchaseCatalogModel(PurchaseCatalog entity = null) : base(entity ?? new PurchaseCatalog())
		{
			if(Entity.IsNew)
			{
				Entity.EffectiveDate = DateTime.Today;
				Entity.ExpirationDate = DateTime.Today;
			}
        }

        /// <summary>
        /// Built once per model. The rows are read then, without deleted ones and ordered by
        /// ascending Quantity, so later database changes are not seen through this instance.
        /// </summary>
        public PurchaseCatalogRowsInnerEditableListViewModel PurchaseCatalogRowsInnerEditableListViewModel
        {
            get
            {
                if (_purchaseCatalogRowsInnerEditableListViewModel == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Include("PurchaseCatalog") loads each row's parent catalog in the same
                        // query.
                        ObservableCollection<PurchaseCatalogRow> list = new ObservableCollection<PurchaseCatalogRow>(db.PurchaseCatalogRows.Include("PurchaseCatalog").Where(x => !x.IsDeleted && x.PurchaseCatalogId == this.Entity.Id).OrderBy(x => x.Quantity));
                        _purchaseCatalogRowsInnerEditableListViewModel = new PurchaseCatalogRowsInnerEditableListViewModel(list, db, this);
                    }
                }

                return _purchaseCatalogRowsInnerEditableListViewModel;
            }
        }

        public override PurchaseCatalog GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Each name in defaultIncludes adds one Include, applied in order; null means no
                // related data is loaded.
                IQueryable<PurchaseCatalog> purchaseCatalogsQueryable = db.PurchaseCatalogs;
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        purchaseCatalogsQueryable = purchaseCatalogsQueryable.Include(defaultInclude);
                    }
                }

                // Untracked, so edits to the result are not saved unless it is attached or added
                // to a context. Returns null when the id is not found.
                return purchaseCatalogsQueryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }          
        }

        public override IEnumerable<PurchaseCatalog> GetEntities(Expression<Func<PurchaseCatalog, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<PurchaseCatalog> purchaseCatalogsQueryable = db.PurchaseCatalogs;
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                    {
                        purchaseCatalogsQueryable = purchaseCatalogsQueryable.Include(defaultInclude);
                    }
                }
                          
                // ToList runs the query before the context is disposed at the end of the using
                // block; a deferred query enumerated later would run on a disposed context.
                return purchaseCatalogsQueryable.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override PurchaseCatalog Save(ErpDatabaseContainer dbContext)
        {
            //If Entity is new add it
            if ((dbContext.Entry(Entity)).State == System.Data.Entity.EntityState.Detached)
            {
                // A Detached entity is inserted as new. A tracked one is left alone, so
                // SaveChanges writes only its changed values.
                dbContext.PurchaseCatalogs.Add(Entity);
            }

            //Save to database
            var result = dbContext.SaveChanges();
            // Any positive count means success: child rows saved with it count too.
            return (result > 0) ? Entity : null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by Id, so the catalog is reloaded from the given context rather than
            // removing this model's own instance.
            return Delete(this.Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks whether the context was opened here, so only a context created by this method
            // is disposed.
            bool disposeContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposeContext = true;
            }

            // First throws if no catalog has this id. The rows are loaded so they are tracked in
            // the same context as the catalog when it is removed.
            var entity = dbContext.PurchaseCatalogs.Include("PurchaseCatalogRows").Where(x => x.Id == id).First();
            
            dbContext.PurchaseCatalogs.Remove(entity);

            var result = dbContext.SaveChanges();
            if (disposeContext)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            return result > 0 ? true : false;
        }

        public override PurchaseCatalog Duplicate(ErpDatabaseContainer dbContext)
        {
            // Goes through the Id, so the copy is read from the database and unsaved edits on this
            // model's entity are not copied.
            return Duplicate(this.Entity, dbContext);
        }

        public override PurchaseCatalog Duplicate(PurchaseCatalog entity, ErpDatabaseContainer dbContext = null)
        {
            return Duplicate(entity.Id, dbContext);
        }

        public override PurchaseCatalog Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            // The copy is loaded untracked and its ids are reset, so it is inserted as a new list
            // only when it is saved. Without a context a private one is opened for this read only.
            if (dbContext == null)
                using (var ownContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return Duplicate(id, ownContext);

            // First throws if the id does not exist.
            var dto = dbContext.PurchaseCatalogs.Where(x => x.Id == id).Include("PurchaseCatalogRows").AsNoTracking().First();
            dto.Id = 0;

            foreach (var item in dto.PurchaseCatalogRows)
            {
                item.Id = 0;
                // The row key and parent key are cleared so each row is inserted as new and bound
                // to the new catalog when the copy is saved.
                item.PurchaseCatalogId = 0;
            }           

            return dto;
        }

        public override Boolean Validate()
        {
            if (Validator == null)
            {
                // The validator is created on first use and kept for later calls.
                Validator = new PurchaseCatalogValidator();
            }
            return base.Validate();
        }

        public static bool BuildPurchaseCatalogFromPurchaseOrder(PurchaseOrderRow purchaseOrderRow, PurchaseOrder purchaseOrder)
        {
	        using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
	        {
		        // Looks for an undeleted catalog for the same product, supplier and currency that
		        // is valid, by day, on the order's document date. If several match, the one with
		        // the highest Id is used.
		        var purchaseCatalog = db.PurchaseCatalogs.Include("PurchaseCatalogRows").Where(x => x.ProductId == purchaseOrderRow.ProductId &&
		                                                                                          x.SupplierId == purchaseOrderRow.PurchaseOrder.SupplierId &&
		                                                                                          DbFunctions.TruncateTime(x.EffectiveDate) <= DbFunctions.TruncateTime(purchaseOrderRow.PurchaseOrder.DocumentDate) &&
		                                                                                          DbFunctions.TruncateTime(x.ExpirationDate) >= DbFunctions.TruncateTime(purchaseOrderRow.PurchaseOrder.DocumentDate) &&
		                                                                                          !x.IsDeleted && x.CurrencyId == purchaseOrder.CurrencyId).OrderByDescending(x => x.Id).FirstOrDefault();

		        // The result is not used further in this method.
		        var product = db.Products.Where(x => !x.IsDeleted && x.Id == purchaseOrderRow.ProductId).AsNoTracking().FirstOrDefault();
		        // When this setting is off, copied rows keep their existing discounts and new rows
		        // get no discounts from the order.
		        var arePurchaseCatalogRowsDiscountsEnabled = AppSettings.GetValue<bool>("ManufacturingInformations.ArePurchaseCatalogRowsDiscountsEnabled");
		        if (purchaseCatalog != null)
		        {
			        // Read again untracked, so the copy is a separate detached graph: Add then
			        // inserts it as a new catalog instead of changing the tracked original.
			        var purchaseCatalogSource = db.PurchaseCatalogs.Include("PurchaseCatalogRows").Where(x => x.Id == purchaseCatalog.Id).AsNoTracking().First();
			        var purchaseCatalogTransaction = new PurchaseCatalogModel(purchaseCatalogSource);
			        purchaseCatalogTransaction.Entity.Id = 0;
			        // The new catalog starts on the day before the document date. If the document
			        // date is day D, the copy is effective from D-1 and the original also expires
			        // on D-1.
			        purchaseCatalogTransaction.Entity.EffectiveDate = purchaseOrderRow.PurchaseOrder.DocumentDate.AddDays(-1);
			        purchaseCatalogTransaction.Entity.ExpirationDate = new DateTime(2099, 12, 31);
			        purchaseCatalogTransaction.Entity.CurrencyId = purchaseOrder.CurrencyId;
			        // A missing exchange rate on the order becomes 0.
			        purchaseCatalogTransaction.Entity.ExchangeRateValue = purchaseOrder.ExchangeRateValue.GetValueOrDefault();
			        foreach (var purchaseCatalogRow in purchaseCatalogTransaction.Entity.PurchaseCatalogRows)
			        {
				        purchaseCatalogRow.Id = 0;
				        purchaseCatalogRow.PurchaseCatalogId = 0;
			        }
			        // Picks, among undeleted rows whose Quantity is at least the ordered main
			        // quantity, the one with the highest Id, not the one with the smallest
			        // quantity. With rows of 100, 500 and 1000 and an order of 150, it is the
			        // newer of the 500 and 1000 rows.
			        var purchaseCatalogRowToUpdate = purchaseCatalogTransaction.Entity.PurchaseCatalogRows.Where(x => (decimal)x.Quantity >= purchaseOrderRow.MainQuantity && !x.IsDeleted).OrderByDescending(x => x.Id).FirstOrDefault();
			        if (purchaseCatalogRowToUpdate != null)
			        {
				        purchaseCatalogRowToUpdate.ExchangedValuePerUnit = purchaseOrderRow.ExchangedInvoiceValuePerUnit;
				        purchaseCatalogRowToUpdate.ValuePerUnit = purchaseOrderRow.ValuePerUnit;
				        if (arePurchaseCatalogRowsDiscountsEnabled)
				        {
					        purchaseCatalogRowToUpdate.Discount1 = purchaseOrderRow.Discount1;
					        purchaseCatalogRowToUpdate.Discount2 = purchaseOrderRow.Discount2;
				        }
			        }
			        else
			        {
				        // With no row large enough for the ordered quantity, a row with a fixed
				        // quantity is added that carries the order's prices.
				        purchaseCatalogRowToUpdate = new PurchaseCatalogRow();
				        purchaseCatalogRowToUpdate.Quantity = 999999;
				        purchaseCatalogRowToUpdate.ValuePerUnit = purchaseOrderRow.ValuePerUnit;
				        purchaseCatalogRowToUpdate.ExchangedValuePerUnit = purchaseOrderRow.ExchangedInvoiceValuePerUnit;
				        if (arePurchaseCatalogRowsDiscountsEnabled)
				        {
					        purchaseCatalogRowToUpdate.Discount1 = purchaseOrderRow.Discount1;
					        purchaseCatalogRowToUpdate.Discount2 = purchaseOrderRow.Discount2;
				        }

				        purchaseCatalogTransaction.Entity.PurchaseCatalogRows.Add(purchaseCatalogRowToUpdate);
			        }
			        // Adding the parent also inserts every row in its collection, since their keys
			        // were cleared above.
			        db.PurchaseCatalogs.Add(purchaseCatalogTransaction.Entity);

			        // The original was loaded tracked, so this expiration change is saved by the
			        // same SaveChanges that inserts the copy.
			        purchaseCatalog.ExpirationDate = purchaseOrderRow.PurchaseOrder.DocumentDate.AddDays(-1);
		        }
		        else
		        {
			        // With no matching catalog a new one is built from the order, with one row at
			        // a fixed quantity holding the order's prices.
			        purchaseCatalog = new PurchaseCatalog();
			        purchaseCatalog.SupplierId = purchaseOrderRow.PurchaseOrder.SupplierId;
			        purchaseCatalog.ProductId = purchaseOrderRow.ProductId;
			        purchaseCatalog.ExpirationDate = new DateTime(2099, 12, 31);
			        purchaseCatalog.EffectiveDate = purchaseOrderRow.PurchaseOrder.DocumentDate.AddDays(-1);
			        purchaseCatalog.CurrencyId = purchaseOrder.CurrencyId;
			        purchaseCatalog.ExchangeRateValue = purchaseOrder.ExchangeRateValue.GetValueOrDefault();
			        // The measure unit comes from the order row, whereas the ProductId setter
			        // would take the product's main unit.
			        purchaseCatalog.MeasureUnitId = purchaseOrderRow.MainMeasureUnitId;
			        var purchaseCatalogRowToUpdate = new PurchaseCatalogRow();
			        purchaseCatalogRowToUpdate.Quantity = 999999;
			        purchaseCatalogRowToUpdate.ValuePerUnit = purchaseOrderRow.ValuePerUnit;
			        purchaseCatalogRowToUpdate.ExchangedValuePerUnit = purchaseOrderRow.ExchangedInvoiceValuePerUnit;
			        if (arePurchaseCatalogRowsDiscountsEnabled)
			        {
				        purchaseCatalogRowToUpdate.Discount1 = purchaseOrderRow.Discount1;
				        purchaseCatalogRowToUpdate.Discount2 = purchaseOrderRow.Discount2;
			        }

			        purchaseCatalog.PurchaseCatalogRows.Add(purchaseCatalogRowToUpdate);
			        db.PurchaseCatalogs.Add(purchaseCatalog);
		        }

		        // The insert and any expiration change are saved together in one SaveChanges call.
		        // True is returned whenever it does not throw.
		        db.SaveChanges();
		        return true;
	        }
        }

        public static bool BuildPurchaseCatalogFromEstimate(FinishedGoodCost finishedGoodCost)
        {
	        using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
	        {
				// Matches an undeleted catalog for the estimate's product and supplier whose
				// validity strictly contains the estimate's effective day. Currency is not
				// compared, and with several matches whichever the database returns first is used.
				var purchaseCatalog = db.PurchaseCatalogs.Include("PurchaseCatalogRows").Where(x => !x.IsDeleted && 
														  x.ProductId == finishedGoodCost.Bom.ProductId &&
	                                                      x.SupplierId == finishedGoodCost.Params.FinishedGoodSupplierId &&
														  DbFunctions.TruncateTime(x.ExpirationDate) > DbFunctions.TruncateTime(finishedGoodCost.Params.EffectiveDate) && 
														  DbFunctions.TruncateTime(x.EffectiveDate) < DbFunctions.TruncateTime(finishedGoodCost.Params.EffectiveDate)
	                                                       ).FirstOrDefault();
		        // Provides the product category used for the discount lookups; a missing product
		        // gives category 0.
		        var product = db.Products.Where(x => !x.IsDeleted && x.Id == finishedGoodCost.Bom.ProductId).AsNoTracking().FirstOrDefault();
		        //daca gasim il modificam, incheiem intervalul si avem register nou

		        //daca nu gasim facem unul nou
		        if (purchaseCatalog != null)
		        {
			        // Loaded again untracked so the clone is inserted as a new catalog, while the
			        // tracked original keeps only its expiration change.
			        var purchaseCatalogSource = db.PurchaseCatalogs.Include("PurchaseCatalogRows").Where(x => x.Id == purchaseCatalog.Id).AsNoTracking().First();
			        var purchaseCatalogTransaction = new PurchaseCatalogModel(purchaseCatalogSource);
			        purchaseCatalogTransaction.Entity.Id = 0;
			        purchaseCatalogTransaction.Entity.EffectiveDate = finishedGoodCost.Params.EffectiveDate;
			        purchaseCatalogTransaction.Entity.ExpirationDate =  finishedGoodCost.Params.ExpirationDate;
			        // The clone is priced in the default currency, 0 if there is none, whatever
			        // currency the original used.
			        purchaseCatalogTransaction.Entity.CurrencyId = CurrencyModel.GetDefaultCurrency()?.Id ?? 0;
			        // search for the currency exchange rate value for the effective date
			        decimal exchangeRateValue;
			        // The boolean result is ignored: the exchange rate stored is whatever value
			        // the call places in exchangeRateValue.
			        CurrencyModel.TryGetCurrencyExchangeRate(purchaseCatalogTransaction.Entity.CurrencyId, finishedGoodCost.Params.EffectiveDate, db, out exchangeRateValue);

			        purchaseCatalogTransaction.Entity.ExchangeRateValue =  exchangeRateValue;
			        foreach (var purchaseCatalogRow in purchaseCatalogTransaction.Entity.PurchaseCatalogRows)
			        {
				        purchaseCatalogRow.Id = 0;
				        purchaseCatalogRow.PurchaseCatalogId = 0;
			        }
			        
					foreach (var valuePerUnit in finishedGoodCost.Params.ValuePerUnits)
			        {
				        // An existing row is reused only when its Quantity equals the estimate
				        // quantity exactly, and only its price is replaced; its discounts stay as
				        // copied.
				        var purchaseCatalogRowToUpdate = purchaseCatalogTransaction.Entity.PurchaseCatalogRows.Where(x =>  !x.IsDeleted && (decimal)x.Quantity == valuePerUnit.Quantity).FirstOrDefault();
				        if (purchaseCatalogRowToUpdate != null)
				        {
					        purchaseCatalogRowToUpdate.ValuePerUnit = valuePerUnit.ValuePerUnit;
				        }
				        else
				        {
					        var newPcr = new PurchaseCatalogRow();
					        // The cast drops any fraction, so an estimate quantity of 12.7 gives a
					        // row of 12.
					        newPcr.Quantity = (int)valuePerUnit.Quantity;
					        newPcr.ValuePerUnit = valuePerUnit.ValuePerUnit;

					        // New rows take discounts from the supplier's setting for the
					        // product's category, not from the copied catalog.
					        newPcr.Discount1 = ProductCategoryDiscountModel.GetSupplierRowDiscount1(product?.ProductCategoryId ?? 0, finishedGoodCost.Params.FinishedGoodSupplierId.Value);
					        newPcr.Discount2 = ProductCategoryDiscountModel.GetSupplierRowDiscount2(product?.ProductCategoryId ?? 0, finishedGoodCost.Params.FinishedGoodSupplierId.Value);

					        purchaseCatalogTransaction.Entity.PurchaseCatalogRows.Add(newPcr);
				        }
			        }
			        db.PurchaseCatalogs.Add(purchaseCatalogTransaction.Entity);
			        //incheiem intervalul
			        purchaseCatalog.ExpirationDate = finishedGoodCost.Params.EffectiveDate.AddDays(-1);
		        }
		        else
		        {
		            // A fresh catalog takes its validity dates from the estimate and gets one row
		            // for each estimate quantity. Currency and exchange rate are not set here.
		            purchaseCatalog = new PurchaseCatalog();
					// Value throws if the estimate has no supplier.
					purchaseCatalog.SupplierId = finishedGoodCost.Params.FinishedGoodSupplierId.Value;
			        purchaseCatalog.ProductId = finishedGoodCost.Bom.ProductId;
			        purchaseCatalog.ExpirationDate =  finishedGoodCost.Params.ExpirationDate;
			        purchaseCatalog.EffectiveDate = finishedGoodCost.Params.EffectiveDate;
			        foreach (var valuePerUnit in finishedGoodCost.Params.ValuePerUnits)
			        {
				        var newPcr = new PurchaseCatalogRow();
				        newPcr.Quantity = (int) valuePerUnit.Quantity;
				        newPcr.ValuePerUnit = valuePerUnit.ValuePerUnit;
				        newPcr.Discount1 = ProductCategoryDiscountModel.GetSupplierRowDiscount1(product?.ProductCategoryId ?? 0, finishedGoodCost.Params.FinishedGoodSupplierId.Value);
				        newPcr.Discount2 = ProductCategoryDiscountModel.GetSupplierRowDiscount2(product?.ProductCategoryId ?? 0, finishedGoodCost.Params.FinishedGoodSupplierId.Value);
				        purchaseCatalog.PurchaseCatalogRows.Add(newPcr);
			        }

			        db.PurchaseCatalogs.Add(purchaseCatalog);
		        }

		        // The insert and the expiration change are saved in one call; true is returned
		        // whenever no exception is thrown.
		        db.SaveChanges();
		        return true;
	        }
        }
    }
}
