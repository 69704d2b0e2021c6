/*
 * Holds one rule for choosing a payment method from a customer's payment term, comparing the
 * order's payment method against a given ID.
 */
namespace ERP.Core
{
    public class PaymentTermReplacePaymentMethod
    {
        public string PaymentTermID { get; set; }
        public string ConditionOperator { get; set; }
        public string ComparisonOperatorOrderPaymentMethodIs { get; set; }

        public string PaymentMethodToCompareID { get; set; }

        /// <summary>
        /// The defaults are the "Y" condition and the "=" comparison, matching the first operator
        /// in each list that SalesOrderBusinessApprovalFlow offers.
        /// </summary>
        public PaymentTermReplacePaymentMethod()
        {
            ConditionOperator = "Y";
            ComparisonOperatorOrderPaymentMethodIs = "=";
        }

        public class PaymentTermReplacePaymentMethodConditionOperator
        {
            public string OperatorValue { get; set; }
        }
    }
}
