/*
 * Builds and stores the final cost breakdown of a Final as FinalDetail rows, one or more per
 * estimate structure line. CreateProductionFinalDetails prices each line from the estimate and the
 * sales order row price. CreateSalesFinalDetails rebuilds the lines for a shipment from one or
 * more production finals and the outbound row's value per unit. Both builders make a first pass
 * that keeps a running DistributedTotal, then a second pass that sets margin fathers to the sum of
 * their children, then refresh FinalDetailModels through GetFinalDetailModels. The remaining
 * members load, save and delete Final entities, each in its own short-lived context unless one is
 * passed in, plus static lookups and quantity rescaling.
 */
using ERP.Database;
using ERP.Domain;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using ERP.Core.ViewModels.Finals.FinalCosts;
using System;

namespace ERP.Core.Models
{
    /// <summary>
    /// Wraps one Final entity; Entity.FinalDetails is the collection that both builders clear and
    /// refill.
    /// </summary>
    public class FinalModel : BaseModel<Final, IGenericTable<ITableField>>
    {
        #region Properties

        /// <summary>
        /// Include paths for loading a Final with its details and customer; a new list is built on
        /// each read, so a caller can add to it without affecting other callers.
        /// </summary>
        public static List<string> DefaultIncludes
        {
            get
            {
                return new List<string>()
                {
                    "FinalDetails",
                    "Customer",
                };
            }
        }

