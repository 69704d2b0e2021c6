using System;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>
    /// Reports how far a valuation run has gone.
    /// </summary>
    public class ValuationProgress
    {
        /// <summary>
        /// Gets or sets the phase the run is in.
        /// </summary>
        public ValuationPhase Phase { get; set; }

        /// <summary>
        /// Gets or sets the number of articles to value.
        /// </summary>
        public Int32 TotalProducts { get; set; }

        /// <summary>
        /// Gets or sets the number of articles already valued.
        /// </summary>
        public Int32 ProcessedProducts { get; set; }

        /// <summary>
        /// Gets or sets the id of the article being valued.
        /// </summary>
        public Int32 CurrentProductId { get; set; }

        /// <summary>
        /// Gets or sets the percentage of the articles already valued.
        /// </summary>
        public Decimal Percentage { get; set; }

        /// <summary>
        /// Gets or sets the time elapsed since the run has started.
        /// </summary>
        public TimeSpan Elapsed { get; set; }

        /// <summary>
        /// Gets or sets the estimated time remaining, when it can be estimated.
        /// </summary>
        public TimeSpan? EstimatedRemaining { get; set; }

        public override String ToString()
        {
            // While loading, the count and percentage are not meaningful yet, so only the elapsed
            // time is shown.
            if (this.Phase == ValuationPhase.LoadingData)
            {
                // The hh format wraps at 24 hours: a run of 25 hours shows "01:00:00".
                return "Loading data, elapsed " + this.Elapsed.ToString(@"hh\:mm\:ss");
            }

            // Without an estimate the text says "unknown" instead of a zero time.
            var remaining = this.EstimatedRemaining.HasValue ? this.EstimatedRemaining.Value.ToString(@"hh\:mm\:ss") : "unknown";

            return String.Format("{0:0.00}% ({1}/{2}), elapsed {3}, remaining {4}", this.Percentage, this.ProcessedProducts, this.TotalProducts, this.Elapsed.ToString(@"hh\:mm\:ss"), remaining);
        }
    }
}
