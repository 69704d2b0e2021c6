/*
 * Holds the settings that steer sales-order approval. The top-level setting switches the
 * commercial, portfolio and inventory-separation steps on or off and owns one settings object for
 * the commercial flow and one for the portfolio flow. Both are created in the constructor, so
 * their lists exist and callers can add to them without null checks.
 * InitializeSettingsForSpecialCompanies then overwrites selected values for particular database
 * names; it expects the freshly built defaults and only ever adds or sets values, so every other
 * database keeps the constructor defaults.
 */
using System.Collections.Generic;

namespace ERP.Core
{
    public class SalesOrderApprovalFlowSetting
    {
        public bool ExecuteCommercialApproval { get; set; }

        public bool ExecutePortfolioApproval { get; set; }

        public bool ExecuteSeparationOfInventoryUnits { get; set; }
        
        public bool ApproveAndConfirmPhysicalSeparationWithoutRunningFlow { get; set; }
        public SalesOrderBusinessApprovalFlow BusinessApprovalFlow { get; set; }

        public SalesOrderPortfolioApprovalFlow PortfolioAppovalFlow { get; set; }

        /// <summary>
        /// Both sub-flows are created here so that InitializeSettingsForSpecialCompanies can set
        /// their properties and add to their lists directly.
        /// </summary>
        public SalesOrderApprovalFlowSetting()
        {
            BusinessApprovalFlow = new SalesOrderBusinessApprovalFlow();
            PortfolioAppovalFlow = new SalesOrderPortfolioApprovalFlow();
        }

        /// <summary>
        /// The match is an exact, case-sensitive string comparison; a name that matches neither
        /// group leaves every setting unchanged.
        /// </summary>
        public void InitializeSettingsForSpecialCompanies(string databaseName)
        {
            if (databaseName == "pocket" || databaseName == "brirotix" || databaseName == "pruebabrirotix")
            {
                BusinessApprovalFlow.RecalculateSalePriceItemIfClientHasRestrictedPriceChange = true;

                BusinessApprovalFlow.ReplaceDeadlineDaysOfThePaymentMethodWithZeroDays = true;
                // Add appends to the existing list, so calling this method twice on the same
                // object stores "002" twice.
                BusinessApprovalFlow.PaymentMethodToOverrideWithZeroDaysIds.Add("002");

                BusinessApprovalFlow.ReplacePaymentMethodToTheOrderAccordingToTheCustomerPaymentTerm = true;
                // This assignment replaces the list instead of adding to it, so calling again
                // leaves the same four rules. Each rule pairs a payment term with a comparison on
                // the order's current payment method; the "<>" entry applies when that method is
                // anything other than "002". None sets ConditionOperator, so all keep the "Y"
                // default.
                BusinessApprovalFlow.PaymentMethodToOverrideWithCustomerPaymentTerm = new List<PaymentTermReplacePaymentMethod>
                {
                    new PaymentTermReplacePaymentMethod
                    {
                        PaymentTermID = "001",
                        ComparisonOperatorOrderPaymentMethodIs = "=",
                        PaymentMethodToCompareID = "003"
                    },
                    new PaymentTermReplacePaymentMethod
                    {
                        PaymentTermID = "001",
                        ComparisonOperatorOrderPaymentMethodIs = "=",
                        PaymentMethodToCompareID = "004"
                    },
                    new PaymentTermReplacePaymentMethod
                    {
                        PaymentTermID = "002",
                        ComparisonOperatorOrderPaymentMethodIs = "<>",
                        PaymentMethodToCompareID = "002"
                    },
                    new PaymentTermReplacePaymentMethod
                    {
                        PaymentTermID = "003",
                        ComparisonOperatorOrderPaymentMethodIs = "=",
                        PaymentMethodToCompareID = "004"
                    }
                };

                // The constructor already turns the validation flag on, so setting this limit is
                // enough for it to take effect.
                BusinessApprovalFlow.MaximumPercentageVariationOfTheTotalSale = 20;

                PortfolioAppovalFlow.ApproveOrderIfPortfolioBalanceIsZeroForConfiguredPaymentMethods = true;
                PortfolioAppovalFlow.PaymentMethodForPortfolioBalanceZeroIds.Add("002");

                PortfolioAppovalFlow.ApproveOrderIfCustomerAveragePaymentIsLessThanOrEqualToSpecifiedDays = true;
                // This number of days works together with the average-payment approval flag set
                // just above.
                PortfolioAppovalFlow.MaximumDaysOfPaymentAccepted = 38;

                PortfolioAppovalFlow.MaximumDaysPastDuePortfolio = 3;

                PortfolioAppovalFlow.PercentageToleranceOverPortfolioQuota = 30;
            }
            else if (databaseName == "taldavio" || databaseName == "pruebaecg" || databaseName == "ecgprueba")
            {
                BusinessApprovalFlow.MaximumPercentageVariationOfTheTotalSale = 30;
            }
        }
    }