        /// <summary>
        /// Lazily filled cache of detail view models; null means they have not been built yet.
        /// </summary>
        private List<FinalDetailModel> _finalDetailModels;
        public List<FinalDetailModel> FinalDetailModels
        {
            get
            {
                // An existing Final builds its models from its current details and the BOM of its
                // production order row, using id 0 when the row id is null; a new Final starts
                // with an empty list.
                if (_finalDetailModels == null)
                {
                    if (!Entity.IsNew)
                    {
                        _finalDetailModels = GetFinalDetailModels(Entity.ProductionOrderRowId.GetValueOrDefault());
                    }
                    else
                    {
                        _finalDetailModels = new List<FinalDetailModel>();
                    }
                }

                return _finalDetailModels;
            }
            set
            {
                _finalDetailModels = value;
                NotifyPropertyChanged(nameof(FinalDetailModels));
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A call with no arguments binds to this constructor rather than the optional-parameter
        /// one below, so no new Final is created here.
        /// </summary>
        public FinalModel()
        {
        }

        public FinalModel(int finalId, ErpDatabaseContainer dbContext) : base(finalId, dbContext)
        {
        }

        public FinalModel(int finalId, ErpDatabaseContainer dbContext, List<string> includes) : base(finalId, dbContext, includes)
        {
        }

        /// <summary>
        /// Wraps the given entity, or a fresh Final when null is passed.
        /// </summary>
        public FinalModel(Final entity = null) : base(entity ?? new Final())
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Replaces all details with a production breakdown. Lines are handled in list order, so a
        /// remainder line gets the sales amount minus what earlier lines have already taken.
        /// Dynamic child lines get no pass of their own and are emitted under their father. Throws
        /// InvalidOperationException when a copied or scaled line has no non-deleted estimate
        /// detail.
        /// </summary>
        public void CreateProductionFinalDetails(EstimateModel estimateModel, int productionOrderRowId, List<DynaEstimateStructureDetailModel> estimateStructureDetailModels)
        {
            Entity.FinalDetails.Clear();
            // Unit price of the sales order row times this Final's quantity, e.g. 12.50 × 200 =
            // 2500; this is the amount the lines divide among themselves.
            var salesOrderRowPrice = _getSalesOrderRowPrice(productionOrderRowId) * Entity.Quantity;

            decimal DistributedTotal = 0;
            // Last throws InvalidOperationException when no line is a total, so the list must
            // contain at least one total line.
            int IndexOfLastTotalQuery = estimateStructureDetailModels.IndexOf(estimateStructureDetailModels
                .Where(x => x.IsTotal).Last());

            foreach (var estimateStructureDetailModel in estimateStructureDetailModels)
            {
                // Margin fathers get a zero placeholder and add nothing to DistributedTotal; the
                // second pass fills in their real price.
                if (estimateStructureDetailModel.IsMargin && estimateStructureDetailModel.HasChildren)
                {
                    var finalDetail = new FinalDetail()
                    {
                        Final = Entity,
                        EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                        Price = 0,
                    };

                    Entity.FinalDetails.Add(finalDetail);
                }

                else if (estimateStructureDetailModel.IsTotal || (estimateStructureDetailModel.IsMargin && !estimateStructureDetailModel.HasChildren))
                {
                    // Takes whatever is left: with 2500 to distribute and 1800 already taken by
                    // earlier lines, this detail is 700. Lines after it still add to
                    // DistributedTotal but do not change this price.
                    var finalDetail = new FinalDetail()
                    {
                        Final = Entity,
                        EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                        Price = (salesOrderRowPrice - DistributedTotal),
                    };

                    Entity.FinalDetails.Add(finalDetail);
                }
                else if (!estimateStructureDetailModel.IsDynamicTypeChildren)
                {
                    if (estimateStructureDetailModel.IsFinalEqual)
                    {
                        // Copies the estimate's price unchanged. Only non-deleted estimate details
                        // count, and First throws when none matches the structure line.
                        var estimatedPrice = estimateModel.Entity.EstimateDetails.Where(x => x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && !x.IsDeleted).Select(x => x.Price).First();

                        var finalDetail = new FinalDetail()
                        {
                            Final = Entity,
                            EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                            Price = estimatedPrice
                        };

                        Entity.FinalDetails.Add(finalDetail);

                        DistributedTotal += estimatedPrice;

                        if (estimateStructureDetailModel.IsDynamicTypeFather)
                        {

                            var i = 0;
                            // A dynamic father gets one zero-priced detail per dynamic child line
                            // under it. That detail keeps the father's structure id and is told
                            // apart by the child's FinalDynamicTableRecordId, which is how the
                            // margin pass and the sales build later skip it or find it.
                            foreach (var childEstimateStructureDetailModel in estimateStructureDetailModels.Where(x => x.Entity.FatherEstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && x.IsDynamicTypeChildren).ToList())
                            {
                                var childFinalDetail = new FinalDetail()
                                {
                                    Final = Entity,
                                    EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                                    Price = 0,
                                    DynamicTableRecordId = childEstimateStructureDetailModel.FinalDynamicTableRecordId
                                };

                                Entity.FinalDetails.Add(childFinalDetail);

                                i++;
                            }
                        }
                    }

                    else if (estimateStructureDetailModel.IsFinalDistributed)
                    {
                        var estimatedPrice = estimateModel.Entity.EstimateDetails.Where(x => x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && !x.IsDeleted).Select(x => x.Price).First();
                        // Scales the estimate price by quantity: 300 estimated for 1000 pieces
                        // with a Final of 400 gives 300 × 400 / 1000 = 120. When the estimate
                        // quantity passes IsNullOrZero, 0 is used instead of dividing.
                        var price = !estimateModel.Entity.Quantity.IsNullOrZero() ? (estimatedPrice * Entity.Quantity / estimateModel.Entity.Quantity) : 0;

                        var finalDetail = new FinalDetail()
                        {
                            Final = Entity,
                            EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                            Price = price
                        };

                        Entity.FinalDetails.Add(finalDetail);

                        if (estimateStructureDetailModel.IsDynamicTypeFather)
                        {
                            decimal childSumPrice = 0;
                            foreach (var childEstimateStructureDetailModel in estimateStructureDetailModels.Where(x => x.Entity.FatherEstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && x.IsDynamicTypeChildren).ToList())
                            {
                                var childFinalDetail = new FinalDetail()
                                {
                                    Final = Entity,
                                    EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                                    Price = 0,
                                    DynamicTableRecordId = childEstimateStructureDetailModel.FinalDynamicTableRecordId
                                };

                                Entity.FinalDetails.Add(childFinalDetail);
                                childSumPrice += 0;
                            }
                            finalDetail.Price = childSumPrice;
                        }

                        // Adds the detail's price as it stands after the dynamic branch, which is
                        // not the scaled estimate value when that branch ran.
                        DistributedTotal += finalDetail.Price;
                    }

                    else if (estimateStructureDetailModel.IsFinalComputed)
                    {
                        // Free and linked costs take the estimate price as is, like the equal
                        // case, and get no dynamic details.
                        if (estimateStructureDetailModel.IsFreeCost || estimateStructureDetailModel.IsLinkedCost)
                        {
                            var estimatedPrice = estimateModel.Entity.EstimateDetails.Where(x => x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && !x.IsDeleted).Select(x => x.Price).First();

                            var finalDetail = new FinalDetail()
                            {
                                Final = Entity,
                                EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                                Price = estimatedPrice
                            };

                            Entity.FinalDetails.Add(finalDetail);

                            DistributedTotal += estimatedPrice;
                        }
                        else
                        {
                            // The cost class is created once per structure model and reused by
                            // later builds that pass the same model.
                            if (estimateStructureDetailModel.FinalCostClass == null)
                            {
                                estimateStructureDetailModel.FinalCostClass = BaseFinalCost.GetFinalCostClass(estimateStructureDetailModel, estimateModel, productionOrderRowId);
                            }

                            // Cleared before Calculate because the cached cost class would
                            // otherwise keep dynamic prices from an earlier build, and the loop
                            // below would turn them into duplicate details.
                            estimateStructureDetailModel.FinalCostClass.DynamicPrices.Clear();

                            // The cost class receives the quantity, the customer and the amount
                            // still undistributed. The result is rounded to two decimals with
                            // Math.Round's default to-even midpoint rule, e.g. 10.125 becomes
                            // 10.12.
                            var price = Math.Round(estimateStructureDetailModel.FinalCostClass.Calculate(
                                Entity.Quantity,
                                Entity.CustomerId,
                                salesOrderRowPrice - DistributedTotal
                                ), 2);

                            // Passes the Final to the cost class after the calculation and before
                            // the detail is added.
                            estimateStructureDetailModel.FinalCostClass.UpdateFinalParams(Entity);

                            var finalDetail = new FinalDetail()
                            {
                                Final = Entity,
                                EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                                Price = price
                            };

                            DistributedTotal += price;

                            Entity.FinalDetails.Add(finalDetail);

                            // Each dynamic price filled during Calculate becomes its own detail
                            // under this structure line, keyed by its DynamicTableRecordId; these
                            // prices are not added to DistributedTotal.
                            if (estimateStructureDetailModel.FinalCostClass.DynamicPrices.Any())
                            {
                                foreach (var dynamicPrice in estimateStructureDetailModel.FinalCostClass.DynamicPrices)
                                {
                                    var dynamicFinalDetail = new FinalDetail()
                                    {
                                        Final = Entity,
                                        EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                                        DynamicTableRecordId = dynamicPrice.DynamicTableRecordId,
                                        Price = dynamicPrice.Price
                                    };
                                    Entity.FinalDetails.Add(dynamicFinalDetail);
                                }
                            }
                        }
                    }

                    else if (estimateStructureDetailModel.IsFinalNotManaged)
                    {
                        // Unmanaged lines are kept as zero-priced details so that every structure
                        // line still has a detail.
                        var finalDetail = new FinalDetail()
                        {
                            Final = Entity,
                            EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                            Price = 0
                        };

                        DistributedTotal += 0;

                        Entity.FinalDetails.Add(finalDetail);

                        if (estimateStructureDetailModel.IsDynamicTypeFather)
                        {
                            foreach (var childEstimateStructureDetailModel in estimateStructureDetailModels.Where(x => x.Entity.FatherEstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && x.IsDynamicTypeChildren).ToList())
                            {
                                var childFinalDetail = new FinalDetail()
                                {
                                    Final = Entity,
                                    EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                                    Price = 0,
                                    DynamicTableRecordId = childEstimateStructureDetailModel.FinalDynamicTableRecordId
                                };

                                Entity.FinalDetails.Add(childFinalDetail);
                            }
                        }
                    }
                }
            }

            // Runs after the whole first pass because a margin's child lines may come after it in
            // the list.
            foreach (var estimateStructureDetailModel in estimateStructureDetailModels)
            {
                if (estimateStructureDetailModel.IsMargin && estimateStructureDetailModel.HasChildren)
                {
                    var childrenStructureDetailIds = estimateStructureDetailModels.Where(x=>x.Entity.FatherEstimateStructureDetailId == 
                        estimateStructureDetailModel.Entity.Id && !x.IsDynamicTypeChildren).Select(x => x.Entity.Id).Distinct().ToList();
                    // Sums only the plain details of direct, non-dynamic child lines; dynamic
                    // details share their father's structure id and are excluded by the record id
                    // check. Children priced 400 and 250 give a margin of 650, and no child
                    // details give 0.
                    var marginFinal = Entity.FinalDetails.Where(x => childrenStructureDetailIds.Contains(x.EstimateStructureDetailId) && !x.DynamicTableRecordId.HasValue).Select(x => x.Price).DefaultIfEmpty(0).Sum();
                    // The margin's own detail is found by its structure line, not by position:
                    // dynamic details of earlier lines shift the positions.
                    Entity.FinalDetails.First(x => x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && !x.DynamicTableRecordId.HasValue).Price = marginFinal;
                }
            }

            // Goes through the property setter so that change notification is raised.
            FinalDetailModels = GetFinalDetailModels(Entity.ProductionOrderRowId.GetValueOrDefault());
        }


        /// <summary>
        /// Returns a unit price, not a total; the caller multiplies it by quantity.
        /// </summary>
        private decimal _getSalesOrderRowPrice(int productionOrderRowId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // First throws InvalidOperationException when the production order row does not
                // exist.
                var productionOrderRow = dbContext.ProductionOrderRows.Where(x => x.Id == productionOrderRowId).Include("Order").AsNoTracking().First();
                // For a locked order, the price comes from the non-deleted sales order row for the
                // same product whose SalesOrderId equals the row's ProductionOrderId; First throws
                // if there is none.
                if (productionOrderRow.Order.IsLocked)
                {
                    return dbContext.SalesOrderRows.
                        Where(x => x.SalesOrderId == productionOrderRow.ProductionOrderId && x.ProductId == productionOrderRow.ProductId && !x.IsDeleted).
                        Select(x => x.Price).
                        First();
                }
                // Otherwise the newest non-deleted row, by highest Id, for the same customer and
                // product is used; FirstOrDefault yields zero when there is none.
                var price = dbContext.SalesOrderRows.Where(x => x.Order.CustomerId == productionOrderRow.Order.CustomerId && x.ProductId == productionOrderRow.ProductId && !x.IsDeleted).OrderByDescending(x => x.Id).Select(x => x.Price).FirstOrDefault();

                if (price.IsNullOrZero())
                {
                    // Falls back to the newest row for the product from any customer; if there is
                    // none, zero is returned.
                    price = dbContext.SalesOrderRows.Where(x => x.ProductId == productionOrderRow.ProductId && !x.IsDeleted).OrderByDescending(x => x.Id).Select(x => x.Price).FirstOrDefault();
                }
                return price;
            }
        }

        /// <summary>
        /// Replaces all details with a sales breakdown merged from the given production finals.
        /// Each production final gets its own pass over the structure lines into a temporary list,
        /// and the lists are then added together position by position. First is called on
        /// productionFinalModels for the row id, so the list must not be empty.
        /// </summary>
        public void CreateSalesFinalDetails(List<FinalModel> productionFinalModels, int productTransactionRowId, List<DynaEstimateStructureDetailModel> estimateStructureDetailModels)
        {
            Entity.FinalDetails.Clear();
            ObservableCollection<FinalDetail> consolidatedFinalDetails = new ObservableCollection<FinalDetail>();
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Loads the outbound transaction row. Its ValuePerUnit must have a value, since
                // .Value throws InvalidOperationException on null.
                var outboundProductTransactionRowModel = new DynaOutboundProductTransactionRowModel(productTransactionRowId, dbContext);

                foreach (var productionFinalModel in productionFinalModels)
                {
                    ObservableCollection<FinalDetail> tempFinalDetails = new ObservableCollection<FinalDetail>();
                    // With one production final, the amount covers this Final's quantity. With
                    // several, each pass covers that production final's own quantity and
                    // consolidation sums them: 8 per unit with finals of 100 and 60 gives 800 and
                    // 480, 1280 in all.
                    var distributablePrice = productionFinalModels.Count == 1 ? (outboundProductTransactionRowModel.Entity.ValuePerUnit.Value * Entity.Quantity) : (outboundProductTransactionRowModel.Entity.ValuePerUnit.Value * productionFinalModel.Entity.Quantity);
                    decimal DistributedTotal = 0;
                    int IndexOfLastTotalQuery = estimateStructureDetailModels.IndexOf(
                        estimateStructureDetailModels.Where(x => x.IsTotal).Last());
                    // Same branching as the production build, but priced lines take their prices
                    // from the production final instead of the estimate.
                    foreach (var estimateStructureDetailModel in estimateStructureDetailModels)
                    {

                        if (estimateStructureDetailModel.IsMargin && estimateStructureDetailModel.HasChildren)
                        {
                            var finalDetail = new FinalDetail()
                            {
                                Final = Entity,
                                EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                                Price = 0
                            };

                            tempFinalDetails.Add(finalDetail);
                        }

                        else if (estimateStructureDetailModel.IsTotal || (estimateStructureDetailModel.IsMargin && !estimateStructureDetailModel.HasChildren))
                        {
                            var finalDetail = new FinalDetail()
                            {
                                Final = Entity,
                                EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                                Price = (distributablePrice - DistributedTotal)
                            };
                            tempFinalDetails.Add(finalDetail);
                        }
                        else if (!estimateStructureDetailModel.IsDynamicTypeChildren)
                        {
                            // Looks up the production final's non-deleted detail for this line;
                            // First throws if it has none.
                            var price = productionFinalModel.Entity.FinalDetails.Where(x => x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && !x.IsDeleted).Select(x => x.Price).First();
                            // Rescales to this Final's quantity: a price of 50 for 100 pieces with
                            // a Final of 40 gives 20. It is used only with a single production
                            // final; with several, the unscaled prices are summed.
                            var mergedPrice = !productionFinalModel.Entity.Quantity.IsNullOrZero() ? (price * Entity.Quantity / productionFinalModel.Entity.Quantity) : 0;
                            var finalDetail = new FinalDetail()
                            {
                                Final = Entity,
                                EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                                Price = productionFinalModels.Count == 1 ? mergedPrice : price
                            };
                            tempFinalDetails.Add(finalDetail);

                            if (estimateStructureDetailModel.IsDynamicTypeFather)
                            {
                                decimal childSumPrice = 0;
                                foreach (var childEstimateStructureDetailModel in estimateStructureDetailModels.Where(x => x.Entity.FatherEstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && x.IsDynamicTypeChildren).ToList())
                                {
                                    var childPrice = productionFinalModel.Entity.FinalDetails.Where(x => x.EstimateStructureDetailId == estimateStructureDetailModel.Entity.Id && x.DynamicTableRecordId == childEstimateStructureDetailModel.FinalDynamicTableRecordId && !x.IsDeleted).Select(x => x.Price).First();
                                    var mergedChildPrice = !productionFinalModel.Entity.Quantity.IsNullOrZero() ? (childPrice * Entity.Quantity / productionFinalModel.Entity.Quantity) : 0;
                                    var childFinalDetail = new FinalDetail()
                                    {
                                        Final = Entity,
                                        EstimateStructureDetailId = estimateStructureDetailModel.Entity.Id,
                                        Price = productionFinalModels.Count == 1 ? mergedChildPrice : childPrice,
                                        DynamicTableRecordId = childEstimateStructureDetailModel.FinalDynamicTableRecordId
                                    };

                                    tempFinalDetails.Add(childFinalDetail);
                                    // The price stored on the child detail is added, so the
                                    // father's price matches the sum of its child details.
                                    childSumPrice += childFinalDetail.Price;
                                }
                                finalDetail.Price = childSumPrice;
                            }
                            DistributedTotal += finalDetail.Price;
                        }
                    }
                    // Sets margin fathers in this pass's list to the sum of their children's plain
                    // details, as in the production build.
                    foreach (var estimateStructureDetailModel in estimateStructureDetailModels)
                    {
                        var finalDetailIndex = estimateStructureDetailModels.IndexOf(estimateStructureDetailModel);
                        if (estimateStructureDetailModel.IsMargin && estimateStructureDetailModel.HasChildren)
                        {
                            var childrenStructureDetailIds = estimateStructureDetailModels.Where(x => x.Entity.FatherEstimateStructureDetailId ==
                     estimateStructureDetailModel.Entity.Id && !x.IsDynamicTypeChildren).Select(x => x.Entity.Id).Distinct().ToList();
                            var marginFinal = tempFinalDetails.Where(x => childrenStructureDetailIds.Contains(x.EstimateStructureDetailId) && !x.DynamicTableRecordId.HasValue).Select(x => x.Price).DefaultIfEmpty(0).Sum();
                            tempFinalDetails[finalDetailIndex].Price = marginFinal;
                        }
                    }
                    // Every pass emits details in the same order and count, because both depend
                    // only on the structure lines, so positions match across passes.
                    if (consolidatedFinalDetails.Any())
                    {
                        foreach (var finalDetail in consolidatedFinalDetails)
                        {
                            // Adds this pass's price to the detail at the same position, e.g.
                            // totals of 800 and 480 from two production finals become 1280.
                            finalDetail.Price = finalDetail.Price + tempFinalDetails[consolidatedFinalDetails.IndexOf(finalDetail)].Price;
                        }
                    }
                    else
                    {
                        // The first pass's list itself becomes the running result, and later
                        // passes add into its details.
                        consolidatedFinalDetails = tempFinalDetails;
                    }
                }

                // Replaces the whole collection rather than adding to the cleared one.
                Entity.FinalDetails = consolidatedFinalDetails;
                FinalDetailModels = GetFinalDetailModels(productionFinalModels.First().Entity.ProductionOrderRowId.GetValueOrDefault());
            }

        }

