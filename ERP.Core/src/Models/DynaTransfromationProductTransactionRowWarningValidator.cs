/*
 * Checks a product transformation transaction row and adds warning messages through four
 * independent custom rules that all target the whole row model. The first rule compares the
 * quantity being unloaded with the available stock when pallets (UDC) are not handled. The second
 * rule checks that each non-deleted pallet has the row's certification. The last two rules look
 * for pallets in a blocking quality-control state on rows with a negative quantity. Rules one,
 * three and four cast the model to DynaTransformationProductTransactionRowModel, and rules one and
 * two open their own database context. Each rule adds at most one failure.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Linq;

namespace ERP.Core.Models
{
    public class DynaTransfromationProductTransactionRowWarningValidator : AbstractValidator<BaseModel<ProductTransactionRow, IGenericTable<ITableField>>>
    {
        public DynaTransfromationProductTransactionRowWarningValidator()
        {
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // When this setting is true the stock rule adds nothing, so the check runs only
                // while it is false.
                if (AppSettings.GetValue<bool>("DepositInformations.ShouldNegativeStockBlockNonUdcUnload"))
                {
                    return;
                }
                // Rows in load mode are skipped, so only rows with IsModeLoad false are checked
                // against stock.
                if ((productTransactionRowModel as DynaTransformationProductTransactionRowModel).IsModeLoad.Value)
                {
                    return;
                }
                using (var ErpContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var dynatransfromationProductTransactionRowModel = productTransactionRowModel as DynaTransformationProductTransactionRowModel;
                    // Rows handled by UDC and rows whose ProductId is null or 0 are not checked.
                    if (dynatransfromationProductTransactionRowModel.IsUdcHandled || ((int?)dynatransfromationProductTransactionRowModel.Entity.ProductId).IsNullOrZero())
                    {
                        return;
                    }
                    // Stock-loaded products read the administrative stock for the transaction's
                    // deposit and document date. Other products use the stock value already held
                    // by the model.
                    var productIsStockLoaded = ProductModel.IsStockLoaded(dynatransfromationProductTransactionRowModel.Entity.ProductId, dynatransfromationProductTransactionRowModel.Entity.ProductionOrderRowId, ErpContext);
                    var currentStock = 0m;
                    if (productIsStockLoaded == true)
                    {
                        currentStock = ProductModel.GetStockAdministrativeStock(dynatransfromationProductTransactionRowModel.Entity.ProductId, dynatransfromationProductTransactionRowModel.Entity.ProductTransaction.DepositId, dynatransfromationProductTransactionRowModel.Entity.ProductTransaction.DocumentDate, ErpContext, true);
                    }
                    else
                    {
                        currentStock = dynatransfromationProductTransactionRowModel.ProductCurrentStock;
                    }
                    // For a row that is already saved, the absolute quantity stored in the
                    // database is added back, so the row's own earlier quantity does not count
                    // against itself. For example, stock 10 and saved 4 give 14 available, so
                    // editing the row to 12 gives no warning.
                    if (!productTransactionRowModel.Entity.IsNew)
                    {
                        currentStock += Math.Abs(ErpContext.ProductTransactionRows.First(x => x.Id == dynatransfromationProductTransactionRowModel.Entity.Id).MainQuantity);
                    }
                    // The requested quantity is the absolute MainQuantity rounded to
                    // DecimalsNumber, so -5.004 with 2 decimals becomes 5.00. The stock value
                    // itself is not rounded for this comparison.
                    if (currentStock < Math.Round(Math.Abs(dynatransfromationProductTransactionRowModel.Entity.MainQuantity), dynatransfromationProductTransactionRowModel.DecimalsNumber))
                    {
                        // The resource text is formatted with the requested quantity as {0} and
                        // the available stock as {1}, both rounded to DecimalsNumber.
                        context.AddFailure(string.Format(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionMainQuantityNotUdcAlert.Label"),
                            Math.Round(Math.Abs(dynatransfromationProductTransactionRowModel.Entity.MainQuantity), dynatransfromationProductTransactionRowModel.DecimalsNumber),
                            Math.Round(currentStock, dynatransfromationProductTransactionRowModel.DecimalsNumber)));
                    }
                }
            });

            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                using (var ErpContext = new ErpDatabaseContainer(ERP.Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // This rule builds a transformation model from the entity instead of casting
                    // the incoming model.
                    var dynaProductTransactionRowModel = new DynaTransformationProductTransactionRowModel(productTransactionRowModel.Entity);

                    // The check runs only for UDC-handled rows that have a CertificationId. The
                    // foreach is the body of this if, and the first pallet whose certification
                    // differs adds one failure and ends the rule.
                    if(dynaProductTransactionRowModel.IsUdcHandled && !productTransactionRowModel.Entity.CertificationId.IsNullOrZero())
                        foreach (var udc in productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Where(x => !x.IsDeleted))
                        {
                            // Each pallet model is disposed once its certification has been
                            // compared.
                            using (var dynaTransformationProductTransactionRowPalletModel = new DynaTransformationProductTransactionRowPalletModel(udc))
                                if (dynaTransformationProductTransactionRowPalletModel.Pallet.CertificationId != productTransactionRowModel.Entity.CertificationId)
                                {
                                    context.AddFailure(
                                    App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.TransactionCertificationAlert.Label"));
                                    return;
                                }
                        }
                }
            });
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                // Only rows with a negative MainQuantity are checked for pallet quality-control
                // states.
                if (productTransactionRowModel.Entity.MainQuantity >= 0)
                {
                    return;
                }

                var dynaProductTransactionRowModel = (productTransactionRowModel as DynaTransformationProductTransactionRowModel);

                if (dynaProductTransactionRowModel.IsUdcHandled)
                {
                    foreach (var udc in productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Where(x => !x.IsDeleted))
                    {
                        var pallet = new DynaTransformationProductTransactionRowPalletModel(udc).Pallet;
                        //Deve bloccare se c'è almeno un cartellino da controllare
                        if (pallet.CQControlId == PalletModel.ToCheckCQControlId)
                        {
                            // One failure is enough, so the loop stops at the first pallet found
                            // in this state.
                            context.AddFailure(
                                App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.ToCheckPalletsFound.Label"));
                            return;
                        }
                    }
                }
            });
            RuleFor(productTransactionRowModel => productTransactionRowModel).Custom((productTransactionRowModel, context) =>
            {
                if (productTransactionRowModel.Entity.MainQuantity >= 0)
                {
                    return;
                }

                var dynaProductTransactionRowModel = (productTransactionRowModel as DynaTransformationProductTransactionRowModel);

                if (dynaProductTransactionRowModel.IsUdcHandled)
                {
                    foreach (var udc in productTransactionRowModel.Entity.ProductTransactionRowPallets.ToList().Where(x => !x.IsDeleted).ToList())
                    {
                        var pallet = new DynaTransformationProductTransactionRowPalletModel(udc).Pallet;
                        // This is the same scan as the previous rule, but for the unsuitable
                        // state. It is a separate rule, so one row can get both messages.
                        if (pallet.CQControlId == PalletModel.UnsuitableCQControlId)
                        {
                            context.AddFailure(
                                App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.UnsuitablePalletsFound.Label"));
                            return;
                        }
                    }
                }
            });
        }
    }
}
