/*
 * Turns selected requirements into supplier purchase orders, and checks whether a single
 * requirement can be ordered. There are two creation paths. CreatePurchaseOrders works from loaded
 * requirement models and makes one order per supplier. CreateOrQueuePurchaseOrders either appends
 * requirement ids to an existing order or hands them to _createPurchaseOrders, which groups them
 * by supplier, subcontracting and series. Both creation paths resolve a deposit from application
 * settings, build orders and rows in the caller's dbContext, call SaveChanges once and only then
 * recalculate order sheets for each saved row, while CanCreatePurchaseOrder opens its own context
 * to apply the quote, status and supplier checks.
 */
namespace ERP.Core.Models
{
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.Data;
    using global::System.Data.Entity;
    using global::System.Data.Entity.Migrations;
    using global::System.Linq;
    using ERP.Core.Components;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Utilities.MathExtensions;
    using ERP.Core.ViewModels;
    using System;

    public partial class RequirementModel : BaseModel<Requirement, IGenericTable<ITableField>>
    {
        #region Public Methods and Operators

        /// <summary>
        /// Built anew on each access from a single setting, so it only ever holds the
        /// opened-request status id; CanCreatePurchaseOrder uses it to require that a requirement
        /// is still open.
        /// </summary>
        public static List<int> AvailableStatus => new List<int> { AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:OpenedRequest") };

        #endregion


        #region Methods

        /// <summary>
        /// Crea uno o più ordini di acquisto a fornitori, a partire da fabbisogni
        /// </summary>
        /// <param name="checkedModels">Lista di fabbisogni</param>
        /// <param name="dbContext">dbContext padre</param>
        public static List<int> CreatePurchaseOrders(ObservableCollection<RequirementModel> checkedModels,
                                          ErpDatabaseContainer dbContext)
        {
            // Collects every order built in the loop so their ids can be returned after the single
            // SaveChanges below.
            var purchaseOrders = new List<PurchaseOrder>();
            // Any exception in the whole procedure is swallowed and reported as an empty id list.
            // This includes First finding no product or production order row, or no default order
            // status existing.
            try
            {
                string purchaseOrdersMessage = "";
                Deposit deposit = null;
                // A missing or empty deposit code, or a code matching no deposit, ends the method
                // with an empty list before any order is built, since every order needs DepositId.
                var depositCode = AppSettings.GetValue("DepositInformations.PurchaseOrdersDepositCode");
                if (depositCode != null && depositCode != "")
                {
                    deposit = dbContext.Deposits.Where(x => x.Code == depositCode).FirstOrDefault();
                    if (deposit == null) return new List<int>();
                }
                else return new List<int>();

                // When no counter named PurchaseOrders exists the orders are still created, but
                // with an empty document number and counter id 0.
                var counterModel = CountersViewModel.GetCounter("PurchaseOrders", dbContext);

                // Requirements without a supplier are left out here and are therefore never
                // ordered; each remaining supplier gets one order.
                var suppliers = new ObservableCollection<Supplier>(checkedModels.Where(x => x.Entity.SupplierId != null).Select(x => x.Entity.Supplier).Distinct());

                // The default, non-deleted purchase order status is read once and shared by every
                // order created in this call.
                var purchaseOrderStatus = dbContext.PurchaseOrderStatuses.FirstOrDefault(x => x.IsDeleted == false && x.IsDefault).Id;
                foreach (var supplier in suppliers)
                {
                    // All selected requirements of this supplier become rows of the same order,
                    // whatever their series or subcontracting.
                    var rowsBySupplier = new ObservableCollection<RequirementModel>(checkedModels.Where(x => x.Entity.SupplierId == supplier.Id));

                    string documentNumber = string.Empty;
                    int counterId = 0;
                    if (counterModel != null)
                    {
                        // Each order takes its own next code from the counter, so two suppliers
                        // produce two document numbers.
                        documentNumber = counterModel.GetNextAvailableCodeAndId(out counterId, null, null);
                    }

                    // Header values come from the supplier: payment method and currency fall back
                    // to 0 when unset, and Discount1 copies the supplier's Discount2. The exchange
                    // rate is the last non-deleted rate returned for that currency in query order,
                    // or zero when there is none. The reason is the subcontracting one as soon as
                    // any row carries a subcontractor work id.
                    var purchaseOrder = new PurchaseOrder
                    {
                        DocumentNumber = documentNumber,
                        DocumentNumberCounterId = counterId,
                        DocumentDate = DateTime.Now.Date,
                        SupplierId = supplier.Id,
                        PaymentMethodId = supplier.PaymentMethodId.GetValueOrDefault(),
                        DeadlineId = supplier.DeadlineId,
                        CarriageTypeId = supplier.CarriageTypeId,
                        TransportTypeId = supplier.TransportTypeId,
                        Price = decimal.Zero,
                        DepositId = deposit.Id,
                        CurrencyId = supplier.CurrencyId.GetValueOrDefault(),
                        ExchangeRateValue = dbContext.ExchangeRates.Where(x => x.CurrencyId == supplier.CurrencyId && x.IsDeleted == false).Count() != 0 ? dbContext.ExchangeRates.Where(x => x.CurrencyId == supplier.CurrencyId && x.IsDeleted == false).ToList().Last().ExchangeRateValue : decimal.Zero,
                        Discount1 = supplier.Discount2.GetValueOrDefault(),
                        Discount2 = decimal.Zero,
                        UserId = SessionHandler.CurrentSession?.UserId,
                        StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed"),
                        PurchaseOrderStatusId = purchaseOrderStatus,
                        PurchaseOrderReasonId = rowsBySupplier.Any(x => !x.Entity.SubcontractorWorkId.IsNullOrZero()) ? PurchaseOrderModel.GetDefaultPurchaseOrderReason(true)
                                                                                  : PurchaseOrderModel.GetDefaultPurchaseOrderReason(false)
                    };
                    // Incremented before use, so row numbers start at 1 and follow the order of
                    // the requirements in the collection.
                    int index = 0;
                    foreach (var rowModel in rowsBySupplier)
                    {
                        index++;
                        // Description2 is copied only for scored requirements or when the
                        // product's material is of the finished-good type; otherwise it is left
                        // empty.
                        var productType = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                        // Both lookups use First, so a requirement whose product or production
                        // order row no longer exists raises an exception and the catch returns an
                        // empty list.
                        var row = dbContext.Products.Include("ProductGroup.Material").Where(x => x.Id == rowModel.Entity.ProductId).First();
                        var prodRow = dbContext.ProductionOrderRows.Where(x => x.Id == rowModel.Entity.ProductionOrderRowId).First();
                        // Quantities, units and values come from the requirement, and descriptive
                        // data from the product. Without a requirement delivery date, the date is
                        // today plus the supplier lead time: a lead time of 10 days on the 1st
                        // gives the 11th. Row discounts are looked up per product category and
                        // supplier and are 0 when the product has no category.
                        var purchaseOrderRow = new PurchaseOrderRow
                        {
                            PurchaseOrder = purchaseOrder,
                            RequirementId = rowModel.Entity.Id,
                            RowNumber = index,
                            PreExpensePerUnit = rowModel.Entity.PreExpensePerUnit,
                            ProductId = rowModel.Entity.ProductId,
                            ProductCategoryId = row.ProductCategoryId,
                            Description1 = row.Description1,
                            Description2 = rowModel.Entity.IsScored || row.ProductGroup.Material.ProductTypeId == productType ? row.Description2 : string.Empty,
                            Description3 = row.Description3,
                            Dimension1 = row.Dimension1.GetValueOrDefault(),
                            Dimension2 = row.Dimension2.GetValueOrDefault(),
                            Dimension3 = row.Dimension3.GetValueOrDefault(),
                            Grammage = row.Grammage.GetValueOrDefault(),
                            MainQuantity = rowModel.Entity.MainQuantity,
                            MainMeasureUnitId = rowModel.Entity.MainMeasureUnitId.GetValueOrDefault(),
                            AlternativeQuantity = rowModel.Entity.AlternativeQuantity,
                            AlternativeMeasureUnitId = rowModel.Entity.AlternativeMeasureUnitId,
                            InvoiceQuantity = rowModel.Entity.InvoiceQuantity,
                            InvoiceMeasureUnitId = rowModel.Entity.InvoiceMeasureUnitId,
                            ValuePerUnit = rowModel.Entity.ValuePerUnit.GetValueOrDefault(),
                            InvoiceValuePerUnit = rowModel.Entity.InvoiceValuePerUnit.GetValueOrDefault(),
                            DeliveryDate = rowModel.Entity.DeliveryDate ?? (DateTime.Today.AddDays(supplier?.LeadTime.GetValueOrDefault() ?? 0)),
                            Discount1 = row.ProductCategoryId == null ? 0 : ProductCategoryDiscountModel.GetSupplierRowDiscount1(row.ProductCategoryId.Value, supplier.Id),
                            Discount2 = row.ProductCategoryId == null ? 0 : ProductCategoryDiscountModel.GetSupplierRowDiscount2(row.ProductCategoryId.Value, supplier.Id),
                            SubcontractorWorkId = rowModel.Entity.SubcontractorWorkId,
                            IsClosed = false,
                            PlantId = rowModel.Entity.PlantId,
                            VatId = row.VatId,
                            PurchaseReferenceDate = rowModel.Entity.PurchaseReferenceDate,
                            PurchaseReferenceRow = rowModel.Entity.PurchaseReferenceRow,
                            PurchaseReference = rowModel.Entity.PurchaseReference,
                        };
                        //Stampi e cliché non hanno un concetto di produzione interno, pertanto non va associato loro il lotto produzione
                        List<int> productTypeToSkip = new List<int>() { AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter"), AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche") };
                        if (!productTypeToSkip.Contains(row.ProductGroup.Material.ProductTypeId))
                        {
                            purchaseOrderRow.ProductionOrderRowId = rowModel.Entity.ProductionOrderRowId;
                        }

                        // Certification and declaration are set only when the production order row
                        // has one. The supplier's own value then takes precedence, and the
                        // production row's value is used only when the supplier has none.
                        if (!prodRow.CertificationId.IsNullOrZero())
                        {
                            purchaseOrderRow.CertificationId = supplier.CertificationId.IsNullOrZero() ? prodRow.CertificationId : supplier.CertificationId;
                        }
                        if (!prodRow.DeclarationId.IsNullOrZero())
                        {
                            purchaseOrderRow.DeclarationId = supplier.DeclarationId.IsNullOrZero() ? prodRow.DeclarationId.GetValueOrDefault() : supplier.DeclarationId.GetValueOrDefault();
                        }

                        // Prefers the default non-deleted delivery mode, then any non-deleted one;
                        // with no delivery modes at all the id stays 0.
                        int deliveryId = dbContext.DeliveryModes.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                        if(deliveryId == 0)
                        {
                            deliveryId = dbContext.DeliveryModes.Where(x => !x.IsDeleted).Select(x => x.Id).FirstOrDefault();
                        }
                        // Every row gets exactly one arrival for its whole main quantity, dated on
                        // the requirement delivery date, or on the current time when that is
                        // missing.
                        var arrival = new Arrival
                        {
                            Sequence = 0,
                            DeliveryModeId = deliveryId,
                            ShippingQuantity = rowModel.Entity.MainQuantity,
                            ShippingDate = rowModel.Entity.DeliveryDate ?? DateTime.Now,
                            OriginalDate = rowModel.Entity.DeliveryDate ?? DateTime.Now,
                        };
                        purchaseOrderRow.Arrivals.Add(arrival);
                        // The requirement is marked accepted before the orders are saved; user 1
                        // is used when no session is active.
                        SetRequirementState(rowModel.Entity.Id, AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest"), SessionHandler.CurrentSession?.UserId ?? 1);
                        // AddOrUpdate attaches the requirement entity to this context, so the
                        // SaveChanges below writes it together with the new orders.
                        dbContext.Set<Requirement>().AddOrUpdate(rowModel.Entity);
                        purchaseOrder.PurchaseOrderRows.Add(purchaseOrderRow);
                    }
                    purchaseOrdersMessage = purchaseOrdersMessage + purchaseOrder.DocumentNumber + " - ";
                    dbContext.Set<PurchaseOrder>().AddOrUpdate(purchaseOrder);

                    purchaseOrders.Add(purchaseOrder);
                }

                // A single SaveChanges persists the orders, rows, arrivals and requirements queued
                // in this context and fills in their generated ids.
                dbContext.SaveChanges();

                // Order sheets are recalculated only after saving, row by row, so each row already
                // carries its generated id.
                foreach (var po in purchaseOrders)
                {
                    foreach (var por in po.PurchaseOrderRows)
                    {
                        //Ricalcolo i fogli per assicurarmi di avere l'ordinamento ed altri valori corretti
                        PurchaseOrderRowModel.WriteOrderSheets(por, dbContext, false);
                    }
                }

                // Ids are read after SaveChanges, so they are the database-generated keys of the
                // new orders.
                return purchaseOrders.Select(x => x.Id).ToList();
            }
            catch(Exception)
            {
                return new List<int>();
            }

        }



        /// <summary>
        /// Verifica se per un fabbisogno è possibile creare un ordine di acquisto
        /// </summary>
        /// <param name="requirementId">Id del fabbisogno per cui verificare</param>
        /// <returns>true se è possibile creare l'ordine di acquisto</returns>
        public static bool CanCreatePurchaseOrder(int requirementId)
        {
            // Uses its own context on the selected connection string, independent of any caller's
            // context, and disposes it before returning.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {

                // When the requirement has been quoted, at least one of its non-deleted quote rows
                // must have a closing code whose result is the positive one. Requirements that
                // were never quoted skip this check.
                var requirementsQuotesRow = dbContext.PurchaseQuoteRows.Any(x => x.IsDeleted == false && x.RequirementId == requirementId);

                if (requirementsQuotesRow == true)
                {
                    var exist_quote_row = dbContext.PurchaseQuoteRows.Any(x => x.IsDeleted == false && x.RequirementId == requirementId && x.ClosingCode.ResultId == ClosingCodeModel.PositiveClosingCodeId);

                    if (exist_quote_row == false)
                        return false;
                }
                Requirement requirement;
                // These two customized installations also load the production order row and the
                // supplier, to check certification for corrugated sheets and finished goods.
                if(CustomizedCode.IsVellalor() || CustomizedCode.IsDrabeRia())
                {
                    requirement = dbContext.Requirements.Where(x => x.Id == requirementId).Include("ProductionOrderRow").Include("Supplier").First();

                    // A requirement flagged as subcontractor work but lacking the work id can
                    // never be ordered.
                    if(requirement.IsSubcontractorWork && requirement.SubcontractorWorkId.IsNullOrZero())
                    {
                        return false;
                    }

                    // For corrugated sheets and finished goods the answer is final here: beyond
                    // the general conditions, a certified production order row requires a supplier
                    // that has a certification id. Other product types fall through to the general
                    // check below.
                    if (ProductModel.IsCorrugatedSheet(requirement.ProductId, dbContext) || ProductModel.IsFinishedGood(requirement.ProductId, dbContext))
                    {
                        return !requirement.IsDeleted && requirement.SupplierId != null
                                                       && AvailableStatus.Contains(requirement.StatusId)
                                                       && requirement.CanBePurchased
                                                       && (!requirement.ProductionOrderRow.CertificationId.HasValue || requirement.Supplier.CertificationId.HasValue);
                    }

                }
                // Reloaded without includes; First throws if the id does not exist, and this
                // method has no catch.
                requirement = dbContext.Requirements.Where(x => x.Id == requirementId).First();

                if(requirement.IsSubcontractorWork && requirement.SubcontractorWorkId.IsNullOrZero())
                {
                    return false;
                }

                // One customized installation also requires a non-zero invoice value per unit.
                if(CustomizedCode.IsObnora() && requirement.InvoiceValuePerUnit.IsNullOrZero())
                {
                    return false;
                }

                // General rule: the requirement is not deleted, has a supplier, still has the
                // opened-request status and is flagged as purchasable.
                return !requirement.IsDeleted && requirement.SupplierId != null
                                               && AvailableStatus.Contains(requirement.StatusId)
                                               && requirement.CanBePurchased;


            }
        }

