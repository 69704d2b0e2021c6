#region Using Directives

using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Core.Components;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using Newtonsoft.Json.Linq;

#endregion

namespace ERP.Core.Models
{
    public class DynaOutboundProductTransactionRowValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        #region Constructors

        public DynaOutboundProductTransactionRowValidator()
        {                              
            #region RuleFor   

            RuleFor((productTransactionRowModel) => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                #region ShouldDocumentRowHaveSameSalesOrderAsPreviousRow
                // Only new rows are checked. Rows already saved are not checked again against the
                // first row, even when their delivery has changed.
                if (productTransactionRowModel.Entity.IsNew)
                {
                    // A row without a delivery, or a document without a customer, has no order to
                    // compare with, so the rule does not apply.
                    if(productTransactionRowModel.Entity.DeliveryId .IsNullOrZero() || productTransactionRowModel.Entity.ProductTransaction.CustomerId.IsNullOrZero()) return;

                    using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    using (CustomerModel customerModel = new CustomerModel(productTransactionRowModel.Entity.ProductTransaction.CustomerId ?? 0, dataContext))
                    {
                        // First() throws when the document's transaction type id has no match in
                        // the database. The type must exist before this validator runs.
                        using (DynaTransactionTypeModel transactionTypeModel = new DynaTransactionTypeModel(dataContext.TransactionTypes.AsNoTracking().Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId).First()))
                        {
                            if (transactionTypeModel.IsAccountTypeIdCustomer )
                            {
                                // Customers with no admission rule accept rows from any order, so
                                // nothing more is read from the database.
                                if ( customerModel.IsOrderAdmissionIdNoRules) return;
                                // The first row that is not deleted is the reference for the whole
                                // document. The list may already hold the new row itself; in that
                                // case the row is compared with its own delivery and passes.
                                ProductTransactionRow firstProductTransactionRow = productTransactionRowModel
                                .Entity
                                .ProductTransaction
                                .ProductTransactionRows
                                .ToList()
                                .FirstOrDefault(x => !x.IsDeleted);

                                if(firstProductTransactionRow == null) return;

                                // The first live row has no delivery, so it cannot be checked
                                // against this row's order. The customer's same-order or
                                // same-reference rule is reported straight away.
                                if(firstProductTransactionRow != null && firstProductTransactionRow.DeliveryId == null)
                                {
                                    if(customerModel.IsOrderAdmissionIdSameOrder) context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameOrderAlert.Label"));
                                    if(customerModel.IsOrderAdmissionIdSameCustomerReference) context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameCustomerReferenceAlert.Label"));

                                    return;
                                }

                                // Both deliveries must exist and have a sales order row with its
                                // order loaded. First() and the navigation chain below throw
                                // otherwise.
                                Delivery newAdmittedProductTransactionRowDelivery = dataContext.Deliveries.Include("SalesOrderRow").Include("SalesOrderRow.Order").Where(x => x.Id == productTransactionRowModel.Entity.DeliveryId).AsNoTracking().First();
                                Delivery firstProductTransactionRowDelivery = dataContext.Deliveries.Include("SalesOrderRow").Include("SalesOrderRow.Order").Where(x => x.Id == firstProductTransactionRow.DeliveryId).AsNoTracking().First();

                                // When the same-order rule is set, it takes priority and the
                                // reference check is skipped. If the orders match, no reference
                                // check is run, even when the customer also has the reference
                                // flag.
                                if (customerModel.IsOrderAdmissionIdSameOrder && firstProductTransactionRowDelivery.SalesOrderRow.SalesOrderId != newAdmittedProductTransactionRowDelivery.SalesOrderRow.SalesOrderId)
                                {
                                   context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameOrderAlert.Label"));
                                   return;
                                }
                                else  if(customerModel.IsOrderAdmissionIdSameCustomerReference)
                                {
                                   // The customer reference falls back from the delivery to the
                                   // sales order row and then to the order, and only an empty
                                   // string moves on to the next level. A null reference stays
                                   // null and is compared as null; it does not fall through.
                                   string firstProductTransactionRowCustomerReference = firstProductTransactionRowDelivery.CustomerReference != "" ? firstProductTransactionRowDelivery.CustomerReference : firstProductTransactionRowDelivery.SalesOrderRow.CustomerReference != "" ? firstProductTransactionRowDelivery.SalesOrderRow.CustomerReference : firstProductTransactionRowDelivery.SalesOrderRow.Order.CustomerReference != ""  ? firstProductTransactionRowDelivery.SalesOrderRow.Order.CustomerReference : "";
                                   string newAdmittedProductTransactionRowCustomerReference = newAdmittedProductTransactionRowDelivery.CustomerReference != "" ? newAdmittedProductTransactionRowDelivery.CustomerReference : newAdmittedProductTransactionRowDelivery.SalesOrderRow.CustomerReference != "" ? newAdmittedProductTransactionRowDelivery.SalesOrderRow.CustomerReference : newAdmittedProductTransactionRowDelivery.SalesOrderRow.Order.CustomerReference != ""  ? newAdmittedProductTransactionRowDelivery.SalesOrderRow.Order.CustomerReference : "";
                                   // Reference row and date fall back in the same order, but here
                                   // null is what moves on to the next level. When all three
                                   // levels are null, both sides can match as null.
                                   int? firstProductTransactionRowCustomerReferenceRow =  firstProductTransactionRowDelivery.CustomerReferenceRow ?? firstProductTransactionRowDelivery.SalesOrderRow.CustomerReferenceRow ?? firstProductTransactionRowDelivery.SalesOrderRow.Order.CustomerReferenceRow;
                                   int? newAdmittedProductTransactionRowCustomerReferenceRow =  newAdmittedProductTransactionRowDelivery.CustomerReferenceRow ?? newAdmittedProductTransactionRowDelivery.SalesOrderRow.CustomerReferenceRow ?? newAdmittedProductTransactionRowDelivery.SalesOrderRow.Order.CustomerReferenceRow;
                                   DateTime? firstProductTransactionRowCustomerReferenceDate = firstProductTransactionRowDelivery.CustomerReferenceDate ?? firstProductTransactionRowDelivery.SalesOrderRow.CustomerReferenceDate ?? firstProductTransactionRowDelivery.SalesOrderRow.Order.CustomerReferenceDate;
                                   DateTime? newAdmittedProductTransactionRowCustomerReferenceDate = newAdmittedProductTransactionRowDelivery.CustomerReferenceDate ?? newAdmittedProductTransactionRowDelivery.SalesOrderRow.CustomerReferenceDate ?? newAdmittedProductTransactionRowDelivery.SalesOrderRow.Order.CustomerReferenceDate;

                                   // For this customization the reference row number is left out
                                   // of the comparison, so only the date and the reference text
                                   // must match. Both branches report the same-order message.
                                   if (CustomizedCode.IsRalvoro())
                                   {
                                       if(firstProductTransactionRowCustomerReferenceDate != newAdmittedProductTransactionRowCustomerReferenceDate || firstProductTransactionRowCustomerReference != newAdmittedProductTransactionRowCustomerReference) context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameOrderAlert.Label"));
                                   }
                                   else
                                   {
                                       if (firstProductTransactionRowCustomerReferenceDate != newAdmittedProductTransactionRowCustomerReferenceDate || firstProductTransactionRowCustomerReferenceRow != newAdmittedProductTransactionRowCustomerReferenceRow || firstProductTransactionRowCustomerReference != newAdmittedProductTransactionRowCustomerReference)  context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionOrderAdmissionSameOrderAlert.Label"));
                                   }
                                }
                            }
                        }
                    }
                }
                #endregion
            });

            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                #region ThirdPartyAlert
                // The check only runs when the row has a product category, so rows without one are
                // not looked up.
                if(!productTransactionRowModel.Entity.ProductCategoryId.IsNullOrZero())
                using (ErpDatabaseContainer dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                using (DynaTransactionTypeModel transactionTypeModel = new DynaTransactionTypeModel(dataContext.TransactionTypes.AsNoTracking().Where(x => x.Id == productTransactionRowModel.Entity.ProductTransaction.TransactionTypeId).First()))                  
                {
                    ProductCategory productCategory = dataContext.ProductCategories.Where(x => x.Id == productTransactionRowModel.Entity.ProductCategoryId).AsNoTracking().First();           // prendo il contecso raggruppamento del prodotto presente nella riga
                    // Products in a third-party category may not appear on documents whose fiscal
                    // type is load or unload.
                    if (productCategory.IsThirdParty) if (transactionTypeModel.IsIsFiscalIdLoad || transactionTypeModel.IsIsFiscalIdUnload)     // se il raggruppamento prodotto è di terzi e il tipo documento è di carico o scarico
                        context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionProductCategoryAlert.Label"));
                }
                #endregion
            });

            RuleFor((productTransactionRowModel) => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // This cast expects the model to be DynaOutboundProductTransactionRowModel. Any
                // other model gives null, and the next line throws.
                DynaOutboundProductTransactionRowModel outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;
                #region ShouldDocumentRowMainQuantityBeEqualEachPallet
                // For rows handled by pallet units (UDC), the main quantity must equal the sum of
                // the pallets that are not deleted. With no pallets, the sum is 0, so MainQuantity
                // must be 0.
                if (outboundProductTransactionRowModel.IsUdcHandled)
                {
                    if (productTransactionRowModel
                        .Entity
                        .ProductTransactionRowPallets
                        .ToList()
                        .Where(x => !x.IsDeleted)
                        .Sum(x => x.Quantity) != productTransactionRowModel.Entity.MainQuantity)
                        context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityAlert.Label"), productTransactionRowModel
                        .Entity
                        .ProductTransactionRowPallets
                        .ToList()
                        .Where(x => !x.IsDeleted)
                        .Sum(x => x.Quantity), productTransactionRowModel.Entity.MainQuantity));
                }
                #endregion
            });

            RuleFor((productTransactionRowModel) => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                #region ShouldProductTransactionRowDiscountsNotBeDiscontinuousOnEntry

                // Discounts must be filled from the first one on. A second discount without a
                // first is rejected; a first discount alone is allowed.
                if (productTransactionRowModel.Entity.Discount1.IsNullOrZero() && !productTransactionRowModel.Entity.Discount2.IsNullOrZero()) context.AddFailure(Resources.Validator_ValidationRules_Custom_ProductTransactionRows_RowDiscounts ?? "");
   
                #endregion
            });

            RuleFor((productTransactionRowModel) => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                #region ProductCategoryMandatoryNotification
                var row = productTransactionRowModel as DynaOutboundProductTransactionRowModel;
                // A product category is required unless the transaction type leaves invoicing
                // unmanaged.
                if (!row.OutboundProductTransactionModel.TransactionTypeModel.IsInvoicingIdNotMenaged && row.Entity.ProductCategoryId.IsNullOrZero())  context.AddFailure(Resources.Validator_ValidationRules_Custom_ProductTransactionRows_ProductCategory ?? "");
                #endregion
            });

            RuleFor((productTransactionRowModel) => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                #region ShouldDocumentOnlyHaveOneInvoiceMeasureUnitOnEntry
                // The check reads saved rows from the database, so the other rows of the same
                // document must already be stored. Rows still being edited in memory are not seen.
                if (!productTransactionRowModel.Entity.InvoiceMeasureUnitId.IsNullOrZero() && AppSettings.GetValue<bool>("DepositInformations.ShouldDocumentHaveOnlyOneInvoiceMeasureUnit"))
                using (var dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    if (dataContext.ProductTransactionRows.Any(x => !x.IsDeleted &&
                                                                   x.ProductTransactionId == productTransactionRowModel.Entity.ProductTransactionId &&
                                                                   x.Id != productTransactionRowModel.Entity.Id &&
                                                                   x.InvoiceMeasureUnitId != productTransactionRowModel.Entity.InvoiceMeasureUnitId))
                        context.AddFailure(string.Format(App.Resources.GetByKey("Settings.Items.DepositInformations.ShouldDocumentHaveOnlyOneInvoiceMeasureUnitWarning"), dataContext.ProductTransactionRows.Where(x => !x.IsDeleted &&
                                                                                                                                                                           x.ProductTransactionId == productTransactionRowModel.Entity.ProductTransactionId &&
                                                                                                                                                                           x.Id != productTransactionRowModel.Entity.Id &&
                                                                                                                                                                           x.InvoiceMeasureUnitId != productTransactionRowModel.Entity.InvoiceMeasureUnitId).Select(x => x.InvoiceMeasureUnit.Code).First()));
                }
                #endregion
            });

            // A mandatory reference points to a sales order row or a purchase order row, depending
            // on the transaction type. Only one of the two ids is required.
            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.SalesOrderRowId).GreaterThan(0).When(productTransactionRowModel => (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory && (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder);

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.PurchaseOrderRowId).GreaterThan(0).When(productTransactionRowModel => (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory && !(productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder);
            
             RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId).GreaterThan(0).When(productTransactionRowModel => (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReferenceMandatory);

            RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.LinkedProductTransactionRowId).GreaterThan(0).When(productTransactionRowModel => (productTransactionRowModel as DynaOutboundProductTransactionRowModel).OutboundProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowMandatory);

            #endregion

            #region Custom

            RuleFor((productTransactionRowModel) => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                #region ShouldNegativeStockBlockNonUdcUnload
                // This check is turned on by a setting. It blocks non-UDC outbound rows that would
                // take stock below zero.
                if (!AppSettings.GetValue<bool>("DepositInformations.ShouldNegativeStockBlockNonUdcUnload")) return;
                using (var dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    DynaOutboundProductTransactionRowModel outboundProductTransactionRowModel = productTransactionRowModel as DynaOutboundProductTransactionRowModel;
                    int descriptiveProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive");
                    // UDC rows are covered by the pallet rule. Rows without a product, and
                    // descriptive product types, have no stock to check.
                    if (outboundProductTransactionRowModel.IsUdcHandled || MathExtensions.IsNullOrZero(outboundProductTransactionRowModel.Entity.ProductId) || outboundProductTransactionRowModel.Product.ProductGroup.Material.ProductTypeId == descriptiveProductTypeId) return;
                    if (outboundProductTransactionRowModel.OutboundProductTransactionModel.TransactionTypeModel.IsIsManagementIdNotManaged) return;   // è un carico
                    decimal TotalProductStock = outboundProductTransactionRowModel.ProductCurrentStock;
                    if (!productTransactionRowModel.Entity.IsNew)   // se non è un nuovo record, devo anche considerare la quantita del record corrente nel controllo
                    {
                        // Editing an existing row: the stock figure is read with this row's stored
                        // quantity already taken out, so the saved MainQuantity is added back.
                        // Example: stock 10, saved row 4, new quantity 12 gives 14 available and
                        // passes; with a new row, 10 against 12 fails.
                        TotalProductStock = TotalProductStock + dataContext.ProductTransactionRows.First(x => x.Id == outboundProductTransactionRowModel.Entity.Id).MainQuantity;
                    }
                    // The message shows the absolute value of the quantity. Both numbers are
                    // rounded to the row's number of decimals.
                    if (TotalProductStock < outboundProductTransactionRowModel.Entity.MainQuantity) context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityNotUdcAlert.Label"), Math.Round(Math.Abs(outboundProductTransactionRowModel.Entity.MainQuantity), outboundProductTransactionRowModel.DecimalsNumber), Math.Round(TotalProductStock, outboundProductTransactionRowModel.DecimalsNumber)));
                }
                #endregion
            });

            #endregion

            #region When

            // This rule runs only in the UpdateDatabase rule set, so it applies when the row is
            // saved and not during ordinary validation.
            RuleSet(Constants.RuleSets.UpdateDatabase, () =>
            {
                RuleFor((productTransactionRowModel) => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
                {
                    #region ShouldCloseSalesOrderRowIfProductionOrderRowIsOpen

                    // The check applies only to rows being closed, and only when the setting does
                    // not allow closing while production is open.
                    if (!AppSettings.GetValue<bool>("DepositInformations.CanCloseSalesOrderRowIfProductionOrderRowIsOpen") && productTransactionRowModel.Entity.IsClosed)
                    using (var dataContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                    {

                        if (!productTransactionRowModel.Entity.DeliveryId.IsNullOrZero())   // esitono transazioni che non sono collegate ad una consegna
                        {
                            Delivery delivery = dataContext.Deliveries.Where(x => x.Id == productTransactionRowModel.Entity.DeliveryId && !x.IsDeleted).Include("SalesOrderRow.Order").FirstOrDefault();

                            if (delivery != null && delivery.SalesOrderRow != null && !delivery.SalesOrderRow.SalesOrderId.IsNullOrZero() && delivery.SalesOrderRow.Order.IsLocked)    // se la consegna è legata da un riferimento ad un ordine di vendita
                            {
                                // The production row is matched by treating the sales order id as
                                // the production order id and using the same row number. This
                                // relies on the two keys lining up.
                                ProductionOrderRow productionOrderRow = dataContext.ProductionOrderRows.Where(x => x.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId && x.RowNumber == delivery.SalesOrderRow.RowNumber && !x.IsDeleted).FirstOrDefault();   // trovo la riga di produzione associata alla riga di vendita
                                
                                // No matching production row, or a closed one, lets the row close.
                                if (productionOrderRow != null && !productionOrderRow.IsClosed)    // se la riga di produzione corrispondente alla riga di consegna è aperta
                                    context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.ProductionOrderNotCompleted.Label"));
                            }
                        }
                    }
                    #endregion
                });
            });

            #endregion 

        }      

        #endregion
    }
}
