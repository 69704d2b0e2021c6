/*
 * Checks a transformation movement row before it is saved, using FluentValidation rules that are
 * all registered once in the constructor and run in that order on every validation call. Most
 * rules cast the incoming base model to DynaTransformationProductTransactionRowModel and read its
 * UDC, load-mode and stock state. Rules that need stored data each open their own
 * ErpDatabaseContainer on the selected connection string and dispose it when the rule ends, so
 * they share no context. Several rules are switched on or off by AppSettings values, and failures
 * from every rule are collected rather than stopping at the first.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using Microsoft.Win32;

namespace ERP.Core.Models
{
    /// <summary>
    /// The validator is declared over the generic base model, but most rules cast it to
    /// DynaTransformationProductTransactionRowModel to read UDC, mode, stock and transaction-type
    /// members that only that model exposes.
    /// </summary>
    public class DynaTransfromationProductTransactionRowValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        /// <summary>
        /// Labels passed to WithName are read from resources once, here in the constructor.
        /// Messages built inside the Custom lambdas are read again on each validation.
        /// </summary>
        public DynaTransfromationProductTransactionRowValidator()
        {
            // Pallet consistency for UDC-handled rows. All three checks can fail together and each
            // adds its own message.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
           {
               var transformationProductTransactionRowModel = productTransactionRowModel as DynaTransformationProductTransactionRowModel;

               if (transformationProductTransactionRowModel.IsUdcHandled)
               {
                   // Only pallets not flagged as deleted count. For example, pallets of 10 and 5
                   // plus a deleted one of 3 sum to 15, which matches a main quantity of -15
                   // because the absolute value is compared.
                   if (transformationProductTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Where(x => !x.IsDeleted).ToList().Sum(x => x.Quantity) != Math.Abs(transformationProductTransactionRowModel.MainQuantity))
                   {
                       // The message shows the pallet total and the entity's signed MainQuantity,
                       // so an unload row displays a negative figure.
                       context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityAlert.Label"), transformationProductTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Where(x => !x.IsDeleted).ToList().Sum(x => x.Quantity), productTransactionRowModel.Entity.MainQuantity));
                   }

                   // A live pallet holding zero quantity fails even when the total still matches.
                   if (transformationProductTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Any(x => !x.IsDeleted && x.Quantity == decimal.Zero))
                   {
                       context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRows.UdcsWithQuantity0.Label")));
                   }

                   // A row with a UDC number but a zero main quantity gets the same zero-quantity
                   // message.
                   if (transformationProductTransactionRowModel.Entity.MainQuantity == decimal.Zero &&
                       transformationProductTransactionRowModel.Entity.UdcNumber != 0)
                   {
                       context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRows.UdcsWithQuantity0.Label")));
                   }
               }
           });

            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
           {
               var transformationProductTransactionRowModel = productTransactionRowModel as DynaTransformationProductTransactionRowModel;

               // A UDC-handled row needs a deposit location in every mode. A null or zero id
               // counts as missing.
               if (transformationProductTransactionRowModel.IsUdcHandled && ((int?)transformationProductTransactionRowModel.DepositLocationId).IsNullOrZero())
               {
                   context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DepositLocationAlert.Label"));
               }
           });

            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
           {
               // The negative-stock check for non-UDC unloads runs only when this setting is true.
               if (!AppSettings.GetValue<bool>("DepositInformations.ShouldNegativeStockBlockNonUdcUnload"))
               {
                   return;
               }

               // The using declaration keeps the context open until the lambda returns, including
               // the early return below.
               using var database = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);

               var transformationProductTransactionRowModel = productTransactionRowModel as DynaTransformationProductTransactionRowModel;

               var descriptiveProductType = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Descriptive");

               // Skipped for UDC-handled rows, load mode (only an explicit true), rows without a
               // product, and products whose material type equals the configured descriptive type
               // id.
               if (transformationProductTransactionRowModel.IsUdcHandled ||
               transformationProductTransactionRowModel.IsModeLoad == true ||
               ((int?)transformationProductTransactionRowModel.Entity.ProductId).IsNullOrZero() ||
                              transformationProductTransactionRowModel.Product.ProductGroup.Material.ProductTypeId == descriptiveProductType)
               {
                   return;
               }

               // The stock source depends on this result. When it is true, stock is computed from
               // the database for the transaction's deposit as of its document date. Otherwise the
               // value already held on the model is used.
               var isStockLoaded = ProductModel.IsStockLoaded(transformationProductTransactionRowModel.Entity.ProductId, transformationProductTransactionRowModel.Entity.ProductionOrderRowId, database);

               var productStock = 0m;
               if (isStockLoaded == true)
               {
                   productStock = ProductModel.GetStockAdministrativeStock(transformationProductTransactionRowModel.Entity.ProductId, transformationProductTransactionRowModel.Entity.ProductTransaction!.DepositId, transformationProductTransactionRowModel.Entity.ProductTransaction.DocumentDate, database, true);
               }
               else
               {
                   productStock = transformationProductTransactionRowModel.ProductCurrentStock;
               }

               if (!productTransactionRowModel.Entity.IsNew)
               {
                   // For a row that is already saved, the absolute quantity stored in the database
                   // for this row is added back. The edit is then compared against stock plus the
                   // amount this row already holds. Example: stock 8, saved row -5, gives 13
                   // available, so a new quantity of -12 passes and -14 fails.
                   productStock += Math.Abs(database.ProductTransactionRows.First(x => x.Id == transformationProductTransactionRowModel.Entity.Id).MainQuantity);
               }

               // Both sides are absolute, so the sign of the row's quantity does not change the
               // comparison.
               if (productStock < Math.Abs(transformationProductTransactionRowModel.Entity.MainQuantity))
               {
                   // Both figures in the message are rounded to the model's DecimalsNumber.
                   // Example: with 2 decimals, 12.3456 is shown as 12.35.
                   context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityNotUdcAlert.Label"), Math.Round(Math.Abs(transformationProductTransactionRowModel.Entity.MainQuantity), transformationProductTransactionRowModel.DecimalsNumber), Math.Round(productStock, transformationProductTransactionRowModel.DecimalsNumber)));
               }
           });

            // When the transaction type makes a reference mandatory, exactly one of this rule and
            // the next applies. Sales-order references need a delivery, and all other references
            // need a purchase order row.
            this.When(productTransactionRowModel => (productTransactionRowModel as DynaTransformationProductTransactionRowModel).TransformationProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory && (productTransactionRowModel as DynaTransformationProductTransactionRowModel).TransformationProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder, () =>
            {
                // NotNull catches a missing id and NotEqual(0) catches an unset id of zero. A null
                // passes NotEqual, so only one message appears for null.
                _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeliveryId).NotNull().NotEqual<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>, int?>(0).WithName(App.Resources.GetByKey("Entities.PurchaseOrders.Properties.Delivery.Label"));
            });

            this.When(productTransactionRowModel => (productTransactionRowModel as DynaTransformationProductTransactionRowModel).TransformationProductTransactionModel.TransactionTypeModel.Entity.IsReferenceMandatory && !(productTransactionRowModel as DynaTransformationProductTransactionRowModel).TransformationProductTransactionModel.TransactionTypeModel.IsReferenceIdSalesOrder, () =>
            {
                _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.PurchaseOrderRowId).NotNull().NotEqual<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>, int?>(0).WithName(App.Resources.GetByKey("Entities.PurchaseOrders.Properties.PurchaseOrderRow.Label"));
            });

            // The production order row becomes required only when the transaction type demands it.
            // Otherwise the general rule near the end still rejects an explicit zero.
            this.When(productTransactionRowModel => (productTransactionRowModel as DynaTransformationProductTransactionRowModel).TransformationProductTransactionModel.TransactionTypeModel.Entity.IsProductionOrderReferenceMandatory, () =>
            {
                _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId).NotNull().NotEqual<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>, int?>(0).WithName(App.Resources.GetByKey("Entities.SalesOrder.Properties.ProductionOrderRow.Label"));
            });

            // The linked movement row is required under the same null-or-zero convention when the
            // transaction type flags it mandatory.
            this.When(productTransactionRowModel => (productTransactionRowModel as DynaTransformationProductTransactionRowModel).TransformationProductTransactionModel.TransactionTypeModel.Entity.IsLinkedProductTransactionRowMandatory, () =>
            {
                _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.LinkedProductTransactionRowId).NotNull().NotEqual<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>, int?>(0).WithName(App.Resources.GetByKey("Entities.PurchaseOrder.Properties.ProductTransactionRow.Label"));
            });

            // A second pallet-total check for UDC-handled rows. It compares against
            // AbsoluteMainQuantity instead of the absolute of MainQuantity, and its message shows
            // that absolute value.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
           {
               var transformationProductTransactionRowModel = productTransactionRowModel as DynaTransformationProductTransactionRowModel;

               if (transformationProductTransactionRowModel.IsUdcHandled)
               {
                   if (transformationProductTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().ToList().Where(x => !x.IsDeleted).Sum(x => x.Quantity) != transformationProductTransactionRowModel.AbsoluteMainQuantity)
                   {
                       context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityAlert.Label"), transformationProductTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Where(x => !x.IsDeleted).Sum(x => x.Quantity), transformationProductTransactionRowModel.AbsoluteMainQuantity));
                   }
               }
           });

            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
           {
               var transformationProductTransactionRowModel = productTransactionRowModel as DynaTransformationProductTransactionRowModel;

               // Repeats the deposit location requirement, limited to explicit load mode. In load
               // mode a missing location therefore adds this message from both this rule and the
               // earlier one.
               if (transformationProductTransactionRowModel.IsModeLoad == true)
               {
                   if (transformationProductTransactionRowModel.IsUdcHandled && ((int?)transformationProductTransactionRowModel.DepositLocationId).IsNullOrZero())
                   {
                       context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.DepositLocationAlert.Label"));
                   }
               }
           });

            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
           {
               // This rule fires only when the setting is on, the row has no production order row,
               // and a product is chosen.
               if (AppSettings.GetValue<bool>("DepositInformations.ShouldBlockFinishedGoodTransformationMovementsWithoutProductionOrderRow") &&
                   productTransactionRowModel.Entity.ProductionOrderRowId.IsNullOrZero() &&
                   !((int?)productTransactionRowModel.Entity.ProductId).IsNullOrZero())
               {
                   using var database = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);

                   // The treatment id that means "production order" comes from configuration, not
                   // from a constant.
                   var treatmentProductionOrder = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:ProductionOrder");

                   // Loads only the product's group with its material eagerly included, so the
                   // material type can be read after the query.
                   var productGroup = database.Products.Where(x => x.Id == productTransactionRowModel.Entity.ProductId).Select(x => x.ProductGroup).Include(nameof(Database.ProductGroup.Material)).FirstOrDefault();
                   // Both conditions are required. A finished good with any other treatment may
                   // move without a production order row.
                   if (productGroup.Material.ProductTypeId == ProductGroupProductTypes.FinishedGood && productGroup.TreatmentId == treatmentProductionOrder)
                   {
                       context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.FinishedGoodTransformationMovementsWithoutProductionOrderRowAlert.Label"));
                   }
               }
           });

            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
           {
               // The whole order-product check is bypassed when this customization test returns
               // true.
               if (CustomizedCode.IsLandebex())
               {
                   return;
               }

               var transformationProductTransactionRowModel = productTransactionRowModel as DynaTransformationProductTransactionRowModel;
               // This runs only for rows with a production order row, a product and a positive
               // quantity. Zero and negative quantities are not checked.
               if (!transformationProductTransactionRowModel.Entity.ProductionOrderRowId.IsNullOrZero() &&
               !((int?)transformationProductTransactionRowModel.Entity.ProductId).IsNullOrZero() &&
               transformationProductTransactionRowModel.Entity.MainQuantity > decimal.Zero)
               {
                   using var database = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);

                   var productionOrderRow = database.ProductionOrderRows.Where(x => x.Id == transformationProductTransactionRowModel.Entity.ProductionOrderRowId).FirstOrDefault();
                   // Projects only the product type id, so no product or group entity is loaded.
                   var productTypeId = database.Products.Where(x => x.Id == transformationProductTransactionRowModel.Entity.ProductId).Select(x => x.ProductGroup.Material.ProductTypeId).FirstOrDefault();

                   // A finished-good row must carry the same product as its production order row.
                   // Other product types may differ.
                   if (productTypeId == ProductGroupProductTypes.FinishedGood && transformationProductTransactionRowModel.Entity.ProductId != productionOrderRow.ProductId)
                   {
                       context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OrderProductWarning.Label"));
                   }
               }
           });

            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel as DynaTransformationProductTransactionRowModel).Custom((transfromationProductTransactionRowModel, context) =>
           {
               // Zero quantity is checked only when a product is set. A row with a non-zero
               // quantity skips this rule.
               if (transfromationProductTransactionRowModel.Entity.MainQuantity == decimal.Zero && !((int?)transfromationProductTransactionRowModel.Entity.ProductId).IsNullOrZero())
               {
                   // When the model reports split pallets, a zero quantity is accepted without a
                   // database lookup.
                   if (transfromationProductTransactionRowModel.AreThereSplittedPallets)
                   {
                       return;
                   }

                   using var database = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                   // The product must exist and not be deleted. The flag on its product group
                   // decides whether zero quantities are blocked.
                   var productBlockZeroQuantity = database.Products.Where(x => (!x.IsDeleted) && x.Id == transfromationProductTransactionRowModel.Entity.ProductId).Select(x => x.ProductGroup.BlockZeroQuantityOnProductTransactions).First();

                   if (productBlockZeroQuantity)
                   {
                       context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.QuantityWarning.Label"));
                   }
               }
           });

            // This is a direct cast, unlike the as casts used elsewhere, and it feeds the
            // material-versus-machine check for consumptions.
            _ = this.RuleFor(productTransactionRowModel => (DynaTransformationProductTransactionRowModel)productTransactionRowModel).Custom((transfromationProductTransactionRowModel, context) =>
           {
               if (((int?)transfromationProductTransactionRowModel.Entity.ProductId).IsNullOrZero())
               {
                   return;
               }

               // Only an explicit false, meaning not load mode, continues. Both true and null
               // return here.
               if (transfromationProductTransactionRowModel.IsModeLoad != false)
               {
                   return;
               }

               // The material restriction is active only when this setting is true.
               if (!AppSettings.GetValue<bool>("DepositInformations.ShouldDisableConsumptionIfProductMaterialIsNotAllowed"))
               {
                   return;
               }

               using var database = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);

               // Collects the ids of non-deleted materials marked as inputs for the header's
               // machine.
               var allowedMachineMaterials = database.MachinesMaterials
               .Where(x => x.MachineId == transfromationProductTransactionRowModel.TransformationProductTransactionModel.MachineId && x.IsInputMaterial && !x.IsDeleted)
               .Select(x => x.MaterialId)
               .ToList();

               // A machine with no input materials configured puts no limit on the product.
               if (!allowedMachineMaterials.Any())
               {
                   return;
               }

               // Loads the product's material entity, so its description can be placed in the
               // message.
               var productMaterial = database.Products.Where(x => x.Id == transfromationProductTransactionRowModel.Entity.ProductId).Select(x => x.ProductGroup.Material).First();
               if (!allowedMachineMaterials.Contains(productMaterial.Id))
               {
                   // The message is built by joining the material label, the material description
                   // and the unsuitable status text with spaces.
                   context.AddFailure(App.Resources.GetByKey("Entities.ProductGroup.Properties.Material.Label") + " " + productMaterial.Description + " " + App.Resources.GetByKey("ComboBoxes.PalletQualityStatus.Items.Unsuitable"));
               }
           });

            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
           {
               // This rule checks only rows that have not yet been saved.
               if (!productTransactionRowModel.Entity.IsNew)
               {
                   return;
               }

               if (!productTransactionRowModel.Entity.PurchaseRequestId.IsNullOrZero())
               {
                   // The rule continues only if some non-deleted row in the same transaction has a
                   // purchase request id.
                   if (productTransactionRowModel.Entity.ProductTransaction.ProductTransactionRows.ToList().Any(x => x.PurchaseRequestId != null && !x.IsDeleted))
                   {
                       using var database = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                       // AsNoTracking reads the request without adding it to the short-lived
                       // context's change tracker.
                       var purchaseRequest = database.PurchaseRequests.Where(x => x.Id == productTransactionRowModel.Entity.PurchaseRequestId).AsNoTracking().First();

                       // The deposit and the machine are compared separately, so one row can
                       // receive both messages.
                       if (productTransactionRowModel.Entity.ProductTransaction.DepositId != purchaseRequest.DepositId)
                       {
                           context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionDepositAlert.Label"));
                       }

                       if (productTransactionRowModel.Entity.ProductTransaction.MachineId != purchaseRequest.MachineId)
                       {
                           context.AddFailure(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMachineAlert.Label"));
                       }
                   }
               }
           });

            // When the model allows choosing an original production order row, that id must be
            // present and non-zero.
            this.When(productTransactionRowModel => (productTransactionRowModel as DynaTransformationProductTransactionRowModel).CanSeeOriginalProductionOrderRowsSearchList, () =>
            {
                _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.OriginalProductionOrderRowId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.OriginalProductionOrderRow.Label"));
            });

            // No NotNull here, so an empty production order row passes and only an explicit zero
            // is rejected.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductionOrderRowId).NotEqual(0).WithName(App.Resources.GetByKey("Views.MainWindow.Menu.Items.ProductionOrderRowsReport.Text"));
            // Every row needs a product. The checks above that skip rows with a null or zero
            // product rely on this rule to report it.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Boms.BomNotesSummary.Product"));
            // Description1 must be non-empty with at most 50 characters. Description2 is optional
            // with the same limit, and Description3 allows 100 characters.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description1).NotEmpty().MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description.Label"));
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description2).MaximumLength(50).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description2.Label"));
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Description3).MaximumLength(100).WithName(App.Resources.GetByKey("Entities.Product.Properties.Description3.Label"));
            // A scale of 0 with a precision of 18 allows whole numbers of up to 18 digits. With
            // trailing zeros not ignored, a value such as 5.0 still counts as having a decimal
            // place.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension1).ScalePrecision(0, 18, false).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension.Label"));
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension2).ScalePrecision(0, 18, false).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension2.Label"));
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.Dimension3).ScalePrecision(0, 18, false).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension3.Label"));
            // A precision of 15 with a scale of 4 allows up to 11 integer digits and 4 decimals.
            // For example, 12.3456 passes and 12.34567 fails.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainQuantity).ScalePrecision(4, 15, false).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.MainQuantity.Label"));
            // Both measure unit ids must be set and non-zero. Their NotEqual check runs before
            // NotNull, and a null only fails NotNull.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.MainMeasureUnitId).NotEqual(0).NotNull().WithName(App.Resources.GetByKey("Entities.Product.Properties.MainMeasureUnit.Label"));
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.AlternativeQuantity).ScalePrecision(4, 15, false).WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.AlternativeQuantity.Label"));
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.AlternativeMeasureUnitId).NotEqual(0).NotNull().WithName(App.Resources.GetByKey("Entities.Product.Properties.AlternativeMeasureUnit.Label"));
            // Only null is rejected here, so a UDC number of zero is allowed.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.UdcNumber).NotNull().WithName(App.Resources.GetByKey("Entities.ProductTransaction.Properties.UdcNumber.Label"));
            // These optional references may be null. A zero is treated as an invalid selection.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ProductCategoryId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"));
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiId).NotEqual(0).WithName(App.Resources.GetByKey("Boms.TabControls.FinishedGood.Conai.Label"));
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ConaiWeight).ScalePrecision(4, 15, false).WithName(App.Resources.GetByKey("Entities.Product.Properties.ConaiWeight.Label"));
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.CertificationId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Certification.Label"));
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.DeclarationId).NotEqual(0).WithName(App.Resources.GetByKey("Entities.Product.Properties.Declaration.Label"));
            // Unit costs and expenses allow 7 decimals within 17 digits, which leaves 10 integer
            // digits.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.CostPerUnit).ScalePrecision(7, 17, false).WithName(nameof(ProductTransactionRow.CostPerUnit));
            // This name is a fixed literal rather than a resource label, so it is not translated.
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ExternalEventId).NotEqual(0).WithName("ExternalEvent");
            _ = this.RuleFor(productTransactionRowModel => productTransactionRowModel.Entity.ExpensePerUnit).ScalePrecision(7, 17, false).WithName(App.Resources.GetByKey("Entities.ProductTransactions.ProductTransactionExpenseField.Label"));
        }
    }
}
