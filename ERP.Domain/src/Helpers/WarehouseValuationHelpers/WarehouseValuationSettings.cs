/*
 * Holds the warehouse valuation configuration: the closing date, the limits on transfer-cost
 * iterations, and the decimal places used to round unit costs and values. Load builds it from
 * application settings and falls back to the static defaults.
 */
using ERP.Domain.Components;
using ERP.Domain.Helpers.WarehouseValuationHelpers;
using System;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers {
	/// <summary>Settings used by the warehouse stock valuation process.</summary>
	public class WarehouseValuationSettings {
		public const string InventoryClosurePath = "DepositInformations.LastProductsValues";
		public const string MaxIterationsPath = "DepositInformations.ValuationMaxIterations";
		public const string MaxTolerancePath = "DepositInformations.ValuationMaxTolerancePercent";
		/// <summary>
		/// These are static, writable defaults that Load reads on each call, so changing them
		/// affects every later Load.
		/// </summary>
		public static int DefaultMaxTransferIterations = 10;
		public static decimal DefaultMaxTransferTolerancePercent = 0.5M;
		public static int DefaultUnitCostDecimals = 7;
		public static int DefaultValueDecimals = 2;
		public static int DefaultProgressIntervalMilliseconds = 250;

		public DateTime InventoryClosure { get; set; }
		public int MaxTransferIterations { get; set; }
		public decimal MaxTransferTolerancePercent { get; set; }
		public int UnitCostDecimals { get; set; }
		public int ValueDecimals { get; set; }
		public int ProgressIntervalMilliseconds { get; set; }

		public static WarehouseValuationSettings Load() {
			DateTime inventoryClosure = AppSettings.GetValue<DateTime>(InventoryClosurePath);
			// An unset closing date comes back as default(DateTime), and the load fails rather
			// than continue without a starting point.
			if (inventoryClosure == default) {
				throw new InvalidOperationException($"The setting {InventoryClosurePath} is not set: the warehouse closing date is required to know where the valuation starts from.");
			}

			// Unparsable, zero or negative values leave a non-positive number here, which the
			// defaults below replace. The tolerance is read with invariant culture, so 0.75 must
			// use a dot.
			int.TryParse(AppSettings.GetValue(MaxIterationsPath), out int maxIterations);
			decimal.TryParse(AppSettings.GetValue(MaxTolerancePath), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal maxTolerance);

			return new WarehouseValuationSettings {
				InventoryClosure = inventoryClosure,
				MaxTransferIterations = maxIterations > 0 ? maxIterations : DefaultMaxTransferIterations,
				MaxTransferTolerancePercent = maxTolerance > 0 ? maxTolerance : DefaultMaxTransferTolerancePercent,
				UnitCostDecimals = DefaultUnitCostDecimals,
				ValueDecimals = DefaultValueDecimals,
				ProgressIntervalMilliseconds = DefaultProgressIntervalMilliseconds
			};
		}

		/// <summary>
		/// Midpoints round away from zero: with 7 decimals, 1.23456785 becomes 1.2345679.
		/// </summary>
		public decimal RoundCost(decimal value) {
			return Math.Round(value, UnitCostDecimals, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// With 2 decimals, 2.345 becomes 2.35 and -2.345 becomes -2.35.
		/// </summary>
		public decimal RoundValue(decimal value) {
			return Math.Round(value, ValueDecimals, MidpointRounding.AwayFromZero);
		}
	}
}
