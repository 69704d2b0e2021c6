namespace ERP.Domain.Helpers
{
    /// <summary>
    /// The outcome of the purchase validation of one requirement or purchase request: what was
    /// done with it and what the caller has to do next.
    /// </summary>
    public class ValidationResultItem
    {
        /// <summary>
        /// The validated record; 0 stands for the whole batch (when validation is not enabled).
        /// </summary>
        public int EntityId { get; set; }

        /// <summary>
        /// The PurchaseValidation row written when the record was validated.
        /// </summary>
        public int? PurchaseValidationId { get; set; }

        public ValidationActionType ValidationActionType { get; set; }

        public RequiredActionType RequiredActionType { get; set; }
    }
}