    public class SalesOrderBusinessApprovalFlow
    {
        public bool RecalculateSalePriceItemIfClientHasRestrictedPriceChange { get; set; }

        public bool ReplaceDeadlineDaysOfThePaymentMethodWithZeroDays { get; set; }

        public List<string> PaymentMethodToOverrideWithZeroDaysIds { get; set; }

        public bool ReplacePaymentMethodToTheOrderAccordingToTheCustomerPaymentTerm { get; set; }

        public List<PaymentTermReplacePaymentMethod> PaymentMethodToOverrideWithCustomerPaymentTerm { get; set; }

        public bool ValidateMaximumPercentageVariationOfTheTotalSale { get; set; }

        public decimal MaximumPercentageVariationOfTheTotalSale { get; set; }

        public bool ValidateTheMinimumSaleValue { get; set; }

        public bool ValidateBusinessApprovalMessage { get; set; }

        public List<PaymentTermReplacePaymentMethod.PaymentTermReplacePaymentMethodConditionOperator> ConditionOperators { get; set; }

        public List<PaymentTermReplacePaymentMethod.PaymentTermReplacePaymentMethodConditionOperator> ComparisonOperatorsOrderPaymentMethodIs { get; set; }

        /// <summary>
        /// Three validations start on, while the replacement and recalculation options start off
        /// until they are configured. The percentage limit starts at 0.
        /// </summary>
        public SalesOrderBusinessApprovalFlow()
        {
            ValidateBusinessApprovalMessage = true;
            ValidateTheMinimumSaleValue = true;
            ValidateMaximumPercentageVariationOfTheTotalSale = true;

            PaymentMethodToOverrideWithZeroDaysIds = new List<string>();
            PaymentMethodToOverrideWithCustomerPaymentTerm = new List<PaymentTermReplacePaymentMethod>();
            // These lists hold the operators a caller may pick from: one condition operator, "Y",
            // and two comparison operators, "=" and "<>".
            ConditionOperators = new List<PaymentTermReplacePaymentMethod.PaymentTermReplacePaymentMethodConditionOperator>
            {
                new PaymentTermReplacePaymentMethod.PaymentTermReplacePaymentMethodConditionOperator
                {
                    OperatorValue = "Y"
                }
            };

            ComparisonOperatorsOrderPaymentMethodIs = new List<PaymentTermReplacePaymentMethod.PaymentTermReplacePaymentMethodConditionOperator>
            {
                new PaymentTermReplacePaymentMethod.PaymentTermReplacePaymentMethodConditionOperator
                {
                    OperatorValue = "="
                },
                new PaymentTermReplacePaymentMethod.PaymentTermReplacePaymentMethodConditionOperator
                {
                     OperatorValue = "<>"
                }
            };
        }
    }

    public class SalesOrderPortfolioApprovalFlow
    {
        public bool ValidatePortfolioQuota { get; set; }

        public decimal PercentageToleranceOverPortfolioQuota { get; set; }

        public bool ValidatePastDuePortfolio { get; set; }

        public int MaximumDaysPastDuePortfolio { get; set; }

        public bool ApproveOrderIfPortfolioBalanceIsZeroForConfiguredPaymentMethods { get; set; }

        public List<string> PaymentMethodForPortfolioBalanceZeroIds { get; set; }

        public bool ApproveOrderIfCustomerAveragePaymentIsLessThanOrEqualToSpecifiedDays { get; set; }

        public int MaximumDaysOfPaymentAccepted { get; set; }

        /// <summary>
        /// Quota and past-due validation start on with a tolerance and day limit of 0, while the
        /// zero-balance and average-payment approvals start off.
        /// </summary>
        public SalesOrderPortfolioApprovalFlow()
        {
            PaymentMethodForPortfolioBalanceZeroIds = new List<string>();

            ValidatePortfolioQuota = true;
            ValidatePastDuePortfolio = true;
        }
    }
}
