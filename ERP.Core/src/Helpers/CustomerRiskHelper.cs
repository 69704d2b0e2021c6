/*
 * Builds lists of warning messages that say whether a customer may take an order, where an empty
 * list means no warning. The first method loads the customer by id and turns its manual flag or
 * block id into messages. The second method checks credit risk against row amounts while the order
 * is still being edited. It takes either a customized branch based on the model's Risk or a branch
 * that loads the customer's rate limits. Each method opens and disposes its own database container
 * on each call.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Utilities.MathExtensions;
using TomsToolbox.Essentials;

namespace ERP.Core.Helpers
{
    public static class CustomerRiskHelper
    {
        /// <summary>
        /// Checks whether the given customer has a manual or automatic blocking.
        /// Returns an empty list when not blocked (or blocking is bypassed).
        /// </summary>
        public static List<string> GetBlockedCustomerErrors(int customerId, bool hasNewProductionOrderRows)
        {
            var result = new List<string>();
            using var dataAccessProvider = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            // The bypass flag is part of the query, so a bypassed customer comes back null and
            // ends with an empty list, just like an unknown id.
            var customer = dataAccessProvider.Customers.Where(x => x.Id == customerId && !x.IsRiskBlockingsBypassActive).FirstOrDefault();
            // A manual block returns one message at once, without looking at BlockId.
            if (customer.IsNotNull() && customer.IsBlockIdManual)
            {
                result.Add(Properties.Resources.Entities_Default_Properties_BlockedCustomer_Label);
                return result;
            }
            if (customer.IsNotNull() && !customer.BlockId.IsNullOrZero())
            {
                // BlockedId and OrdersBlockId give the same general label; any other non-zero
                // block id except the production one adds nothing.
                if (customer.BlockId == CustomerModel.BlockedId || customer.BlockId == CustomerModel.OrdersBlockId)
                {
                    result.Add(Properties.Resources.Entities_Default_Properties_BlockedCustomer_Label);
                }

                if (customer.BlockId == CustomerModel.ProductionOrdersBlockId)
                {
                    // A production-order block warns only when the order adds new production rows,
                    // so editing only existing rows passes.
                    if (hasNewProductionOrderRows)
                    {
                        result.Add(Properties.Resources.Entities_Default_Properties_ProductionBlockedCustomer_Label);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Live credit-limit check. Evaluates risk using the in-progress row amounts so
        /// the user sees the blocked-customer warning while editing, before any save.
        /// </summary>
        public static List<string> GetLiveRiskErrors(CustomerModel customerModel, IEnumerable<decimal> newRowsAmounts, IEnumerable<decimal> rowsAmounts)
        {
            var result = new List<string>();
            if (customerModel.Entity.IsRiskBlockingsBypassActive)
            {
                return result;
            }
            // The setting is read on every call; false turns off the live check entirely.
            var checkForLiveRisk = AppSettings.GetValue<bool>("Advanced.Orders.ShouldCheckCustomerToBlockLive");
            if (checkForLiveRisk == false)
            {
                return result;
            }

            if (CustomizedCode.IsDORDANIA())
            {
                // With no new rows there is no warning, even if Risk is already negative.
                if (newRowsAmounts.Any() == false) return result;

                if (!customerModel.ShouldCheckRiskInfos) return result;

                var risk = customerModel.Risk;
                if (risk < 0)
                {
                    result.Add(Properties.Resources.Validator_ValidationRules_Custom_Orders_CustomerWillBeBlocked_Text);
                }
                var newRowsAmount = newRowsAmounts.Sum();
                // Example: Risk 100 and new rows 30 and 80 sum to 110, so 100 - 110 = -10 gives
                // the detailed message. If Risk is already below zero and the sum is non-negative,
                // both messages are added.
                if (customerModel.Risk - newRowsAmount < 0)
                {
                    var message = new System.Text.StringBuilder();
                    message.AppendLine(Properties.Resources.Validator_ValidationRules_Custom_Orders_CustomerWillBeBlocked_Text);
                    message.AppendLine($"{Properties.Resources.Entities_Customer_Properties_TotalCreditLimit_Label}: {customerModel.TotalCreditLimit:N2}");
                    message.AppendLine($"{Properties.Resources.Entities_Customer_Properties_TotalRisk_Label}: {customerModel.TotalRisk:N2}");
                    message.AppendLine($"{Properties.Resources.Entities_ProductTransactionRow_Properties_Amount_Label} ({Properties.Resources.Entities_Default_Properties_Order_Label}): {newRowsAmount:N2}");
                    result.Add(message.ToString());
                }

                return result;
            }

            // This branch tests each of rowsAmounts on its own against TotalRisk, not their
            // running total. Example: RiskAmount 1000, TotalRisk 900, rows 50 then 150: 950
            // passes, 1050 adds the message.
            if (customerModel.Entity.RateId.IsNullOrZero() == false)
            {
                using var dataAccessProvider = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
                var rate = dataAccessProvider.Rates.Where(x => x.Id == customerModel.Entity.RateId).FirstOrDefault();
                if (rate.IsNotNull())
                {
                    if (rate.RiskAmount != null || rate.RiskPercentage != null)
                    {
                        foreach (var rowAmount in rowsAmounts)
                        {
                            if (rate.RiskAmount != null)
                            {
                                if (rate.RiskAmount.Value < customerModel.TotalRisk + rowAmount)
                                {
                                    result.Add(Properties.Resources.Validator_ValidationRules_Custom_Orders_CustomerWillBeBlocked_Text);
                                    // A break ends the whole loop, so at most one message comes
                                    // from this branch, and the percentage test is skipped for
                                    // that row.
                                    break;
                                }
                            }
                            if (rate.RiskPercentage != null)
                            {
                                // A zero or negative credit limit skips the percentage test, which
                                // avoids dividing by zero.
                                if (customerModel.TotalCreditLimit > 0)
                                {
                                    var risk = (customerModel.TotalRisk + rowAmount) / customerModel.TotalCreditLimit * 100;
                                    // RiskPercentage is compared with the excess over the limit.
                                    // Example: TotalRisk 1100 plus a row of 100 over a limit of
                                    // 1000 gives 120, and 120 - 100 = 20 exceeds a RiskPercentage
                                    // of 10.
                                    if (risk - 100 > rate.RiskPercentage.Value)
                                    {
                                        result.Add(Properties.Resources.Validator_ValidationRules_Custom_Orders_CustomerWillBeBlocked_Text);
                                        break;
                                    }
                                }
                            }

                        }
                    }
                }
            }

            return result;
        }
    }
}
