/*
 * Builds a table of up to ten recent production runs of one machine on one product, each with the
 * speed it actually reached, compared with the speed planned in an estimate's machine parameters.
 * The constructor reads the configured sheets/parts measure unit id, decides from it whether an
 * alternative speed column is shown, and then calls _loadItems. _loadItems queries routing status
 * rows and divides their quantities by the scale from _getScale. It turns each row into a
 * MachineRealSpeedItem, calling _calculateRealSpeed with the unit factor for the main speed and
 * with a factor of 1 for the alternative speed.
 */
using ERP.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using ERP.Domain.Components;
using ERP.Domain.Estimates.Classes;
using System.Linq;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows;

namespace ERP.Core.ViewModels.Estimates
{
    public class MachineRealSpeedsViewModel : BaseViewModel
    {
        #region Constants

        /// <summary>
        /// Limits the table to the ten rows with the newest order dates.
        /// </summary>
        private const int MaxItems = 10;

        #endregion

        #region Properties

        public List<MachineRealSpeedItem> Items { get; set; }

        public string SpeedMeasureUnit { get; set; }

        public string AlternativeSpeedMeasureUnit { get; set; }

        public Visibility AlternativeSpeedVisibility { get; set; }
        
        #endregion

        #region Constructor

        public MachineRealSpeedsViewModel(EstimateMachineParam estimateMachineParam, int productId)
            : base(true)
        {
            var sheetsPartsMeasureUnitId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachinesSpeedMeasureUnits:Sheets-Parts");

            // The alternative speed, computed with a unit factor of 1, is shown only when the
            // estimate's speed unit differs from the configured sheets/parts unit.
            var hasAlternativeSpeed = estimateMachineParam.ProductionSpeedMeasureUnitId != sheetsPartsMeasureUnitId;

            SpeedMeasureUnit = estimateMachineParam.ProductionSpeedMeasureUnit;
            AlternativeSpeedVisibility = hasAlternativeSpeed ? Visibility.Visible : Visibility.Collapsed;

            // The unit name is looked up only when the column is visible, and FirstOrDefault
            // leaves it null if no combo box item has that id.
            if (hasAlternativeSpeed)
                AlternativeSpeedMeasureUnit = DbContext.ComboBoxItems.Where(x => x.Id == sheetsPartsMeasureUnitId).Select(x => x.Name).FirstOrDefault();

            Items = _loadItems(estimateMachineParam, productId, hasAlternativeSpeed);
        }

        #endregion

        #region Private methods