        /// <summary>
        /// Opens its own context to load the BOM of the row's product, with its detail and each
        /// component's routing; the BOM is null when the product has none.
        /// </summary>
        public List<FinalDetailModel> GetFinalDetailModels(int productionOrderRowId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var bom = dbContext.Boms.Where(x => x.ProductId == dbContext.ProductionOrderRows.Where(row => row.Id == productionOrderRowId).FirstOrDefault().ProductId).Include(nameof(Bom.BomDetail)).Include(nameof(Bom.BomComponents) + "." + nameof(BomComponent.BomRouting)).FirstOrDefault();
                // The price of the first non-deleted detail in collection order is given to every
                // model as the total cost; in a freshly built list, that is the detail of the
                // first structure line.
                var totalCost = Entity.FinalDetails.Where(x => !x.IsDeleted).Select(x => x.Price).FirstOrDefault();
                // Deleted details are left out, and ToList runs the filter in memory before each
                // detail is wrapped.
                return Entity.FinalDetails.Where(x => !x.IsDeleted).ToList().Select(x => new FinalDetailModel(x, bom, Entity.Quantity, totalCost)).ToList();
            }
        }
        #endregion

        #region Model Methods
        /// <summary>
        /// Reads one Final without tracking from a context that is disposed before returning, so
        /// only the paths in defaultIncludes are loaded; returns null when no Final has the id.
        /// </summary>
        public override Final GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var queryable = dbContext.Finals.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                        queryable = queryable.Include(defaultInclude);
                }

                return queryable.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Final> GetEntities(System.Linq.Expressions.Expression<System.Func<Final, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var queryable = dbContext.Finals.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var defaultInclude in defaultIncludes)
                        queryable = queryable.Include(defaultInclude);
                }
                // ToList runs the query before the context is disposed; the results are not
                // tracked.
                return queryable.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Saves through the caller's context, which stays owned and disposed by the caller.
        /// </summary>
        public override Final Save(ErpDatabaseContainer dbContext)
        {
            // A detached Final is added together with its FinalDetails graph, so new details are
            // inserted with it; a tracked one is saved with its pending changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Finals.Add(Entity);
            }

            var insertedEntries = dbContext.SaveChanges();

            // Any positive count means success: child rows saved with it count too.
            if (insertedEntries > 0)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes through the given context, or through a private one created and disposed here
        /// when none is passed.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var mustDisposeDbcontext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                mustDisposeDbcontext = true;
            }


            // Including FinalDetails brings the child rows into the context together with the
            // Final. First throws InvalidOperationException when no Final has the id.
            var final = dbContext.Finals.Include(nameof(Final.FinalDetails)).Where(x => x.Id == id).First();
            dbContext.Finals.Remove(final);
            var removedEntries = dbContext.SaveChanges();

            if (mustDisposeDbcontext)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (removedEntries > 0)
                return true;

            return false;
        }

        /// <summary>
        /// Duplicating is not supported: all three overloads throw NotSupportedException.
        /// </summary>
        public override Final Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotSupportedException();
        }

        public override Final Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }

        public override Final Duplicate(Final entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region static methods
        /// <summary>
        /// Returns the distinct machine ids of the row's non-deleted routing steps.
        /// </summary>
        public static List<int> GetFinalMachineIds(int productionOrderRowId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {

                return dbContext.ProductionOrderRowRoutingStatus.Where(x => x.ProductionOrderRowId == productionOrderRowId && !x.IsDeleted).OrderBy(x => x.Sequence).Select(x => x.MachineId.Value).Distinct().ToList();
            }
        }
        /// <summary>
        /// Collects product group ids from the row's non-deleted product transaction rows and
        /// reservation rows, keeping only groups that have a FinalManagementId.
        /// </summary>
        public static List<int> GetFinalMaterialProductGroupsIds(int productionOrderRowId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var productTransactionRowgroupIds = dbContext.ProductTransactionRows.Where(x => x.ProductionOrderRowId == productionOrderRowId && !x.IsDeleted && x.Product.ProductGroup.FinalManagementId != null).Select(x => x.Product.ProductGroupId).Distinct().ToList();

                var reservationRowgroupIds = dbContext.ReservationRows.Where(x => x.ProductionOrderRowId == productionOrderRowId && !x.IsDeleted && x.Product.ProductGroup.FinalManagementId != null).Select(x => x.Product.ProductGroupId).Distinct().ToList();

                // The two lists are merged in memory and de-duplicated, so a group found in both
                // appears once.
                productTransactionRowgroupIds.AddRange(reservationRowgroupIds);

                return productTransactionRowgroupIds.Distinct().ToList();
            }
        }

        /// <summary>
        /// Builds a new, unsaved FinalModel with the same row and customer and the given quantity,
        /// and copies each detail with a proportionally scaled price; the source Final is not
        /// changed.
        /// </summary>
        public static FinalModel DistributeFinalDetails(Final final, decimal newQuantity)
        {
            var result = new FinalModel(new Final());
            result.Entity.Quantity = newQuantity;
            result.Entity.ProductionOrderRowId = final.ProductionOrderRowId;
            result.Entity.CustomerId = final.CustomerId;

            foreach (var finalDetail in final.FinalDetails)
            {
                var resultFinalDetail = new FinalDetail();
                // A price of 90 for 30 pieces rescaled to 10 gives 30. When the source quantity
                // passes IsNullOrZero, every detail gets 0.
                var price = !final.Quantity.IsNullOrZero() ? (finalDetail.Price * newQuantity / final.Quantity) : 0;
                resultFinalDetail.Price = price;
                resultFinalDetail.EstimateStructureDetailId = finalDetail.EstimateStructureDetailId;
                resultFinalDetail.DynamicTableRecordId = finalDetail.DynamicTableRecordId;
                result.Entity.FinalDetails.Add(resultFinalDetail);
            }

            return result;
        }
        #endregion
    }
}
