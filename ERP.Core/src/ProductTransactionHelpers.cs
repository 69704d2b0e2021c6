using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Notification.Wpf;
using ERP.Domain.Components.NotificationAlert;
using Infralution.Localization.Wpf;
using Meziantou.Framework.Win32;
using MongoDB.Bson;
using MongoDB.Driver;
using System.Net.Mail;

namespace ERP.Core
{
    public static class ProductTransactionHelpers
    {
        private static int? _rawMaterialUsagesInternalTransactionTypeId;
        private static int? _rawMaterialUsagesSuspendedInternalTransactionTypeId;
        private static int? _rawMaterialUsagesThirdPartyTransactionTypeId;
        private static int? _rawMaterialUsagesSuspendedThirdPartyTransactionTypeId;

        public static Domain.Helpers.LockHelpers.LockStates IsLocked(int id, ErpDatabaseContainer dbContext, out string username)
        {
            // Obter o ID da tabela associada à entidade ProductTransaction
            var tableId = dbContext.Tables.First(x => x.EntityName == typeof(ProductTransaction).Name).Id;

            // Obter o registo activo do bloqueio na base de dados
            var lockEntity =
                    dbContext.Locks.FirstOrDefault(x => x.TableId == tableId && x.TableRecordId == id && !x.IsDeleted);

            // Username stays empty except in the LockedBySomeone case.
            username = "";
            // Se não existir registo de bloqueio na base de dados, devolver o estado DESBLOQUEADO
            if (lockEntity == null)
            {
                return Domain.Helpers.LockHelpers.LockStates.NotLocked;
            }

            // Obter o utilizador que possui o bloqueio
            var lockSessionUserId = dbContext.Sessions.Where(x => x.Id == lockEntity.SessionId)
                    .Select(x => x.UserId).FirstOrDefault();

            // Se o utilizador que possui o bloqueio é o utilizador actual, devolver o estado BLOQUEADO POR MIM
            if (lockSessionUserId == (SessionHandler.CurrentSession?.UserId ?? 0))
            {
                return Domain.Helpers.LockHelpers.LockStates.LockedByCurrentUser;
            }

            // Obter o username do utilizador que possui o bloqueio
            using (var userModel = new UserModel())
            {
                // Throws if the lock owner's session or user no longer exists.
                username = userModel.GetEntity(lockSessionUserId).Username.ToString();
            }

            // Caso contrário devolver o estado BLOQUEADO
            return Domain.Helpers.LockHelpers.LockStates.LockedByOtherUser;
        }

        /// <summary>
        ///     Indica se uma transação de produto possui regras de transação filha.
        ///     Caso resultado seja <see langword="true"/>, rulesAndRows foi populado com um mapa da regra ( <see cref="TransactionTypeChildrenRule"/> )
        ///     com outro mapa que indica se a linha de transação de produto em questão ( <see cref="ProductTransactionRow"/>) pode gerar um documento ( true ) ou não ( false ) 
        /// </summary>
        /// <param name="productTransactionId">Id de transação de produto</param>
        /// <param name="rulesAndRows">Dicionário de regras a todas as linhas</param>
        /// <returns><see langword="true"/>, caso tenha regras, caso contrario <see langword="false"/></returns>
        public static bool HasTransactionTypeChildrenRules(int productTransactionId, ErpDatabaseContainer dbContext, out Dictionary<TransactionTypeChildrenRule, Dictionary<int, bool>> rulesAndRows)
        {
            rulesAndRows = new Dictionary<TransactionTypeChildrenRule, Dictionary<int, bool>>();
            var ruleList = dbContext.ProductTransactions.Where(x => x.Id == productTransactionId)
                    .SelectMany(x => x.TransactionType.TransactionTypeChildrenRules
                            .Where(rule => !rule.IsDeleted)).ToList();
            // A missing document or a type without active rules returns false with an empty
            // dictionary.
            if (!ruleList.Any()) return false;

            // Get all not deleted transaction rows from the current transaction
            var productTransacionRowIds = dbContext.ProductTransactionRows
                    .Where(x => x.ProductTransactionId == productTransactionId && !x.IsDeleted)
                    .Select(x => x.Id).ToList();

            foreach (var rule in ruleList)
            {
                var rRules = new Dictionary<int, bool>();
                foreach (var productTransacionRowId in productTransacionRowIds)
                {
                    // Rules not meant for subcontractors mark every row as able to generate a
                    // document.
                    rRules.Add(productTransacionRowId,
                            rule.IsForSubcontractor ? _isProductionTransactionRowDestinedToSubContractorWork(productTransacionRowId, dbContext) : true);
                }

                // A rule is kept only if at least one row qualifies, so callers never get a rule
                // whose map is all false.
                if (rRules.Any(x => x.Value))
                {
                    rulesAndRows.Add(rule, rRules);
                }
            }

            return rulesAndRows.Any();
        }

        private static bool _isProductionTransactionRowDestinedToSubContractorWork(int productTransactionRowId, ErpDatabaseContainer dbContext)
        {
            // For these customized installations every row counts as destined for subcontracting.
            if (CustomizedCode.IsLandebex() || CustomizedCode.IsIxvilix()) return true;
            var productTransactionInfos = dbContext.ProductTransactionRows
                    .Where(x => x.Id == productTransactionRowId)
                    .Select(x => new
                    {
                        FinishedProductId = x.ProductionOrderRowId != null
                            ? x.ProductionOrderRow.ProductId
                            : 0,
                        ProductId = x.ProductId
                    }).FirstOrDefault();

            if (productTransactionInfos != null && !productTransactionInfos.FinishedProductId.IsNullOrZero())
            {

                // Get Bom header where ProductId of the header is equal to the ProductTransactionRow finished product 
                var productionOrderRowBom = dbContext.Boms
                        .Where(x => x.ProductId == productTransactionInfos.FinishedProductId)
                        .Include("BomComponents.BomRouting").FirstOrDefault();

                // A finished product without a BOM never goes to a subcontractor.
                if (productionOrderRowBom == null) return false;

                // See if bom has routings destined for subcontractors
                if (productionOrderRowBom.BomComponents.Any(x => x.BomRouting?.SubcontractorWorkId != null))
                {
                    // Fetch the sequence of the routing where the productransactionrow.ProductionOrderRow product exist
                    var sequence = productionOrderRowBom.BomComponents.Where(x => !x.IsDeleted
                                                                                  && x.ProductId == productTransactionInfos.ProductId)
                            .FirstOrDefault()
                            ?.BomRouting?.Sequence;

                    // If null, send last available routing ( where subcontractorworkid is not null ) and return true
                    if (sequence == null)
                    {
                        // With no matching step, the highest-sequence routed component with a
                        // subcontractor work decides. A 0 subcontractor work means not
                        // subcontracted.
                        var lastSubContractProcessRouting = productionOrderRowBom.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId != null && x.BomRouting.SubcontractorWorkId != null)
                                .OrderByDescending(x => x.BomRouting.Sequence)
                                .FirstOrDefault()?.BomRouting.SubcontractorWorkId;

                        return !lastSubContractProcessRouting.IsNullOrZero();
                    }

                    // The next step is the sequence immediately after, for example 20 after 10 is
                    // not 11. If no step has sequence + 1, the method returns false.
                    var nextRoutingBom = productionOrderRowBom.BomComponents.Where(x => !x.IsDeleted &&
                                                                                        x.BomRoutingId != null &&
                                                                                        x.BomRouting.Sequence == sequence + 1).FirstOrDefault();

                    if (nextRoutingBom != null)
                    {
                        return !nextRoutingBom.BomRouting.SubcontractorWorkId.IsNullOrZero();
                    }
                }
            }