        /// <summary>
        /// A purchase order id that is neither null nor zero means the requirements are appended as
        /// rows to that existing order; otherwise new orders are created. Either way the result is
        /// a list of ids.
        /// </summary>
        public static List<int> CreateOrQueuePurchaseOrders(List<int> checkedIds, ErpDatabaseContainer dbContext, int? purchaseOrderId = null)
        {
            if (!purchaseOrderId.IsNullOrZero())
            {
                return _queuePurchaseOrderRows(purchaseOrderId.Value, checkedIds, dbContext);
            }
            else
            {
                return _createPurchaseOrders(checkedIds,dbContext);
            }
        }

        /// <summary>
        /// Each failed precondition ends in an empty list: no counter, an empty or unknown deposit
        /// code, any requirement without a supplier, or nothing saved. Exceptions are not caught
        /// here and reach the caller.
        /// </summary>
        private static List<int> _createPurchaseOrders(List<int> checkedIds, ErpDatabaseContainer dbContext)
        {

            var purchaseOrders = new List<PurchaseOrder>();

            var counterModel = CountersViewModel.GetCounter("PurchaseOrders", dbContext);
            if (counterModel != null)
            {
                var depositCode = AppSettings.GetValue("DepositInformations.PurchaseOrdersDepositCode");
                if (!string.IsNullOrEmpty(depositCode))
                {
                    var deposit = dbContext.Deposits.Where(x => x.Code == depositCode).FirstOrDefault();
                    if (deposit != null)
                    {
                        var requirements = dbContext.Requirements.Where(x => checkedIds.Contains(x.Id)).ToList();
                        // A single requirement without a supplier cancels the whole batch before
                        // any order is built.
                        if (!requirements.Any(x => x.SupplierId == null))
                        {
                            // One order is built per supplier, subcontracting flag and series,
                            // with a missing series counted as 0. For example, three requirements
                            // for supplier 5 give three separate orders: one with no series, one
                            // with a subcontractor work id, and one in series 2.
                            var groupedBySupplierAndSubcontractorIdBySeries = requirements.GroupBy(x => new { SupplierId = x.SupplierId.Value, HasSubcontractorWorkId = !x.SubcontractorWorkId.IsNullOrZero(), SeriesId = x.SeriesId.GetValueOrDefault() }).ToList();
                            var purchaseOrderStatus = dbContext.PurchaseOrderStatuses.FirstOrDefault(x => x.IsDeleted == false && x.IsDefault).Id;
                            foreach (var group in groupedBySupplierAndSubcontractorIdBySeries)
                            {
                                var supplierId = group.Key.SupplierId;
                                Supplier supplier = dbContext.Suppliers.Where(x => x.Id == supplierId).First();

                                // A series with a non-deleted deposit of its own redirects the
                                // order there. Because deposit is declared outside the loop, the
                                // replacement stays in effect for the groups processed after this
                                // one.
                                if (group.Key.SeriesId != 0)
                                {
                                    int seriesId = group.Key.SeriesId;
                                    var selectedDeposit = dbContext.Deposits.Where(x => x.SeriesId == seriesId && x.IsDeleted == false).FirstOrDefault();
                                    if (selectedDeposit != null)
                                    {
                                        deposit = selectedDeposit;
                                    }
                                }

                                // Unlike CreatePurchaseOrders, the exchange rate is the most
                                // recent by date and defaults to 1 when the currency has no rate.
                                // The document number is not set here but by GetCounter.
                                var purchaseOrder = new PurchaseOrder
                                {
                                    DocumentDate = DateTime.Now.Date,
                                    SupplierId = supplierId,
                                    PaymentMethodId = supplier.PaymentMethodId.GetValueOrDefault(),
                                    DeadlineId = supplier.DeadlineId,
                                    CarriageTypeId = supplier.CarriageTypeId,
                                    TransportTypeId = supplier.TransportTypeId,
                                    DepositId = deposit.Id,
                                    SeriesId = group.Key.SeriesId == 0 ? null : (int?)group.Key.SeriesId,
                                    CurrencyId = supplier.CurrencyId.GetValueOrDefault(),
                                    ExchangeRateValue = dbContext.ExchangeRates.Where(x => x.CurrencyId == supplier.CurrencyId && x.IsDeleted == false).OrderByDescending(x => x.Date).Select(x=>x.ExchangeRateValue).DefaultIfEmpty(1).FirstOrDefault(),
                                    Discount1 = supplier.Discount2 ?? 0,
                                    Discount2 = decimal.Zero,
                                    UserId = SessionHandler.CurrentSession?.UserId,
                                    StateId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductTransactionStates:Printed"),
                                    Price = decimal.Zero,
                                    PurchaseOrderStatusId = purchaseOrderStatus,
                                    PurchaseOrderReasonId = PurchaseOrderModel.GetDefaultPurchaseOrderReason(group.Key.HasSubcontractorWorkId)
                                };

                                // When the counter cannot be assigned, the user gets an error
                                // notification and the method returns an empty list. Nothing has
                                // been saved by this method at that point, though orders built for
                                // earlier groups are already added to the context.
                                bool resultCounter = GetCounter(purchaseOrder);
                                if (resultCounter == false)
                                {
                                    ERP.Domain.Components.NotificationAlert.NotificationAlertManager.Send(ERP.Core.Properties.Resources.Default_Messages_SaveError_Snackbar, string.Empty, global::Notification.Wpf.NotificationType.Error);
                                    return new List<int>();
                                }

                                // Row numbers start at 1 within each order and follow the grouped
                                // order of the requirements.
                                int index = 1;
                                foreach(var requirement in group.ToList())
                                {
                                    purchaseOrder.PurchaseOrderRows.Add(_buildPurchaseOrderRowFromRequirement(supplier, requirement, index, dbContext));
                                    index++;
                                }

                                dbContext.PurchaseOrders.Add(purchaseOrder);
                                purchaseOrders.Add(purchaseOrder);
                            }

                            // SaveChanges returns the number of entries written; requirement
                            // states, order sheets and the purge step run only when something was
                            // saved.
                            var numberOfRows = dbContext.SaveChanges();
                            if (numberOfRows > 0)
                            {
                                // Here the state change to accepted comes after saving, with user
                                // 1 when no session is active.
                                foreach (var requirement in requirements.ToList())
                                {
                                    SetRequirementState(requirement.Id, AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:AcceptedRequest"), SessionHandler.CurrentSession?.UserId ?? 1);
                                }
                                foreach (var po in purchaseOrders)
                                {
                                    foreach (var por in po.PurchaseOrderRows)
                                    {

                                        //Ricalcolo i fogli per assicurarmi di avere l'ordinamento ed altri valori corretti
                                        PurchaseOrderRowModel.WriteOrderSheets(por, dbContext, false);

                                        // One customized installation also purges the purchase
                                        // request linked to each saved row.
                                        if (CustomizedCode.IsVellalor())
                                        {
                                            _purgePurchaseRequest(por, dbContext);
                                        }
                                    }

                                }
                                return purchaseOrders.Select(x => x.Id).ToList();
                            }
                        }
                    }
                }
            }
            return new List<int>();
        }


        #endregion
    }
}
