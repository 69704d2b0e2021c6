/*
 * Turns valuation progress into ValuationProgress snapshots and hands them to an optional
 * callback, holding back per-product updates that come sooner than a minimum interval after the
 * previous send. One stopwatch, started at construction, times the loading phase, the product loop
 * and the remaining-time estimate. Calls are expected in the order ReportLoading, Start,
 * ReportProduct once per product, then ReportCompleted, since Start sets the totals, the loop
 * start time and the last-send time that the later calls rely on.
 */
using System;
using System.Diagnostics;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>Builds the progress states and decides when to send them.</summary>
    class ValuationProgressReporter
    {
        readonly Action<ValuationProgress> _callback;
        readonly Stopwatch _stopwatch;
        readonly TimeSpan _minimumInterval;
        /// <summary>
        /// Stopwatch reading when the product loop began, so the per-product estimate leaves out
        /// the loading time before it.
        /// </summary>
        TimeSpan _loopStarted;
        TimeSpan _lastReport;
        int _totalProducts;
        int _processedProducts;

        public TimeSpan Elapsed => _stopwatch.Elapsed;

        public ValuationProgressReporter(Action<ValuationProgress> callback, int minimumIntervalMilliseconds)
        {
            _callback = callback;
            _minimumInterval = TimeSpan.FromMilliseconds(minimumIntervalMilliseconds);
            _stopwatch = Stopwatch.StartNew();
            _lastReport = TimeSpan.MinValue;
        }

        public void ReportLoading()
        {
            Report(new ValuationProgress
            {
                Phase = ValuationPhase.LoadingData,
                Elapsed = _stopwatch.Elapsed
            });
        }

        public void Start(int totalProducts)
        {
            _totalProducts = totalProducts;
            _processedProducts = 0;
            _loopStarted = _stopwatch.Elapsed;
            Report(Build(ValuationPhase.ValuingProducts, 0));
        }

        public void ReportProduct(int productId)
        {
            // The product is counted before the throttle check, so a held-back update still
            // advances the count. Example with a 500 ms interval: after a send at 0 ms, products
            // finishing at 200 and 400 ms are held back, and the one at 600 ms is sent with all
            // three counted.
            _processedProducts++;

            // Always send the last one, so that the interface reports completion even on a throttled interval.
            if (_stopwatch.Elapsed - _lastReport < _minimumInterval && _processedProducts < _totalProducts)
                return;

            Report(Build(ValuationPhase.ValuingProducts, productId));
        }

        public void ReportCompleted()
        {
            var progress = Build(ValuationPhase.Completed, 0);
            progress.Percentage = 100;
            progress.EstimatedRemaining = TimeSpan.Zero;
            Report(progress);
        }

        /// <summary>
        /// Percentage is processed over total, rounded to two decimals (1 of 3 gives 33.33), and
        /// zero when there are no products.
        /// </summary>
        ValuationProgress Build(ValuationPhase phase, int productId)
        {
            var progress = new ValuationProgress
            {
                Phase = phase,
                TotalProducts = _totalProducts,
                ProcessedProducts = _processedProducts,
                CurrentProductId = productId,
                Elapsed = _stopwatch.Elapsed,
                Percentage = _totalProducts > 0 ? Math.Round((decimal) _processedProducts / _totalProducts * 100m, 2) : 0
            };

            if (_processedProducts > 0 && _processedProducts < _totalProducts)
            {
                // Average time per product since the loop began, times the products left: 4 done
                // in 2000 ms out of 10 gives 500 ms × 6 = 3000 ms. Outside 0 < processed < total
                // the estimate is not set here.
                var millisecondsPerProduct = (_stopwatch.Elapsed - _loopStarted).TotalMilliseconds / _processedProducts;
                // Products vary a lot in complexity, so this is a moving estimate, never an exact promise.
                progress.EstimatedRemaining = TimeSpan.FromMilliseconds(millisecondsPerProduct * (_totalProducts - _processedProducts));
            }

            return progress;
        }

        void Report(ValuationProgress progress)
        {
            // The send time is stamped before the callback runs, so time spent inside the callback
            // counts toward the next interval.
            _lastReport = _stopwatch.Elapsed;
            _callback?.Invoke(progress);
        }
    }
}