        private List<MachineRealSpeedItem> _loadItems(EstimateMachineParam estimateMachineParam, int productId, bool hasAlternativeSpeed)
        {
            var machineId = estimateMachineParam.MachineId;
            
            // A null or zero UnitQuantity falls back to 1, so the division cannot fail. Otherwise,
            // MachineQuantity 4 with UnitQuantity 2 gives a factor of 2.
            var unitFactor = ((decimal?)estimateMachineParam.UnitQuantity).IsNullOrZero() ? 1 : estimateMachineParam.MachineQuantity / estimateMachineParam.UnitQuantity;

            var scale = _getScale(estimateMachineParam);

            // Only rows that are not deleted, belong to this machine and product, and have a
            // parent routing status are kept.
            var query = DbContext.ProductionOrderRowRoutingStatus
                .Where(x => !x.IsDeleted)
                .Where(x => x.MachineId == machineId)
                .Where(x => x.ProductionOrderRow.ProductId == productId)
                .Where(x => x.FatherProductionOrderRowRoutingStatusId != null);

            // Quantity and GoodQuantity are divided by the scale inside the projection. Sorting by
            // order date descending before Take keeps the ten newest rows.
            var machineRealSpeedItem = query
                .Select(x => new
                {
                    OrderNumber = x.ProductionOrderRow.Order.DocumentNumber,
                    OrderDate = x.ProductionOrderRow.Order.Date,
                    RowNumber = x.ProductionOrderRow.RowNumber,
                    OrderQuantity = x.ProductionOrderRow.Quantity,
                    Sequence = x.Sequence,
                    RouteNumber = x.RouteValue,
                    Quantity = x.Quantity / scale,
                    GoodQuantity = x.GoodQuantity / scale,
                    RunTime = x.RunTime,
                    NetRunTime = x.NetRunTime,
                    SetupTime = x.SetUpTime,
                    NetSetupTime = x.NetSetUpTime

                })
                .OrderByDescending(x => x.OrderDate)
                .Take(MaxItems)
                .ToList();

            var items = new List<MachineRealSpeedItem>();

            foreach (var item in machineRealSpeedItem)
            {
                var speed = _calculateRealSpeed(item.Quantity, item.RunTime, unitFactor);

                // Order 1234 with zero-based row 0 gives DocumentNumber "1234.01".
                // IsSpeedAboveEstimate stays null when no speed could be computed.
                var newItem = new MachineRealSpeedItem
                {
                    Date = item.OrderDate,
                    RouteNumber = item.RouteNumber,
                    OrderQuantity = item.OrderQuantity,
                    SetupTime = item.SetupTime,
                    DocumentNumber = string.Format("{0}.{1:00}", item.OrderNumber, item.RowNumber + 1),
                    Quantity = item.Quantity,
                    Speed = speed,
                    AlternativeSpeed = hasAlternativeSpeed ? _calculateRealSpeed(item.Quantity, item.RunTime, 1) : null,
                    IsSpeedAboveEstimate = speed.HasValue ? speed >= estimateMachineParam.ProductionSpeed : (bool?)null
                };

                items.Add(newItem);
            }

            return items;
        }

        /// <summary>
        /// Returns the floor of quantity times unit factor times 60, divided by run time. For
        /// example, quantity 500, factor 2 and run time 30 give 2000. A null or zero quantity or
        /// run time returns null and avoids the division.
        /// </summary>
        private decimal? _calculateRealSpeed(decimal? quantity, int? runTime, decimal unitFactor)
        {
            if (quantity.IsNullOrZero() || runTime.IsNullOrZero())
                return default(decimal?);

            return Math.Floor((quantity.Value * unitFactor * 60) / runTime.Value);
        }


        /// <summary>
        /// Walks the machine params of the same routing sequence from the highest Sequence down,
        /// multiplying the scale by NumberOut/NumberIn, and stops once the param passed in has been
        /// included. For example, (in 1, out 4) and then (in 2, out 1) give 4 and then 2. If the
        /// param is never reached, the product over all of them is returned.
        /// </summary>
        private decimal _getScale(EstimateMachineParam estimateMachineParam)
        {
            decimal scale = 1;

            var parentParams = estimateMachineParam.EstimateParams.MachineParams
              .Where(x => x.RoutingSequence == estimateMachineParam.RoutingSequence).OrderByDescending(x => x.Sequence).ToList();

            foreach (var machineParam in parentParams)
            {
                var numberOut = machineParam.NumberOut;
                var numberIn = machineParam.NumberIn;

                scale = scale / numberIn * numberOut;

                if (machineParam == estimateMachineParam)
                    return scale;
            }

            return scale;
        }

        #endregion
    }

    /// <summary>
    /// A row of the real speed table. Speed and AlternativeSpeed are null when quantity or run time
    /// was missing or zero.
    /// </summary>
    public class MachineRealSpeedItem
    {
        public DateTime Date { get; set; }

        public string DocumentNumber { get; set; }

        public decimal Quantity { get; set; }

        public decimal OrderQuantity { get; set; }

        public int? SetupTime { get; set; }

        public decimal RouteNumber { get; set; }

        public decimal? Speed { get; set; }

        public decimal? AlternativeSpeed { get; set; }

        public bool? IsSpeedAboveEstimate { get; set; }
    }
}
