/*
 * Adds computed read-only values to the sales order row model, several of which open a new
 * database context and query it on every read. These cover lead times, pallet counts, customer
 * product references, outbound stock rows and the margin against the linked estimate. A private
 * helper builds pallet balances for each customer and product from the pallet movements of the
 * order's customer and its destinations. The price properties convert between the stored Price and
 * per-unit or per-square-metre figures using the measure unit type, UnitMQ and the product's
 * ConaiWeight, and the PricePerM2 setter writes back into Price. Some display values are scaled by
 * 1000 when the PriceManagement setting equals 1000.
 */
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public partial class SalesOrderRowModel : BaseModel<SalesOrderRow, IGenericTable<ITableField>>
    {
        #region Collections

        /// <summary>
        /// Loads the pallet movements once into query2 and groups them in memory to produce one
        /// model per customer and product. Only the destination-to-customer lookups and the linked
        /// transaction rows are read from the database again.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<PalletMovementModel> _getPalletMovementByCustomerModels()
        {
            using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Destinations linked to the order's customer, so that movements whose subject is
                // a destination are matched as well as those on the customer itself.
                List<int> baseDestinationIds = erpDatabaseContainer.CustomersDestinations.Where(x => !x.IsDeleted && x.CustomerId == OrderModel.Customer.Id).Select(x => x.DestinationId).ToList();

                // A movement qualifies only if the material of its product's group has this
                // product type id, which is read from the settings.
                int palletProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Pallet");

                ObservableCollection<PalletMovementModel> palletMovementModels = new ObservableCollection<PalletMovementModel>();

                List<Expression<Func<PalletMovement, bool>>> whereList = new List<Expression<Func<PalletMovement, bool>>>();
                whereList.Add(x => !x.IsDeleted);
                whereList.Add(x => x.Product.ProductGroup.Material.ProductTypeId == palletProductTypeId);

                // The subject is a table/record pair. The customer id is compared only when
                // TableId is the customers table, and destination ids only when it is the
                // destinations table.
                whereList.Add(x => (x.Subject.TableRecordId == OrderModel.Customer.Id && x.Subject.TableId == PalletMovementModel.CustomersTableId) || (x.Subject.TableId == PalletMovementModel.DestinationsTableId && baseDestinationIds.Contains(x.Subject.TableRecordId)));

                List<string> includes = new List<string>() { "ProductTransaction", "ProductTransaction.Deposit", "ProductTransaction.TransactionType", "Subject" };

                IQueryable<PalletMovement> query = erpDatabaseContainer.PalletMovements;

                foreach (string includeString in includes)
                {
                    // String includes load the transaction, its Deposit and TransactionType, and
                    // Subject in the same query, because the in-memory loops below read them after
                    // materialisation.
                    query = query.Include(includeString);
                }

                foreach (var whereItem in whereList)
                {
                    // Each expression is chained with Where, so all the predicates must hold
                    // together.
                    query = query.Where(whereItem);
                }

                // Enumerating here runs the query once, and all later filtering of query2 is LINQ
                // to Objects.
                ObservableCollection<PalletMovement> query2 = new ObservableCollection<PalletMovement>(query);

                // A transaction with a CustomerId counts for that customer. One with only a
                // DestinationId is resolved to a customer through the destination in the loop
                // below.
                List<int> customerIds = query2.Where(x => x.ProductTransaction.CustomerId != null).Select(x => x.ProductTransaction.CustomerId.Value).Distinct().ToList();
                List<int> destinationIds = query2.Where(x => x.ProductTransaction.CustomerId == null && x.ProductTransaction.DestinationId != null).Select(x => x.ProductTransaction.DestinationId.Value).Distinct().ToList();

                foreach (int destinationId in destinationIds)
                {
                    // FirstOrDefault gives 0 when a destination has no live customer link, so 0
                    // can enter the list and get its own pass.
                    int customerId = erpDatabaseContainer.CustomersDestinations.Where(x => x.DestinationId == destinationId && !x.IsDeleted).Select(x => x.CustomerId).FirstOrDefault();

                    customerIds.Add(customerId);
                }

                // Deduplicates again after merging, because a destination's customer may already
                // be present from direct transactions.
                customerIds = customerIds.Distinct().ToList();

                int customersTableId = PalletMovementModel.CustomersTableId;
                int destinationsTableId = PalletMovementModel.DestinationsTableId;

                foreach (int customerId in customerIds)
                {
                    // Product ids come from all loaded movements, not only this customer's. Pairs
                    // without matching movements are dropped by the check below.
                    List<int> productIds = query2.Select(x => x.ProductId).Distinct().ToList();

                    foreach (int productId in productIds)
                    {
                        List<int> customerDestinationIds = erpDatabaseContainer.CustomersDestinations.Where(x => !x.IsDeleted && x.CustomerId == customerId)
                            .Select(x => x.DestinationId).ToList();

                        // Movements for this pair are sorted by IssueDate, falling back to
                        // DocumentDate when IssueDate is missing, with ties broken by transaction
                        // id.
                        List<PalletMovement> palletMovements = query2.Where(x => x.ProductId == productId)
                            .Where(x => x.Subject.TableRecordId == customerId && x.Subject.TableId == customersTableId || x.Subject.TableId == destinationsTableId && customerDestinationIds.Contains(x.Subject.TableRecordId))
                            .OrderBy(x => x.ProductTransaction.IssueDate == null ? x.ProductTransaction.DocumentDate : x.ProductTransaction.IssueDate.GetValueOrDefault())
                            .ThenBy(x => x.ProductTransaction.Id)
                            .ToList();

                        // Per-pair accumulators that start at zero for every customer and product
                        // combination.
                        decimal balance = 0;
                        decimal outboundQuantity = 0;
                        decimal inboundQuantity = 0;
                        decimal allowedQuantity = 0;

                        foreach (PalletMovement palletMovement in palletMovements)
                        {
                            // A positive quantity counts as inbound, and zero or a negative
                            // quantity counts as outbound. The int cast truncates, so -2.7 adds 2
                            // to outbound.
                            if (palletMovement.Quantity > 0)
                            {
                                inboundQuantity += (int)palletMovement.Quantity;
                            }
                            else
                            {
                                outboundQuantity += Math.Abs((int)palletMovement.Quantity);
                            }

                            // For inbound transaction types on the customer account, this
                            // subtracts the MainQuantity of the first live negative row for the
                            // same product in a transaction linked to this one. DefaultIfEmpty(0)
                            // makes the value 0 when no such row exists.
                            if ((palletMovement.ProductTransaction.TransactionType.AccountTypeId == DynaTransactionTypeModel.CustomerAccountTypeId)
                                && (palletMovement.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId))
                            {
                                allowedQuantity -= erpDatabaseContainer.ProductTransactionRows.Where(x => !x.IsDeleted && x.MainQuantity < 0 && x.ProductId == palletMovement.ProductId && x.ProductTransaction.LinkedProductTransactionId == palletMovement.ProductTransactionId).Select(x => x.MainQuantity).DefaultIfEmpty(0).First();
                            }
                        }

                        // A pair is emitted whenever any non-zero inbound or outbound quantity was
                        // summed. For example, 10 in and 4 out passes, while a pair whose
                        // movements all truncate to 0 does not.
                        if ((balance + outboundQuantity - inboundQuantity) > 0 || outboundQuantity > 0 || inboundQuantity > 0)
                        {
                            // A new, unattached PalletMovement carries only the product. The
                            // customer and balance go on the model.
                            PalletMovementModel palletMovementModel = new PalletMovementModel(new PalletMovement());
                            palletMovementModel.Entity.ProductId = productId;
                            palletMovementModel.CustomerId = customerId;

                            // The balance is inbound minus outbound: 10 in and 4 out gives 6, and
                            // 3 in and 5 out gives -2.
                            palletMovementModel.Balance = (int)(balance + inboundQuantity - outboundQuantity);

                            palletMovementModels.Add(palletMovementModel);
                        }
                    }
                }

                return palletMovementModels;
            }
        }

        #endregion Collections

        #region Properties

        public bool? HasLeadTimeWarningError { set; get; }

        /// <summary>
        /// The days the row takes from production to delivery: the customer's lead time, that of
        /// the product's group and the lead time of the row's first delivery (its destination's
        /// delays).
        /// </summary>
        public int LeadTimes
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var customerId = CustomerId;
                    // The ?? 0 covers both a customer that is not found and a null LeadTime.
                    var customerLeadTime = dbContext.Customers.Where(x => x.Id == customerId).Select(x => x.LeadTime).FirstOrDefault() ?? 0;
                    // Casting to int? lets a missing product yield null, which then becomes 0.
                    var productGroupLeadTime = dbContext.Products.Where(x => x.Id == Entity.ProductId).Select(x => (int?)x.ProductGroup.LeadTime).FirstOrDefault() ?? 0;
                    // For example, a customer lead time of 5, a group lead time of 3 and a first
                    // delivery lead time of 2 give 10. A row with no live delivery adds 0 for the
                    // delivery.
                    return customerLeadTime + productGroupLeadTime + (int)(FirstDelivery?.Entity.LeadTime ?? 0);
                }
            }
        }


        public int PalletNumber
        {
            get
            {
                using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Without a loaded order there is no customer to match, so the result is 0.
                    if (Entity.Order != null)
                    {
                        // A customer-specific palletization takes precedence over the BOM's
                        // quantity per pallet.
                        CustomerPalletization customerPalletization = erpDatabaseContainer.CustomerPalletizations.Where(x => !x.IsDeleted && x.ProductId == Entity.ProductId && x.CustomerId == Entity.Order.CustomerId).FirstOrDefault();

                        if (customerPalletization != null)
                        {
                            // Ceiling counts a partial pallet as a whole one: 250 pieces at 100
                            // per pallet gives 3.
                            return (int)Math.Ceiling(Entity.Quantity / customerPalletization.QuantityPerPallet);
                        }
                        else if (BomModel != null && BomModel.QuantityPerPallet != 0)
                        {
                            // The BOM fallback is used only when its QuantityPerPallet is
                            // non-zero.
                            return (int)Math.Ceiling(Entity.Quantity / BomModel.QuantityPerPallet);
                        }
                    }

                    return 0;
                }
            }
        }
        public string RowNumber
        {
            // Stored zero-based and shown one-based, padded to two digits: 0 displays as "01" and
            // 11 as "12".
            get => (Entity.RowNumber + 1).ToString().PadLeft(2, '0');
            set
            {
                int temp;
                // Non-numeric input is ignored without notification, and "05" stores 4.
                if (int.TryParse(value, out temp))
                {
                    Entity.RowNumber = temp - 1;
                    NotifyPropertyChanged("RowNumber");
                }
            }
        }

        /// <summary>
        /// Each read wraps every non-deleted delivery in a new DeliveryModel.
        /// </summary>
        public List<DeliveryModel> Deliveries => Entity.Deliveries.Where(x => !x.IsDeleted).ToList().Select(x => new DeliveryModel(x)).ToList();
        /// <summary>
        /// The earliest shipping date wins, and the value is null when there are no live
        /// deliveries.
        /// </summary>
        public DeliveryModel FirstDelivery => Deliveries.OrderBy(x => x.ShippingDate).FirstOrDefault();
        public Dictionary<decimal?, DateTime?> OutboundProductTransactionRows
        {
            get
            {
                // Maps each live row's MainQuantity to its transaction's DocumentDate. Rows with
                // equal quantities share a key, so the indexer keeps only the last one visited.
                Dictionary<decimal?, DateTime?> result = new Dictionary<decimal?, DateTime?>();
                List<Delivery> salesOrderRowDeliveries = Entity.Deliveries.Where(x => !x.IsDeleted).ToList();

                using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {

                    foreach (Delivery salesOrderRowDelivery in salesOrderRowDeliveries)
                    {
                        //Aggiunta alla collection le righe di magazzino e la data documento
                        salesOrderRowDelivery.ProductTransactionRows.Where(x => !x.IsDeleted).ToList().ForEach(x =>
                        {
                            // Each stock row's transaction is looked up with a separate query in
                            // this context.
                            ProductTransaction productTransaction = erpDatabaseContainer.ProductTransactions.FirstOrDefault(y => y.Id == x.ProductTransactionId);
                            result[x.MainQuantity] = productTransaction.DocumentDate;
                        });
                    }
                }

                return result;
            }
        }
        /// <summary>
        /// Non-deleted charges are wrapped in new models on every read.
        /// </summary>
        public List<ChargeModel> ChargeModels => Entity.Charges.Where(x=>!x.IsDeleted).ToList().Select(x=>new ChargeModel(x)).ToList();

        /// <summary>
        /// Una stringa con la marginalità espressa in percentuale
        /// </summary>
        public string MarginalityString
        {
            // N0 rounds to a whole number, so 12.6 shows as "13%".
            get => $"{Marginality:N0}" + "%";

        }
        /// <summary>
        /// La marginalità espressa in percentuale
        /// </summary>
        public decimal Marginality
        {
            get
            {
                // Only rows linked to an estimate have a margin, and all other rows get 0.
                if (!Entity.EstimateId.IsNullOrZero())
                {
                    using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The query is read-only, so tracking and lazy loading are off and related
                        // data comes only through Include.
                        erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;

                        // Only estimate details whose cost code is in this list contribute to the
                        // estimate cost.
                        List<string> codes = new List<string>() { CostsEnum.DISC1.ToString(), CostsEnum.DISC2.ToString(), CostsEnum.SLSCMM.ToString(), CostsEnum.CARTA.ToString(), CostsEnum.AGGCARTA.ToString(), CostsEnum.CRT.ToString(), CostsEnum.CRTINO.ToString(), CostsEnum.AMMAVV.ToString(), CostsEnum.AMMPROD.ToString(), CostsEnum.VARAVV.ToString(), CostsEnum.VARPROD.ToString(), CostsEnum.FIXAVV.ToString(), CostsEnum.FIXPROD.ToString(), CostsEnum.TRSP.ToString(), CostsEnum.MATMAC.ToString(), CostsEnum.COMM.ToString() };

                        // Grouping by structure detail and taking the first Price counts each
                        // structure line once, even when it has several details.
                        var groupedValues = erpDatabaseContainer.EstimateDetails
                            .Include("EstimateStructureDetail")
                            .Include("EstimateStructureDetail.FatherEstimateStructureDetail")
                            .Where(x => !x.IsDeleted && x.EstimateId == Entity.EstimateId && x.EstimateStructureDetail.CostId != null && codes.Contains(x.EstimateStructureDetail.Cost.Code))
                            .AsNoTracking()
                            .GroupBy(x => x.EstimateStructureDetailId)
                            .Select(x => new { Price = x.FirstOrDefault().Price });

                        if (groupedValues.Any())
                        {
                            decimal estimatePrice = groupedValues.Sum(x => x.Price);

                            if (estimatePrice != 0 && ConfirmationPrice != 0)
                            {
                                // The estimate total is spread over the estimate quantity and
                                // compared with the confirmation price. A price of 10, a total of
                                // 800 and a quantity of 100 give a unit cost of 8 and (10 - 8) /
                                // 10 * 100 = 20.
                                return ((ConfirmationPrice - (estimatePrice / Entity.Estimate.Quantity)) / ConfirmationPrice) * 100;
                            }
                        }
                    }

                }

                return 0;

            }
        }
        /// <summary>
        /// Turns the percentage back into an amount per unit: 20% of 10 gives 2.
        /// </summary>
        public decimal MarginalityValue => Marginality * ConfirmationPrice / 100;
        /// <summary>
        /// Gives 0 when the quote row is not loaded.
        /// </summary>
        public decimal QuoteRowPrice => Entity.QuoteRow?.Price ?? 0;
        public string QuoteRowFullName
        {
            get
            {
                if (Entity.QuoteRowId != null)
                {
                    // A QuoteRowModel is built only to reuse its FullName.
                    return new QuoteRowModel(Entity.QuoteRow).FullName;
                }

                return string.Empty;
            }
        }

        public string ProductCustomerReference
        {
            get
            {
                // The product id is cast to int? to use IsNullOrZero, so a product of 0 skips the
                // query.
                if (!((int?)Entity.ProductId).IsNullOrZero())
                {
                    using (ErpDatabaseContainer erpDatabaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The match uses the customer of the loaded Entity.Order together with the
                        // row's product.
                        ProductCustomerReference productCustomerReference = erpDatabaseContext.ProductCustomerReferences.Where(x => x.CustomerId == Entity.Order.CustomerId && x.ProductId == Entity.ProductId && !x.IsDeleted).FirstOrDefault();

                        if (productCustomerReference != null)
                        {
                            return productCustomerReference.Reference;

                        }
                    }
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Prezzo al kg, o lt, o kwh
        /// </summary>
        public decimal PricePerUnit
        {
            get
            {
                // A missing unit or a zero quantity yields 0, and so does any unit type other than
                // 0, 4 or 7.
                if (MeasureUnit != null && Quantity != 0)
                {
                    switch (MeasureUnit.Type)
                    {
                        case 0: //unità
                            return Price;

                        case 4: //mq
                            // Quantity cancels out, so this equals UnitMQ * Price: 0.5 and 4 give
                            // 2.
                            return Quantity * UnitMQ * Price / Quantity;

                        case 7: //kg
                            // Quantity cancels out, so this equals ConaiWeight / 1000 * Price: 250
                            // and 4 give 1. A missing product gives 0.
                            return Quantity * (Product?.ConaiWeight ?? 0) / 1000 * Price / Quantity;

                        default:
                            break;
                    }
                }


                return 0;
            }
        }

        /// <summary>
        /// Prezzo al metro quadro
        /// </summary>
        public decimal PricePerM2
        {
            get
            {
                if (UnitMQ != 0 && Quantity != 0)
                {
                    // Quantity cancels out, leaving PricePerUnit / UnitMQ: 2 and 0.5 give 4.
                    return Quantity * PricePerUnit / (Quantity * UnitMQ);
                }

                return 0;
            }
            set
            {
                if (MeasureUnit != null && Quantity != 0)
                {
                    // temp is UnitMQ * value, the amount per unit at the given square-metre price.
                    decimal temp = Quantity * UnitMQ * value / Quantity;

                    switch (MeasureUnit.Type)
                    {
                        case 0: //unità
                            // With value 4 and UnitMQ 0.5, Price becomes 2, and the getter gives
                            // back 4.
                            Price = temp;
                            break;

                        case 4: //mq           
                            // Price is the square-metre price itself, so the getter's UnitMQ *
                            // Price / UnitMQ returns value.
                            Price = value;
                            break;

                        case 7: //kg
                            // Requires a non-zero weight. With value 4, UnitMQ 0.5 and weight 250,
                            // Price becomes 2 * 1000 / 250 = 8, which the getter turns back into
                            // 4.
                            if ((Product?.ConaiWeight ?? 0) != 0)
                                Price = temp * 1000 / (Product?.ConaiWeight ?? 0);
                            break;

                        default:
                            break;
                    }
                }


                // The notification is raised even when the unit was missing or unhandled and Price
                // was left unchanged.
                NotifyPropertyChanged("PricePerM2");
            }
        }

        public int MeasureUnitId
        {
            get => Entity.MeasureUnitId;
            set
            {
                Entity.MeasureUnitId = value;
                // The unit type decides the PricePerM2 conversion, so that property and the unit
                // are refreshed together.
                NotifyPropertyChanged("PricePerM2");
                NotifyPropertyChanged("MeasureUnit");
                NotifyPropertyChanged("MeasureUnitId");

            }
        }

        public string PriceString
        {
            get
            {
                int priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                // With the setting at 1000 the price is shown multiplied by 1000, so 0.0125
                // displays as "12.50". Any other value shows the stored price with two decimals.
                if (priceManagement == 1000)
                    return $"{Entity.Price * 1000:N2}";
                else
                    return $"{Entity.Price:N2}";
            }
        }
        public decimal ConfirmationPriceFormatted
        {
            get
            {
                int priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                // Uses the same setting and scaling as PriceString, applied to the confirmation
                // price.
                if (priceManagement == 1000)
                    return ConfirmationPrice * 1000;
                else
                    return ConfirmationPrice;
            }
        }
        public decimal PriceFormatted
        {
            get
            {
                int priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");
                // Uses the same scaling as PriceString, but returns a decimal instead of formatted
                // text.
                if (priceManagement == 1000)
                    return Entity.Price * 1000;
                else
                    return Entity.Price;
            }
        }

        /// <summary>
        /// Imposta la stringa degli sconti
        /// </summary>
        public string DiscountString
        {
            get
            {
                // Gives an empty string when both discounts are zero. Otherwise both are shown, so
                // 10 and 0 give "10.00% + 0.00%".
                if (Entity.Discount1 == 0 && Entity.Discount2 == 0)
                    return "";
                else
                    return string.Format("{0:N2}% + {1:N2}%", Entity.Discount1, Entity.Discount2);
            }
        }

        #endregion Properties
    }
}
