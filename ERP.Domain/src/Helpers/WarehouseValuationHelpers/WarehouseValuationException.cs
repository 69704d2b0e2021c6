using System;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// Raised when a valuation run is about to write values computed with failures.
    /// </summary>
    public class WarehouseValuationException : Exception
    {
        /// <summary>
        /// Gets the result of the run that failed.
        /// </summary>
        public ValuationResult PartialResult { get; private set; }

        /// <summary>
        /// The result is kept whole, with every article, not only the failed ones.
        /// </summary>
        public WarehouseValuationException(String message, ValuationResult partialResult) : base(message)
        {
            this.PartialResult = partialResult;
        }
    }
}