            return false;
        }

        /// <summary>
        ///     Verifica se há strong links na linha de transação em questão.
        /// </summary>
        /// <param name="productTransactionId">Caso exista, verifica strong links em linhas 'filhas'.</param>
        /// <param name="productTransactionRowId">Caso exista, verifica strong links em linhas de transação de produto anteriores</param>
        /// <returns><see langword="true"/> caso tenha strong links, caso contrário <see langword="false"/>.</returns>
        public static bool StrongLinksCheck(int? productTransactionId = null, int? productTransactionRowId = null)
        {
            // Check if sP has strong links
            var hasStrongLinks = HasStrongLinks(out var strongLinks, productTransactionId, productTransactionRowId);

            // If sp has strong links, send notifications
            if (hasStrongLinks)
            {
                SendStrongLinksNotifications(strongLinks);
            }

            return hasStrongLinks;
        }

        public static bool HasStrongLinks(out List<ProductTransactionRow> strongLinks, int? productTransactionId = null, int? productTransactionRowId = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return HasStrongLinks(dbContext, out strongLinks, productTransactionId, productTransactionRowId);
            }
        }

        public static bool HasStrongLinks(ErpDatabaseContainer dbContext, out List<ProductTransactionRow> strongLinks,
            int? productTransactionId = null, int? productTransactionRowId = null)
        {
            // Matches rows of the given document or the single given row. With both ids null,
            // nothing matches and the result is false. Only links whose target document's type is
            // a strong link count.
            strongLinks = dbContext.ProductTransactionRows
                    .Where(x => (
                                       (productTransactionId.HasValue && x.ProductTransactionId == productTransactionId.Value)
                                       || (productTransactionRowId.HasValue && x.Id == productTransactionRowId.Value)
                               )
                               && x.LinkedProductTransactionRowId != null
                               && x.LinkedProductTransactionRow.ProductTransaction.TransactionType.IsStrongLink
                               && !x.IsDeleted).Include(x => x.ProductTransaction.TransactionType).ToList();
            return strongLinks.Any();
        }

        public static void SendStrongLinksNotifications(List<ProductTransactionRow> strongLinks)
        {
            foreach (var pRow in strongLinks)
            {
                NotificationAlertManager.Send(
                        App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.LinkedProductTransaction.Label"),
                        $"{pRow.ProductTransaction.TransactionType.Description}" + "\r\n" +
                        pRow.ProductTransaction.DocumentNumber +
                        " " + App.Resources.GetByKey("Entities.Default.Properties.Row.Label")
                        + " " + pRow.RowNumber.ToString("00"), NotificationType.Warning);
            }
        }

        /// <summary>
        ///     Obtém o número de casas decimais, usadas para apresentar os preços dos produtos de uma determinada moeda
        /// </summary>
        /// <param name="currencyId">Id da moeda (opcional, default - moeda definida como default na base de dados)</param>
        /// <returns>Número de casas decimais de preço mais uma casa decimal, máximo permitido 7</returns>
        public static int GetProductPriceDecimals(int productId, int? currencyId = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                /* Se o id da moeda não foi passado, obter o id default da base de dados */
                if (currencyId.IsNullOrZero())
                {
                    currencyId = CurrencyModel.GetDefaultCurrency().Id;
                }

                return GetProductPriceDecimals(productId, currencyId.Value, dbContext);
            }
        }

        /// <summary>
        ///     Obtém o número de casas decimais, usadas para apresentar os preços dos produtos de uma determinada moeda
        /// </summary>
        /// <param name="currencyId">Id da moeda (opcional, default - moeda definida como default na base de dados)</param>
        /// <returns>Número de casas decimais de preço mais uma casa decimal, máximo permitido 7</returns>
        public static int GetProductPriceDecimals(int productId, int currencyId, ErpDatabaseContainer dbContext)
        {
            /* Get currency decimal places */
            var currencyDecimals = CurrencyModel.GetCurrencyDecimals(currencyId, productId, 0, dbContext);
            /* Get extra decimal places based on product price management (Always consider at least 1 extra decimal place) */
            var productPriceDecimals = Math.Max(AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement").ToString().Length - 1, 0);

            // Capped at 7. Example: 2 currency decimals plus 2 extra gives 4.
            return Math.Min(currencyDecimals + productPriceDecimals, 7);
        }

        /// <summary>
        ///     Obtém o montante de uma linha de transação de produto, com descontos, custos,
        ///     expedições, SCA, IVA e descontos de condições de pagamento aplicados
        /// </summary>
        /// <param name="productTransactionRowId">Id da linha de transação de produto (use 0 para novas linhas)</param>
        /// <returns>Montante da linha de transação de produto</returns>
        public static decimal GetRowAmount(int productTransactionRowId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return GetRowAmount(productTransactionRowId, dbContext);
            }
        }

        /// <summary>
        ///     Obtém o montante de uma linha de transação de produto, com descontos, custos,
        ///     expedições, SCA, IVA e descontos de condições de pagamento aplicados
        /// </summary>
        /// <param name="productTransactionRowId">Id da linha de transação de produto (use 0 para novas linhas)</param>
        /// <returns>Montante da linha de transação de produto</returns>
        public static decimal GetRowAmount(int productTransactionRowId, ErpDatabaseContainer dbContext)
        {
            // First throws for an id with no saved row. New rows must use the overload that takes
            // the entity.
            var p = dbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRowId)
                    .Include(md => md.ProductTransaction.PaymentMethod)
                    .Include(md => md.ProductTransaction.TransactionType).First();

            return GetRowAmount(p, dbContext);
        }

        /// <summary>
        ///     Obtém o montante de uma linha de transação de produto, com descontos, custos,
        ///     expedições, SCA, IVA e descontos de condições de pagamento aplicados
        /// </summary>
        /// <param name="productTransactionRow">Linha de transação de produto</param>
        /// <returns>Montante da linha de transação de produto</returns>
        public static decimal GetRowAmount(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext)
        {
            var advacedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit = AppSettings
                    .GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");

            /* Obter o montante da linha de transação de produto */
            var result = dbContext.GetProductTransactionRowAmount(productTransactionRow.Id,
                productTransactionRow.InvoiceQuantity,
                productTransactionRow.InvoiceValuePerUnit,
                productTransactionRow.ValuePerUnitDiscount,
                productTransactionRow.Discount1,
                productTransactionRow.Discount2,
                productTransactionRow.DiscountAmount,
                productTransactionRow.ProductTransaction.Discount1,
                productTransactionRow.ProductTransaction.Discount2,
                productTransactionRow.ProductTransaction.PaymentMethodId != null
                    ? productTransactionRow.ProductTransaction.PaymentMethod.Discount1 : 0,
                productTransactionRow.ProductTransaction.PaymentMethodId != null
                    ? productTransactionRow.ProductTransaction.PaymentMethod.Discount2 : 0,
                productTransactionRow.VatId,
                productTransactionRow.ConaiId,
                productTransactionRow.ConaiWeight,
                productTransactionRow.ConaiPriceDate,
                advacedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit,
                productTransactionRow.ProductTransaction.TransactionType.IsAdvanceInvoiceDocument);

            return result.NetAmount;
        }

        /// <summary>
        ///     Obtém o montante de uma linha de transação de produto, com descontos, custos,
        ///     expedições, SCA, IVA e descontos de condições de pagamento aplicados
        /// </summary>
        /// <param name="productTransactionRow">Linha de transação de produto</param>
        /// <returns>Montante da linha de transação de produto</returns>
        public static decimal GetRowAmount(ProductTransactionRow productTransactionRow)
        {
            var advacedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit = AppSettings
                    .GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The navigation property may not be loaded on detached entities, so it is read
                // from the database by id when missing.
                var paymentMethod = productTransactionRow.ProductTransaction.PaymentMethod;
                if (paymentMethod == null)
                {
                    if (productTransactionRow.ProductTransaction.PaymentMethodId != null)
                        paymentMethod = dbContext.PaymentMethods.FirstOrDefault(x =>
                                x.Id == productTransactionRow.ProductTransaction.PaymentMethodId);
                }

                var transactionType = productTransactionRow.ProductTransaction.TransactionType;
                if (transactionType == null)
                {
                    var transactionTypeId = productTransactionRow.ProductTransaction.TransactionTypeId;
                    // Throws if the transaction type cannot be found, because
                    // IsAdvanceInvoiceDocument is read from it below.
                    transactionType = dbContext.TransactionTypes.FirstOrDefault(x => x.Id == productTransactionRow.ProductTransaction.TransactionTypeId);
                }

                /* Obter o montante da linha de transação de produto */
                var result = dbContext.GetProductTransactionRowAmount(productTransactionRow.Id,
                    productTransactionRow.InvoiceQuantity,
                    productTransactionRow.InvoiceValuePerUnit,
                    productTransactionRow.ValuePerUnitDiscount,
                    productTransactionRow.Discount1,
                    productTransactionRow.Discount2,
                    productTransactionRow.DiscountAmount,
                    productTransactionRow.ProductTransaction.Discount1,
                    productTransactionRow.ProductTransaction.Discount2,
                    paymentMethod != null ? paymentMethod.Discount1 : 0,
                    paymentMethod != null ? paymentMethod.Discount2 : 0,
                    productTransactionRow.VatId,
                    productTransactionRow.ConaiId,
                    productTransactionRow.ConaiWeight,
                    productTransactionRow.ConaiPriceDate,
                    advacedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit,
                    transactionType.IsAdvanceInvoiceDocument);

                return result.NetAmount;
            }
        }

        /// <summary>
        /// Obtém o valor de uma factura de adiantamento em função da percentagem de adiantamento.
        /// </summary>
        public static decimal GetAdvanceInvoiceAmount(ProductTransactionRow productTransactionRow,
            decimal _quantity, decimal price, decimal? advanceInvoicePercentage, Product product,
            Customer customer,
            List<Charge> charges,
            ErpDatabaseContainer dbContext)
        {
            // Falls back to 2 decimals when the product has no group value.
            var decimals = dbContext.Products.Where(x => x.Id == product.Id).Select(x => x.ProductGroup.DecimalsNumber)
                        .DefaultIfEmpty(2).First();

            // A quantidade da receção é multiplicada pela percentagem de adiantamento 
            // (Ex [Percentagem Adiantamento = 20, Quantidade = 10], quantidade = 10 * (20 / 100) = 2)
            _quantity = Math.Round(_quantity * ((advanceInvoicePercentage ?? 100) / 100), decimals);

            /* obter o montante da factura de adiantamento da linha em questão */
            var productAmount = GetAdvanceInvoiceDiscountedAmount(productTransactionRow, _quantity, price, dbContext);
            var conaiAmount = GetAdvanceInvoiceConaiAmount(productTransactionRow, product, customer, _quantity, dbContext);

            /* obter e adicionar o valor dos custos a este montante */
            var chargesAmount = GetChargesDiscountedAmount(productTransactionRow, dbContext, charges) *
                                ((advanceInvoicePercentage ?? 100) / 100);
            
            return productAmount + conaiAmount + chargesAmount;
        }

        /// <summary>
        /// Obtem o montante do adiantamento com descontos quantitativos/percentuais aplicados
        /// </summary>
        public static decimal GetAdvanceInvoiceDiscountedAmount(ProductTransactionRow productTransactionRow, decimal quantity,
            decimal price, ErpDatabaseContainer dbContext)
        {
            // Discounts compound, each one applied to what the previous one left. Example: 100
            // with 10% then 5% gives 90, then 85.5.
            decimal amount = quantity * (price - productTransactionRow.ValuePerUnitDiscount.GetValueOrDefault());

            if (!productTransactionRow.Discount1.IsNullOrZero())
            {
                amount -= (amount) / 100 * productTransactionRow.Discount1.Value;
            }

            if (!productTransactionRow.Discount2.IsNullOrZero())
            {
                amount -= (amount) / 100 * productTransactionRow.Discount2.Value;
            }
            
            var advanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscounts = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");
            if (advanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscounts)
            {
                if (!productTransactionRow.ProductTransaction.Discount1.IsNullOrZero())
                {
                    amount -= (amount) / 100 * productTransactionRow.ProductTransaction.Discount1.Value;
                }

                if (!productTransactionRow.ProductTransaction.Discount2.IsNullOrZero())
                {
                    amount -= (amount) / 100 * productTransactionRow.ProductTransaction.Discount2.Value;
                }

                if (!productTransactionRow.ProductTransaction.PaymentMethodId.IsNullOrZero())
                {
                    var paymentMethod = productTransactionRow.ProductTransaction.PaymentMethod;
                    if (paymentMethod == null)
                    {
                        // Throws if the id points to a missing payment method.
                        paymentMethod = dbContext.PaymentMethods.Where(x => x.Id == productTransactionRow.ProductTransaction.PaymentMethodId.Value)
                                .First();
                    }

                    if (!paymentMethod.Discount1.IsNullOrZero())
                    {
                        amount -= (amount) / 100 * paymentMethod.Discount1;
                    }

                    if (!paymentMethod.Discount2.IsNullOrZero())
                    {
                        amount -= (amount) / 100 * paymentMethod.Discount2;
                    }
                }   
            }

            // The fixed discount amount is subtracted last, after all the percentages, then the
            // result is rounded to 2 decimals.
            amount = Math.Round(amount - productTransactionRow.DiscountAmount.GetValueOrDefault(), 2);
            return amount;
        }

        /// <summary>
        /// Obtem o montante do conai do adiantamento 
        /// </summary>
        public static decimal GetAdvanceInvoiceConaiAmount(ProductTransactionRow productTransactionRow, Product product, Customer customer, decimal quantity, ErpDatabaseContainer dbContext)
        {
            // The producing-customer type is read from a setting so its id is not hard-coded.
            var secondRegistryCustomerTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProducingCustomerTypes:Yes");

            /* Não aplicar o conai no caso do tipo de cliente seja exonerado de taxas ou se tenha o tipo de cliente Cliente Produtor
             * tenho o id 2 e não posso usar o campo IsSecondRegistry porque esse campo é customizado
             */

            if (customer.IsExonerated || (customer.ProducingCustomerTypeId == secondRegistryCustomerTypeId))
            {
                return 0;
            }
            var conai = 0m;
            var conaiWeight = product.ConaiWeight.GetValueOrDefault() * quantity;
            // Without a Conai price date on the row, the document date is used.
            var conaiPriceDate = productTransactionRow.ConaiPriceDate.HasValue ? productTransactionRow.ConaiPriceDate.Value : productTransactionRow.ProductTransaction.DocumentDate;
            var conaiCodificationPrice = dbContext.ConaiCodificationPrices
                    .Where(x => !x.IsDeleted && x.ConaiCodificationId == product.ConaiId && x.Date <= conaiPriceDate).ToList().OrderBy(x => x.Date)
                    .LastOrDefault()?.Price ?? 0;

            var measureUnit = AppSettings.GetValue("DepositInformations.ConaiMeasureUnit");
            if (measureUnit.Equals("KG"))
            {
                // Weight per 1000 priced units. Example: 2500 at price 10 gives 25. Any unit other
                // than KG divides by a further 1000.
                conai = conaiWeight / 1000 * conaiCodificationPrice;
            }
            else
            {
                conai = conaiWeight / 1000 / 1000 * conaiCodificationPrice;
            }

            var currentConaiCodificationCeiling = customer.CustomerConaiCeilings.FirstOrDefault(x =>
                    !x.IsDeleted && x.ConaiCodificationId == product.ConaiId && x.EffectiveDate <= conaiPriceDate
                                 && x.ExpirationDate >= conaiPriceDate);

            if (currentConaiCodificationCeiling != null)
            {
                // A ceiling valid on the date replaces the general one. Example: 25 with a 40%
                // ceiling gives 10.
                conai = (conai / 100) * currentConaiCodificationCeiling.ConaiCeiling;
            }
            else
            {
                // Without any ceiling on the customer, 100% applies, so the amount is unchanged.
                var generalCeiling = conai / 100 * (customer.ConaiCeiling ?? 100);
                conai = generalCeiling;
            }

            return Math.Round(conai, 2);
        }

        /// <summary>
        /// Obtém o valor total com descontos aplicados dos custos no caso de uma factura de adiantamento
        /// </summary>
        public static decimal GetChargesDiscountedAmount(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext, List<Charge> charges)
        {
            var advanceInvoiceAdvancedProcedureConsiderAdvancedCharges = AppSettings
                    .GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureConsiderAdvancedCharges");

            // With the setting off, charges add nothing to the advance.
            if (!advanceInvoiceAdvancedProcedureConsiderAdvancedCharges)
            {
                return 0;
            }

            var total = 0m;
            /* Obter a lista de custos da transação de produto */

            foreach (var charge in charges)
            {
                // Each charge goes through the same compounding discounts as the row itself. The
                // sum is rounded only once, at the end.
                var chargeAmountWithDiscounts = charge.Price - charge.PriceDiscount;

                if (!charge.Discount1.IsNullOrZero())
                {
                    chargeAmountWithDiscounts -= (chargeAmountWithDiscounts) / 100 * charge.Discount1;
                }

                if (!charge.Discount2.IsNullOrZero())
                {
                    chargeAmountWithDiscounts -= (chargeAmountWithDiscounts) / 100 * charge.Discount2;
                }

                var advanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscounts = AppSettings.GetValue<bool>("DepositInformations.AdvanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscountsInRowValuePerUnit");
                if (advanceInvoiceAdvancedProcedureAddHeaderAndPaymentMethodDiscounts)
                {
                    if (!productTransactionRow.ProductTransaction.Discount1.IsNullOrZero())
                    {
                        chargeAmountWithDiscounts -= (chargeAmountWithDiscounts) / 100 * productTransactionRow.ProductTransaction.Discount1.Value;
                    }

                    if (!productTransactionRow.ProductTransaction.Discount2.IsNullOrZero())
                    {
                        chargeAmountWithDiscounts -= (chargeAmountWithDiscounts) / 100 * productTransactionRow.ProductTransaction.Discount2.Value;
                    }

                    if (!productTransactionRow.ProductTransaction.PaymentMethodId.IsNullOrZero())
                    {
                        var paymentMethod = productTransactionRow.ProductTransaction.PaymentMethod;
                        if (paymentMethod == null)
                        {
                            paymentMethod = dbContext.PaymentMethods.Where(x => x.Id == productTransactionRow.ProductTransaction.PaymentMethodId.Value)
                                    .First();
                        }

                        if (!paymentMethod.Discount1.IsNullOrZero())
                        {
                            chargeAmountWithDiscounts -= (chargeAmountWithDiscounts) / 100 * paymentMethod.Discount1;
                        }

                        if (!paymentMethod.Discount2.IsNullOrZero())
                        {
                            chargeAmountWithDiscounts -= (chargeAmountWithDiscounts) / 100 * paymentMethod.Discount2;
                        }
                    }
                }

                total = total + chargeAmountWithDiscounts.GetValueOrDefault();
            }

            return Math.Round(total, 2);
        }

        /// <summary>
        ///     Obtém a despesa unitária do valor unitário de uma linha de transação de produto,
        ///     convertido do valor com IVA, para o valor sem IVA
        /// </summary>
        /// <param name="productTransactionRow">Linha de transação de produto</param>
        /// <returns>Despesa unitária do valor unitario da linha de transação de produto, convertida</returns>
        public static decimal GetExchangedExpensePerUnit(this ProductTransactionRow productTransactionRow)
        {
            // A null or 0 expense falls back to the pre-expense value, then to 0.
            var result = !productTransactionRow.ExpensePerUnit.IsNullOrZero() ? productTransactionRow.ExpensePerUnit.Value : productTransactionRow.PreExpensePerUnit.GetValueOrDefault();

            /* Converter o preço unitário da linha com base na taxa de câmbio (Se existir) */
            if (!productTransactionRow.ExchangeRateValue.IsNullOrZero())
            {
                result /= productTransactionRow.ExchangeRateValue.Value;
            }
            else if (!productTransactionRow.ProductTransaction.ExchangeRateValue.IsNullOrZero())
            {
                result /= productTransactionRow.ProductTransaction.ExchangeRateValue.Value;
            }

            return result;
        }

        /// <summary>
        /// Obtém a despesa unitária do valor da linha
        /// </summary>
        public static decimal GetExpensePerUnit(ProductTransactionRow productTransactionRow)
        {
            var result = !productTransactionRow.ExpensePerUnit.IsNullOrZero() ? productTransactionRow.ExpensePerUnit.Value : productTransactionRow.PreExpensePerUnit.GetValueOrDefault();

            return result;
        }

        /// <summary>
        ///     Obtém o montante do desconto de uma linha de transação de produto,
        ///     convertido do valor com IVA, para o valor sem IVA
        /// </summary>
        /// <param name="productTransactionRow">Linha de transação de produto</param>
        /// <returns>Despesa unitária do valor unitario da linha de transação de produto, convertida</returns>
        public static decimal GetExchangedDiscountAmount(this ProductTransactionRow productTransactionRow)
        {
            var result = productTransactionRow.DiscountAmount.GetValueOrDefault();

            /* Converter o preço unitário da linha com base na taxa de câmbio (Se existir) */
            if (!productTransactionRow.ExchangeRateValue.IsNullOrZero())
            {
                result /= productTransactionRow.ExchangeRateValue.Value;
            }
            else if (!productTransactionRow.ProductTransaction.ExchangeRateValue.IsNullOrZero())
            {
                result /= productTransactionRow.ProductTransaction.ExchangeRateValue.Value;
            }

            return result;
        }

        /// <summary>
        ///     Obtem o stock atual de um produto, usando opcionalmente outros parâmetros alem do produto
        ///     para decidir quais as movimentações a usar para calcular o stock
        /// </summary>
        /// <param name="productId">Id do produto</param>
        /// <param name="depositTypeIds">Lista de tipos de depósitos (opcional)</param>
        /// <param name="date">Data a que o stock deve ser consultado</param>
        /// <param name="depositId">Deposito que deve ser consultado (opcional)</param>
        /// <param name="linkedProductId">ProductId da linha da produção (necessárido para as querys de faturação à produção)</param>
        /// <param name="productionOrderRowId">productionOrderRowId da linha da produção (necessárido para as querys de faturação à produção)</param>
        /// <param name="deliveryId">deliveryId (necessárido para as querys de faturação à produção e a encomenda de cliente caso exista)</param>
        /// <param name="isFiscal">TransactionType para a qual o calculo esta a ser realizado</param>
        /// <param name="isManagement">TransactionType para a qual o calculo esta a ser realizado</param>
        /// <returns>Stock atual do produto</returns>
        public static decimal GetProductCurrentStock(int productId, DateTime? date,
            List<int> depositTypeIds = null, int? depositId = null,
            int? linkedProductId = null,
            int? productionOrderRowId = null,
            int? deliveryId = null,
            bool isFiscal = false,
            bool isManagement = false,
            bool getMainQuantity = true)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                decimal result = StocksHelpers.GetProductCurrentStock(App.IsF1, productId,
                    date, dbContext, depositTypeIds, depositId, linkedProductId,
                    productionOrderRowId, deliveryId, isFiscal, isManagement, getMainQuantity);

                return result;
            }
        }

        /// <summary>
        ///     Obtém o stock atual de um produto, usando opcionalmente outros parâmetros além do produto
        ///     para decidir quais as movimentações a usar para calcular o stock
        /// </summary>
        /// <param name="dbContext">DbContext</param>
        /// <param name="productId">Id do produto</param>
        /// <param name="depositTypeIds">Lista de tipos de depósitos (opcional)</param>
        /// <param name="date">Data a que o stock deve ser consultado</param>
        /// <param name="depositId">Deposito que deve ser consultado (opcional)</param>
        /// <param name="linkedProductId">ProductId da linha da produção (necessárido para as querys de faturação à produção)</param>
        /// <param name="productionOrderRowId">productionOrderRowId da linha da produção (necessárido para as querys de faturação à produção)</param>
        /// <param name="deliveryId">deliveryId (necessárido para as querys de faturação à produção e a encomenda de cliente caso exista)</param>
        /// <param name="isFiscal">TransactionType para a qual o calculo esta a ser realizado</param>
        /// <param name="isManagement">TransactionType para a qual o calculo esta a ser realizado</param>
        /// <returns>Stock atual do produto</returns>
        public static decimal GetProductCurrentStock(int productId, DateTime? date, ErpDatabaseContainer dbContext, List<int> depositTypeIds = null,
            int? depositId = null,
            int? linkedProductId = null,
            int? productionOrderRowId = null,
            int? deliveryId = null,
            bool isFiscal = false,
            bool isManagement = false,
            bool getMainQuantity = true,
            bool shouldConsiderSuspended = false)
        {
            return StocksHelpers.GetProductCurrentStock(App.IsF1, productId,
                    date, dbContext, depositTypeIds, depositId, linkedProductId,
                    productionOrderRowId, deliveryId, isFiscal, isManagement, getMainQuantity, shouldConsiderSuspended);
        }

        /// <summary>
        ///     Asynchronous method to obtain the current stock of a product, using optionally other parameters to decide which
        ///     movements to use for calculating stock.
        /// </summary>
        /// <param name="productId">Product ID</param>
        /// <param name="depositTypeIds">List of deposit types (optional)</param>
        /// <param name="date">Date for which the stock should be checked</param>
        /// <param name="depositId">Deposit to be checked (optional)</param>
        /// <param name="linkedProductId">ProductId of the production line (required for production billing queries)</param>
        /// <param name="productionOrderRowId">
        ///     ProductionOrderRowId of the production line (required for production billing queries)
        /// </param>
        /// <param name="deliveryId">DeliveryId (required for production billing queries and customer orders if applicable)</param>
        /// <param name="isFiscal">TransactionType for which the calculation is being made</param>
        /// <param name="isManagement">TransactionType for which the calculation is being made</param>
        /// <returns>The current stock of the product</returns>
        public static async Task<decimal> GetProductCurrentStockAsync(
            ErpDatabaseContainer dbContext,
            int productId,
            DateTime? date,
            List<int> depositTypeIds = null,
            int? depositId = null,
            int? linkedProductId = null,
            int? productionOrderRowId = null,
            int? deliveryId = null,
            bool isFiscal = false,
            bool isManagement = false)
        {
            decimal result = await StocksHelpers.GetProductCurrentStockAsync(App.IsF1, productId,
                date, dbContext, depositTypeIds, depositId, linkedProductId,
                productionOrderRowId, deliveryId, isFiscal, isManagement);

            return result;
        }

        public static void DeleteLinkedRows(List<ProductTransactionRow> linkedProductTransactionRows, ErpDatabaseContainer dbContext, int sourceProductTransactionId)
        {

            foreach (var linkedProductransactionRow in linkedProductTransactionRows)
            {
                // Se a linha ligada aponta para mais que uma linha de outra sp ou esta sp é a sp de origem desta row, apenas remove a linha.
                if ((linkedProductransactionRow.ProductTransaction.ProductTransactionRows.Any(
                     x => x.Id != linkedProductransactionRow.Id && !x.IsDeleted)) 
                     || linkedProductransactionRow.ProductTransactionId == sourceProductTransactionId)
                {
                    if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId ==
                        DynaTransactionTypeModel.InboundTreatmentId)
                    {
                        DynaInboundProductTransactionRowModel dynaInboundPtrm = new DynaInboundProductTransactionRowModel(linkedProductransactionRow);
                        dynaInboundPtrm.Delete(dbContext);
                    }
                    else if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId ==
                             DynaTransactionTypeModel.OutboundTreatmentId)
                    {
                        DynaOutboundProductTransactionRowModel dynaOutboundPtrm = new DynaOutboundProductTransactionRowModel(linkedProductransactionRow);
                        dynaOutboundPtrm.Delete(dbContext);
                    }
                    else if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId ==
                             DynaTransactionTypeModel.TransformationTreatmentId)
                    {
                        DynaTransformationProductTransactionRowModel dynaTransformationPtrm =
                                new DynaTransformationProductTransactionRowModel(linkedProductransactionRow);
                        dynaTransformationPtrm.Delete(dbContext);
                    }
                }
                // Caso contrario se esta linha apenas esta ligada a esta sp, elimina a SP (as linhas a SP serão eliminadas em cascade)
                else
                {
                    if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId ==
                        DynaTransactionTypeModel.InboundTreatmentId)
                    {
                        DynaInboundProductTransactionModel dynaInboundPtm =
                                new DynaInboundProductTransactionModel((linkedProductransactionRow.ProductTransaction));
                        dynaInboundPtm.Delete(dbContext);
                    }
                    else if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId ==
                             DynaTransactionTypeModel.OutboundTreatmentId)
                    {
                        DynaOutboundProductTransactionModel dynaOutboundPtm =
                                new DynaOutboundProductTransactionModel((linkedProductransactionRow.ProductTransaction));
                        dynaOutboundPtm.Delete(dbContext);
                    }
                    else if (linkedProductransactionRow.ProductTransaction.TransactionType.TreatmentId ==
                             DynaTransactionTypeModel.TransformationTreatmentId)
                    {
                        DynaTransformationProductTransactionModel dynaTransformationPtm =
                                new DynaTransformationProductTransactionModel((linkedProductransactionRow.ProductTransaction));
                        dynaTransformationPtm.Delete(dbContext);
                    }
                }
            }
        }

        public static void RemoveLinkedRowsReference(List<ProductTransactionRow> linkedProductTransactionRows,
            ErpDatabaseContainer dbContext)
        {
            foreach (var linkedPtr in linkedProductTransactionRows)
            {
                linkedPtr.LinkedProductTransactionRowId = null;
            }
            // Saves immediately, so clearing the references is committed even when the list is
            // empty.
            dbContext.SaveChanges();
        }

        public static async Task<bool> CheckMaxRowsAndMaxPalletsRules(int productTransactionId, int? customerId, ErpDatabaseContainer dbContext)
        {
            //no productransaction or customer selected
            if (productTransactionId.IsNullOrZero() || customerId.IsNullOrZero())
            {
                return true;
            }
            var customer = dbContext.Customers.Where(x => x.Id == customerId).AsNoTracking().First();
            //no validation rules for this customer (default 0 from database)
            if (customer.MaxRowsPerProductTransaction.IsNullOrZero() && customer.MaxPalletsPerProductTransactionRow.IsNullOrZero())
            {
                return true;
            }

            var productTransaction = dbContext.ProductTransactions
                .Where(x => x.Id == productTransactionId)
                .Include(x => x.ProductTransactionRows.Select(pr => pr.ProductTransactionRowPallets))
                .AsNoTracking().First();

            // A limit of 0 with a value set still compares. For example, MaxRows 0 rejects any
            // document that has at least one row. This is reached only when the other limit is
            // non-zero.
            if (customer.MaxRowsPerProductTransaction.HasValue)
            {
                if (productTransaction.ProductTransactionRows.Where(x => !x.IsDeleted).Count() >
                    customer.MaxRowsPerProductTransaction.GetValueOrDefault())
                {
                    return false;
                }
            }

            if (customer.MaxPalletsPerProductTransactionRow.HasValue)
            {
                var productTransactionRows = productTransaction.ProductTransactionRows.Where(x => !x.IsDeleted);
                // Each live row is checked separately: one row with too many live pallets fails
                // the whole document.
                if (productTransactionRows.Any(x => x.ProductTransactionRowPallets.Where(rowPallet => !rowPallet.IsDeleted).Count() >
                                                    customer.MaxPalletsPerProductTransactionRow.GetValueOrDefault()))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool HasLaterMovements(int productTransactionId)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return HasLaterMovements(productTransactionId, dbContext);
            }
        }

        public static bool HasLaterMovements(int productTransactionId, ErpDatabaseContainer dbContext)
        {
            // With no pallets, palletIds is empty, both checks find nothing, and the method
            // returns false.
            var palletIds = dbContext.ProductTransactionRowPallets
                        .Where(x => x.ProductTransactionRow.ProductTransactionId == productTransactionId && !x.IsDeleted)
                        .Select(x => x.PalletId).ToList();

            IQueryable<ProductTransactionRowPallet> ptrpQuery = dbContext.ProductTransactionRowPallets
                        .Where(x => !x.IsDeleted && palletIds.Contains(x.PalletId));

            var ptrp = ptrpQuery.Select(x =>
                        new { x.Id, x.PalletId, ProductTransactionId = x.ProductTransactionRow.ProductTransactionId }).ToList();

            // A pallet has a later movement when another live pallet row with a higher Id refers
            // to the same pallet. This relies on Ids growing in the order movements were recorded.
            // The comparison runs in memory over the list loaded above.
            bool hasProductLaterMovements = ptrp.Where(x => x.ProductTransactionId == productTransactionId)
                        .Any(rowPallet =>
                            ptrp.Any(nextRowPallet =>
                                nextRowPallet.Id > rowPallet.Id && nextRowPallet.PalletId == rowPallet.PalletId));
            if (hasProductLaterMovements)
            {
                return true;
            }

            // Pallets created from one of this document's pallets (FatherPalletId) also count as
            // later movements.
            bool hasPalletLaterMovements = dbContext.Pallets.Any(x => !x.IsDeleted && x.FatherPalletId != null && palletIds.Contains(x.FatherPalletId.Value));

            return hasPalletLaterMovements;
        }

        /// <summary>
        /// The same rule for one pallet row: a live pallet row of the same pallet with a higher Id,
        /// or a live pallet made from that pallet. An unsaved row has none.
        /// </summary>
        public static bool HasLaterMovements(ErpDatabaseContainer dbContext, ProductTransactionRowPallet rowPallet)
        {
            if (rowPallet.Id == 0)
            {
                return false;
            }

            return dbContext.ProductTransactionRowPallets.Any(x => !x.IsDeleted && x.PalletId == rowPallet.PalletId && x.Id > rowPallet.Id)
                || dbContext.Pallets.Any(x => !x.IsDeleted && x.FatherPalletId == rowPallet.PalletId);
        }

        /// <summary>
        /// Whether a document's core fields (customer, destination, date, series) may still change:
        /// only while no later movement rests on its pallets. An unsaved document always may.
        /// </summary>
        public static async Task<bool> CanAlterCoreInformations(int productTransactionId, DateTime documentDate)
        {
            if (productTransactionId == 0)
            {
                return true;
            }

            return !await HasLaterMovementsAsync(productTransactionId);
        }

        public static async Task<bool> HasLaterMovementsAsync(int productTransactionId)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var result = await HasLaterMovementsAsync(productTransactionId, dbContext);
                return result;
            }
        }

        public static async Task<bool> HasLaterMovementsAsync(int productTransactionId, ErpDatabaseContainer dbContext)
        {
            var palletIds = await dbContext.ProductTransactionRowPallets
                    .Where(x => x.ProductTransactionRow.ProductTransactionId == productTransactionId && !x.IsDeleted)
                    .Select(x => x.PalletId).ToListAsync();

            IQueryable<ProductTransactionRowPallet> ptrpQuery = dbContext.ProductTransactionRowPallets
                    .Where(x => !x.IsDeleted && palletIds.Contains(x.PalletId));

            var ptrp = await ptrpQuery.Select(x =>
                    new { x.Id, x.PalletId, ProductTransactionId = x.ProductTransactionRow.ProductTransactionId }).ToListAsync();

            // Same rule as the synchronous version: a higher Id on the same pallet, or a child
            // pallet, is a later movement.
            bool hasProductLaterMovements = ptrp.Where(x => x.ProductTransactionId == productTransactionId)
                    .Any(rowPallet =>
                            ptrp.Any(nextRowPallet =>
                                    nextRowPallet.Id > rowPallet.Id && nextRowPallet.PalletId == rowPallet.PalletId));
            if (hasProductLaterMovements)
            {
                return true;
            }

            bool hasPalletLaterMovements = await dbContext.Pallets.AnyAsync(x => !x.IsDeleted && x.FatherPalletId != null && palletIds.Contains(x.FatherPalletId.Value));

            return hasPalletLaterMovements;
        }

        public static int RawMaterialUsagesInternalTransactionTypeId
        {
            get
            {
                // Cached once per process. If the setting is empty, the cache stays empty and the
                // lookup repeats on each read. An unknown code caches 0.
                if (!_rawMaterialUsagesInternalTransactionTypeId.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        string internalTransactionTypeCode = AppSettings.GetValue("DepositInformations.MaterialPickingInternalTransactionType");
                        if (!string.IsNullOrEmpty(internalTransactionTypeCode))
                        {
                            _rawMaterialUsagesInternalTransactionTypeId = dbContext.TransactionTypes.Where(x => x.Code == internalTransactionTypeCode).Select(x => x.Id).FirstOrDefault();
                        }
                    }
                }

                return _rawMaterialUsagesInternalTransactionTypeId.GetValueOrDefault();
            }
        }

        public static int RawMaterialUsagesSuspendedInternalTransactionTypeId
        {
            get
            {
                if (!_rawMaterialUsagesSuspendedInternalTransactionTypeId.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        string suspendedInternalTransactionTypeCode = AppSettings.GetValue("DepositInformations.MaterialPickingsSuspendedInternalTransactionType");
                        if (!string.IsNullOrEmpty(suspendedInternalTransactionTypeCode))
                        {
                            _rawMaterialUsagesSuspendedInternalTransactionTypeId = dbContext.TransactionTypes.Where(x => x.Code == suspendedInternalTransactionTypeCode).Select(x => x.Id).FirstOrDefault();
                        }
                    }
                }

                return _rawMaterialUsagesSuspendedInternalTransactionTypeId.GetValueOrDefault();
            }
        }

        /// <summary>
        ///     Tipo de documento Entrada de Terceiros para as Requisições
        /// </summary>
        public static int RawMaterialUsagesThirdPartyTransactionTypeId
        {
            get
            {
                if (!_rawMaterialUsagesThirdPartyTransactionTypeId.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        string thirdPartyTransactionTypeCode =
                            AppSettings.GetValue("DepositInformations.MaterialPickingThirdPartyTransactionType");
                        if (thirdPartyTransactionTypeCode != null && thirdPartyTransactionTypeCode != string.Empty)
                        {
                            _rawMaterialUsagesThirdPartyTransactionTypeId = dbContext.TransactionTypes.Where(x => x.Code == thirdPartyTransactionTypeCode)
                                    .Select(x => x.Id).FirstOrDefault();
                        }
                    }
                }

                return _rawMaterialUsagesThirdPartyTransactionTypeId.GetValueOrDefault();
            }
        }


        public static int RawMaterialUsagesSuspendedThirdPartyTransactionTypeId
        {
            get
            {
                if (!_rawMaterialUsagesSuspendedThirdPartyTransactionTypeId.HasValue)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        string suspendedThirdPartyTransactionTypeCode =
                                AppSettings.GetValue("DepositInformations.MaterialPickingsSuspendedThirdPartyTransactionType");
                        if (suspendedThirdPartyTransactionTypeCode != null && suspendedThirdPartyTransactionTypeCode != string.Empty)
                        {
                            _rawMaterialUsagesSuspendedThirdPartyTransactionTypeId = dbContext.TransactionTypes
                                    .Where(x => x.Code == suspendedThirdPartyTransactionTypeCode).Select(x => x.Id).FirstOrDefault();
                        }
                    }
                }

                return _rawMaterialUsagesSuspendedThirdPartyTransactionTypeId.GetValueOrDefault();
            }
        }

        /// <summary>
        ///     Devolve se a linha de transação de produto está fechada
        /// </summary>
        /// <param name="productTransactionRow">Linha de transação de produto</param>
        /// <param name="dbContext">DbContext</param>
        /// <param name="documentDate">Data de dia do documento, nao necessariamente a documentdate atual da linha</param>
        /// <param name="transactionTypeIsIsManagementIdNotManaged">
        ///     Propriedade IsManagement de tipo de transação atualmente selecionado em frontend,
        ///     caso seja editado em frontend e utilizador nao grave (o que normalmente acontece com marcação do campo é via manually_modified), nao existirá row em bd
        ///     No storeProcedure GetProductCurrentStock o campo usado é o IsManagement da linha, nao do input do validatedaaccessresult
        /// </param>
        public static bool? GetProductTransactionRowIsClosed(ProductTransactionRow productTransactionRow, ErpDatabaseContainer dbContext, DateTime documentDate, bool transactionTypeIsIsManagementIdNotManaged)
        {
            // Rows without a delivery have no closed state to compute. Null tells the caller to
            // leave the flag alone.
            if (productTransactionRow.DeliveryId.IsNullOrZero())
            {
                return null;
            }
            // FirstOrDefault is not null-checked. A DeliveryId pointing to a missing delivery
            // throws on the next line.
            var delivery = dbContext.Deliveries.Include("ProductionOrderRow.Order").Include("SalesOrderRow.Order").AsNoTracking().FirstOrDefault(x => x.Id == productTransactionRow.DeliveryId.Value);
            // The production-order path applies only when the row carries the same product the
            // delivery produces. For other products the method returns null.
            if (!delivery.ProductionOrderRowId.IsNullOrZero() && delivery.ProductionOrderRow.ProductId == productTransactionRow.ProductId)
            {
                return IsLockedDeliveriesTresholdSurpassed(productTransactionRow, delivery, dbContext, documentDate, transactionTypeIsIsManagementIdNotManaged);
            }
            else if (!delivery.SalesOrderRowId.IsNullOrZero() && productTransactionRow.ProductId == delivery.SalesOrderRow.ProductId)
            {
                var closeShippingOrderOutboundRow = AppSettings.GetValue<bool>("ManufacturingInformations.OutboundShouldCloseLockedOrderWhenReachingOrdered");
                // Locked orders go through the shipping threshold only when the setting asks for
                // it. Otherwise they fall back to the stock-based check below.
                if (!delivery.SalesOrderRow.Order.IsLocked || closeShippingOrderOutboundRow)
                {
                    // When the setting forces closing on reaching the ordered quantity, the
                    // threshold is fixed at 100%, even on locked orders.
                    decimal closeShippingOrderOutboundRowThresholdPercentage = 1;
                    if (!closeShippingOrderOutboundRow)
                    {
                        closeShippingOrderOutboundRowThresholdPercentage = AppSettings.GetValue<decimal>("ManufacturingInformations.CloseShippingOrderOutboundRowThresholdPercentage");
                    }
                    return IsShippingOnlyDeliveriesTresholdSurpassed(productTransactionRow, delivery, dbContext, closeShippingOrderOutboundRowThresholdPercentage);
                }
                else if (delivery.SalesOrderRow.Order.IsLocked)
                {
                    return IsLockedDeliveriesTresholdSurpassed(productTransactionRow, delivery, dbContext, documentDate, transactionTypeIsIsManagementIdNotManaged);
                }
            }
            return null;
        }

        public static bool IsLockedDeliveriesTresholdSurpassed(ProductTransactionRow productTransactionRow, Delivery delivery, ErpDatabaseContainer dbContext, DateTime documentDate, bool transactionTypeIsIsManagementIdNotManaged)
        {
            var finishedRowProductIsClosed = false;
            if (!delivery.ProductionOrderRowId.IsNullOrZero())
            {
                finishedRowProductIsClosed = dbContext.ProductionOrderRows.Where(x => x.Id == delivery.ProductionOrderRowId).AsNoTracking()
                        .Select(x => x.IsClosed).DefaultIfEmpty(false).First();
            }
            if (!delivery.SalesOrderRowId.IsNullOrZero())
            {
                // Finds the production order row that pairs with the sales order row by matching
                // the order id and row number. If both links exist, this result overrides the one
                // above.
                finishedRowProductIsClosed = dbContext.ProductionOrderRows
                        .Where(x => x.ProductionOrderId != null && x.ProductionOrderId == delivery.SalesOrderRow.SalesOrderId && x.RowNumber == delivery.SalesOrderRow.RowNumber && !x.IsDeleted).AsNoTracking()
                        .Select(x => x.IsClosed).DefaultIfEmpty(false).First();
            }
            // Stock is only compared once the paired production row is closed. Before that, the
            // delivery row never closes.
            if (!finishedRowProductIsClosed)
            {
                return false;
            }
            var shouldConsiderSuspended = AppSettings.GetValue<bool>("Outbounds.DeliveriesCreation.ShouldConsiderSuspended");
            var stock = GetProductCurrentStock(productTransactionRow.ProductId
                        , date: null
                        , depositTypeIds: null
                        , depositId: null
                        , linkedProductId: productTransactionRow.LinkedProductId
                        , productionOrderRowId: productTransactionRow.ProductionOrderRowId
                        , deliveryId: delivery.Id
                        , isFiscal: transactionTypeIsIsManagementIdNotManaged
                        , isManagement: !transactionTypeIsIsManagementIdNotManaged
                        , dbContext: dbContext,
                         shouldConsiderSuspended: shouldConsiderSuspended);

            var transactionMainQuantity = dbContext.ProductTransactionRows.Where(x => x.Id == productTransactionRow.Id).AsNoTracking()
                    .Select(x => x.MainQuantity).DefaultIfEmpty(0).FirstOrDefault();

            // The row closes when stock left for this delivery, plus the quantity this row already
            // had in the database, is no more than the row's new main quantity. The saved quantity
            // is added back because the stock figure already counts it. A new row (Id 0) reads 0.
            // Example: stock 3, saved 5, new 8 gives 3 + 5 = 8 <= 8, so the row closes.
            return (stock + transactionMainQuantity <= productTransactionRow.MainQuantity);
        }

        public static bool? IsShippingOnlyDeliveriesTresholdSurpassed(ProductTransactionRow productTransactionRow, Delivery delivery, ErpDatabaseContainer dbContext, decimal tresholdPercentage)
        {
            //returning null means we dont want to close
            if (!delivery.SalesOrderRow.Order.IsLocked && productTransactionRow.IsClosed)
            {
                return null;
            }
            // stock de encomenda de saída
            var deliveryOutboundValues = dbContext.ProductTransactionRows
                .Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId
                && x.Delivery.SalesOrderRowId == delivery.SalesOrderRowId
                && x.ProductId == delivery.SalesOrderRow.ProductId
                && x.Id != productTransactionRow.Id
                && !x.IsDeleted).Select(x => x.MainQuantity).DefaultIfEmpty(0).Sum();

            // stock de encomenda de entrada
            var deliveryInboundValues = dbContext.ProductTransactionRows
                .Where(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId
                && x.Delivery.SalesOrderRowId == delivery.SalesOrderRowId
                && x.ProductId == delivery.SalesOrderRow.ProductId && !x.IsDeleted).Select(x => x.MainQuantity).DefaultIfEmpty(0).Sum();

            // The net shipped quantity excludes this row's saved copy and then adds its current
            // MainQuantity, so an edited row is counted once with its new value. Example: other
            // outbounds 70, inbounds (returns) 10, this row 40 gives 70 - 10 + 40 = 100.
            var stock = deliveryOutboundValues - deliveryInboundValues + productTransactionRow.MainQuantity;

            // The threshold is a fraction, not a percent: 1 means the full ordered quantity.
            // Example: ordered 100 with threshold 0.95 closes once 95 is reached.
            return (stock >= (delivery.SalesOrderRow.Quantity * tresholdPercentage));
        }

        /// <summary>
        /// With allowExternalDeposits the deposits outside the user's employee deposits are listed
        /// too, as a filter over documents of every deposit needs.
        /// </summary>
        public static Dictionary<int, string> GetUserAvailableDeposits(int currentDepositId = 0, bool? hideOrShowSubContractorDeposits = null, System.Linq.Expressions.Expression<Func<Deposit, bool>> additionalExpression = null, bool allowExternalDeposits = false)
        {
            using (ErpDatabaseContainer dbContext =
                    new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // The current deposit stays listed even when inactive, so an existing selection
                // can still be shown.
                var depositsQuery = dbContext.Deposits.Where(x => !x.IsDeleted && (x.IsActive || (currentDepositId != 0 && x.Id == currentDepositId)));


                //hide the possibility to produce to subcontractors deposits
                if (hideOrShowSubContractorDeposits != null)
                {
                    // True hides subcontractor deposits, false shows only them, and null applies
                    // no filter.
                    if (hideOrShowSubContractorDeposits.Value)
                    {
                        depositsQuery = depositsQuery.Where(x =>
                            x.DepositTypeId != DepositModel.SubcontractorWorkDepositTypesId);
                    }
                    else
                    {
                        depositsQuery = depositsQuery.Where(x =>
                            x.DepositTypeId == DepositModel.SubcontractorWorkDepositTypesId);
                    }
                }

                if (additionalExpression != null)
                {
                    depositsQuery = depositsQuery.Where(additionalExpression);
                }

                int selectedUserId = SessionHandler.CurrentSession?.UserId ?? 0;

                // The restriction is on when this secure field is hidden for the user.
                bool executionConstrainOnProductTransactionsCreationIsActive = dbContext.UserSecureFields
                    .Any(x => x.SecureField.Name
                              .Equals("CanUserCreateProductTransactionsOnlyWithHisEmployeesDeposits")
                              && x.UserId == selectedUserId
                              && !x.IsVisible
                              && !x.IsDeleted);

                if (executionConstrainOnProductTransactionsCreationIsActive && !allowExternalDeposits)
                {
                    using (AuthenticationDatabaseContainer dbContextAuthentication =
                        new AuthenticationDatabaseContainer())
                    {
                        var authenticationEntity = dbContextAuthentication.AuthenticationEntities.FirstOrDefault(x => x.UserId == selectedUserId && !x.isDeleted && x.DatabaseId == null);

                        if (authenticationEntity != null)
                        {
                            int currentDatabaseId = DatabaseContextManager.ConnectionStringsManager.SelectedDatabase?.Id ?? 0;

                            if (currentDatabaseId != 0)
                            {
                                var depositIds = dbContextAuthentication.EmployeesDeposits
                                .Where(x => x.DatabaseId == currentDatabaseId &&
                                x.EmployeeId == authenticationEntity.TableRecordId &&
                                               !x.isDeleted).Select(x => x.TableRecordId).ToList();
                                // Limits the list to the employee's deposits in the current
                                // database, keeping the current deposit.
                                depositsQuery = depositsQuery.Where(x => depositIds.Contains(x.Id) || x.Id == currentDepositId);
                            }
                        }
                    }
                }

                // Ids are unique, so ToDictionary cannot hit duplicate keys. The Code order is
                // kept only as the dictionary's insertion order.
                return depositsQuery.OrderBy(x => x.Code).ToList()
                        .Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
            }
        }

        /// <summary>
        ///     Peso bruto do documento: a soma dos pesos brutos das suas linhas não apagadas
        /// </summary>
        public static decimal GetGrossWeight(int productTransactionId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == productTransactionId && !x.IsDeleted).ToList()
                        .Sum(x => ProductTransactionRowHelpers.GetGrossTheoricalWeight(x, dbContext));
            }
        }

        /// <summary>
        ///     Peso líquido do documento: a soma dos pesos líquidos das suas linhas não apagadas
        /// </summary>
        public static decimal GetNetWeight(int productTransactionId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.ProductTransactionRows.Where(x => x.ProductTransactionId == productTransactionId && !x.IsDeleted).ToList()
                        .Sum(x => ProductTransactionRowHelpers.GetNetWeight(x, dbContext));
            }
        }

        public enum ViewReasons
        {
            DocumentBlocked, // - Documento bloqueado
            DocumentBlockedByMe, // - Bloqueado por mim
            EditDenied, // - Alterações negadas
            DateBlocked, // - Data bloqueada
            StateBlocked, // - Estado Bloqueado
            SupplierLotUsed, // - Lote utilizado
            NotView // - Não visualizar
        }
    }
}
