/*
 * Values a product's stock by weighted average cost, month by month and per deposit. Run walks the
 * months of the context, treating each month whole or splitting it into days, and records every
 * deposit's end-of-month quantity and value. ProcessPeriod repeats ComputePeriodOnce over cloned
 * deposit states while transfer-in costs, taken from the sender's unit cost, keep moving, and
 * ApplyOutcome writes the last sweep back into the context. In annual mode, a year-to-date base
 * reset at each new year feeds the average instead of the current stock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers {
	/// <summary>
	/// Weighted-average valuation processors: monthly recalculation, daily loads, and weighted
	/// average with carry-forward across the year. Also resolves recursive inter-warehouse
	/// transfers against the cost of the sender deposit.
	/// </summary>
	internal static class WeightedAverageValuator {
		public static void Run(ProductValuationContext ctx, WarehouseValuationMode mode) {
			int currentYear = 0;

			for (DateTime month = ctx.FirstMonth; month <= ctx.LastMonth; month = month.AddMonths(1)) {
				// Because currentYear starts at 0, the first month always resets the year-to-date
				// base to the carried-in stock.
				if (mode == WarehouseValuationMode.WeightedAverageAnnual && month.Year != currentYear) {
					currentYear = month.Year;
					foreach (DepositState s in ctx.States.Values) {
						s.YtdQuantity = s.Quantity;
						s.YtdValue = s.Value;
					}
				}

				DateTime from = month;
				DateTime to = month.AddMonths(1).AddDays(-1);

				// Only days that have movements become periods, and each day's resulting cost
				// feeds the next day.
				if (mode == WarehouseValuationMode.DailyLoadAverage) {
					List<DateTime> days = ctx.GetMovements(from, to).Select(m => m.Date.Date).Distinct().OrderBy(d => d).ToList();
					foreach (DateTime day in days) {
						ProcessPeriod(ctx, mode, day, day);
					}
				} else {
					ProcessPeriod(ctx, mode, from, to);
				}

				// Every known deposit gets a monthly value, including deposits with no movements
				// that month.
				foreach (DepositState state in ctx.States.Values.OrderBy(s => s.DepositId).ToList()) {
					ctx.AddMonthlyValue(state.DepositId, month, state.Quantity, state.Value);
				}
			}
		}

		/// <summary>
		/// Processes a single calculation period. Transfers are resolved recursively: the cost
		/// of a transfer-in is the cost of the sender deposit for the same period range, which
		/// itself can depend on transfer-ins arriving at the sender. The sweeps are repeated
		/// until the transfer costs stop changing beyond the configured tolerance, or the
		/// iteration cap is reached.
		/// </summary>
		static void ProcessPeriod(ProductValuationContext ctx, WarehouseValuationMode mode, DateTime from, DateTime to) {
			List<Movement> periodMovements = ctx.GetMovements(from, to);
			if (periodMovements.Count == 0) {
				return;
			}

			List<Movement> transfersIn = periodMovements.Where(m => m.IsTransferIn).ToList();
			Dictionary<int, decimal> transferCosts = new Dictionary<int, decimal>();
			foreach (Movement m in transfersIn) {
				// The first guess for a transfer-in cost is the sender's last unit cost before
				// this period. GetOrCreateState may add the sender to ctx.States.
				transferCosts[m.MovementId] = ctx.GetOrCreateState(m.CounterpartDepositId.Value).LastUnitCost;
			}

			PeriodOutcome outcome = null;
			bool converged = transfersIn.Count == 0; // no transfers: single sweep
			int maxIterations = Math.Max(1, ctx.Settings.MaxTransferIterations);

			for (int iteration = 0; iteration < maxIterations; iteration++) {
				outcome = ComputePeriodOnce(ctx, mode, from, to, periodMovements, transferCosts);
				if (converged) {
					break;
				}

				decimal maxVariation = 0;
				Dictionary<int, decimal> newCosts = new Dictionary<int, decimal>();
				foreach (Movement m in transfersIn) {
					decimal newCost = outcome.UnitCostByDeposit.TryGetValue(m.CounterpartDepositId.Value, out decimal c) ? c : ctx.GetOrCreateState(m.CounterpartDepositId.Value).LastUnitCost;
					decimal previousCost = transferCosts[m.MovementId];
					// Variation is relative and in percent: a cost moving from 10.00 to 10.04
					// varies by 0.4%, within the 0.5% default. A cost moving away from zero counts
					// as 100%.
					decimal variation = previousCost == 0 ? (newCost == 0 ? 0 : 100) : Math.Abs((newCost - previousCost) / previousCost) * 100M;
					if (variation > maxVariation) {
						maxVariation = variation;
					}
					newCosts[m.MovementId] = newCost;
				}

				// On convergence, the outcome kept is the sweep that used the previous costs, not
				// newCosts.
				if (maxVariation <= ctx.Settings.MaxTransferTolerancePercent) {
					converged = true;
					break;
				}

				foreach (KeyValuePair<int, decimal> kv in newCosts) {
					transferCosts[kv.Key] = kv.Value;
				}
			}

			if (!converged) {
				ctx.AddWarning($"Recursive transfers did not converge within {maxIterations} iterations and a tolerance of {ctx.Settings.MaxTransferTolerancePercent}% over the period {from:yyyy-MM-dd} / {to:yyyy-MM-dd}. The values of the last iteration are kept.");
			}

			// Only this call changes ctx.States, errors and details, so discarded sweeps leave
			// nothing behind.
			ApplyOutcome(ctx, outcome);
		}

		static PeriodOutcome ComputePeriodOnce(ProductValuationContext ctx, WarehouseValuationMode mode,
				DateTime from, DateTime to, List<Movement> periodMovements, Dictionary<int, decimal> transferCosts) {
			PeriodOutcome outcome = new PeriodOutcome();

			// Independent copies of the stock states for this iteration.
			foreach (KeyValuePair<int, DepositState> kv in ctx.States) {
				outcome.States[kv.Key] = kv.Value.Clone();
			}
			foreach (int depositId in periodMovements.Select(m => m.DepositId).Distinct()) {
				if (!outcome.States.ContainsKey(depositId)) {
					outcome.States[depositId] = new DepositState { DepositId = depositId };
				}
			}

			// Deposits are processed by ascending id, and a deposit without movements still has
			// its unit cost recomputed from its base.
			foreach (int depositId in outcome.States.Keys.OrderBy(d => d).ToList()) {
				DepositState state = outcome.States[depositId];
				List<Movement> movements = periodMovements.Where(m => m.DepositId == depositId).ToList();

				decimal baseQuantity = mode == WarehouseValuationMode.WeightedAverageAnnual ? state.YtdQuantity : state.Quantity;
				decimal baseValue = mode == WarehouseValuationMode.WeightedAverageAnnual ? state.YtdValue : state.Value;
				decimal loadQuantity = baseQuantity;
				decimal loadValue = baseValue;

				foreach (Movement m in movements.Where(m => m.IsLoad)) {
					decimal unitValue;
					if (m.IsTransferIn) {
						// A transfer-in missing from transferCosts is valued at 0.
						transferCosts.TryGetValue(m.MovementId, out unitValue);
					} else {
						unitValue = m.UnitValue;
					}

					loadQuantity += m.Quantity;
					loadValue += m.Quantity * unitValue;

					outcome.Movements.Add(m.ToDetail(from, to, unitValue));
				}

				foreach (Movement monetary in movements.Where(m => m.IsValueOnly)) {
					loadValue += monetary.Amount;
					outcome.Movements.Add(monetary.ToDetail(from, to, 0));
				}

				// Install the rounded average cost before unloads so the unload detail exposes
				// the unit value that is applied to the stock.
				decimal unitCost = loadQuantity > 0 ? ctx.Settings.RoundCost(loadValue / loadQuantity) : state.LastUnitCost;
				outcome.UnitCostByDeposit[depositId] = unitCost;

				decimal unloadQuantity = 0;
				foreach (Movement m in movements.Where(m => m.IsUnload)) {
					// Unload quantities are summed and added to the loads, so they lower the stock
					// only when stored negative: 15 + (-4) leaves 11 units, valued at 121.00 at a
					// cost of 11.
					unloadQuantity += m.Quantity;
					outcome.Movements.Add(m.ToDetail(from, to, unitCost));
				}

				decimal loadDelta = loadQuantity - baseQuantity;
				// In annual mode, the base is the year-to-date total, so the physical quantity is
				// rebuilt from the current stock plus this period's loads and unloads.
				decimal newQuantity = mode == WarehouseValuationMode.WeightedAverageAnnual ? state.Quantity + loadDelta + unloadQuantity : loadQuantity + unloadQuantity;
				if (newQuantity < 0) {
					outcome.Errors.Add(new ValuationMessage {
						Severity = ValuationSeverity.Error,
						ProductId = ctx.ProductId,
						DepositId = depositId,
						Date = to,
						Message = $"Negative stock quantity ({ctx.FormatQuantity(newQuantity)}) in deposit {ctx.DepositLabel(depositId)} at the end of the period {from:yyyy-MM-dd} / {to:yyyy-MM-dd}."
					});
					// Negative stock is reported, then clamped to zero so the next period starts
					// from empty.
					newQuantity = 0;
				}

				decimal newValue = newQuantity == 0 ? 0 : ctx.Settings.RoundValue(newQuantity * unitCost);
				// Value-only amounts can push the average cost below zero, so the stored value is
				// floored at 0.
				if (newValue < 0) {
					newValue = 0;
				}

				state.Quantity = newQuantity;
				state.Value = newValue;
				state.LastUnitCost = unitCost;

				if (mode == WarehouseValuationMode.WeightedAverageAnnual) {
					// The year-to-date base keeps accumulating loads and ignores unloads, so the
					// annual average covers the opening stock and every load of the year so far.
					state.YtdQuantity = loadQuantity;
					state.YtdValue = loadValue;
				}
			}

			return outcome;
		}

		static void ApplyOutcome(ProductValuationContext ctx, PeriodOutcome outcome) {
			foreach (ValuationMessage e in outcome.Errors) {
				ctx.AddError(e);
			}
			foreach (KeyValuePair<int, DepositState> kv in outcome.States) {
				ctx.States[kv.Key] = kv.Value;
			}
			// Details are handed over by date, then by Id, and AddMovementDetail keeps unit values
			// only for open periods.
			foreach (ValuationMovementDetail detail in outcome.Movements.OrderBy(d => d.Date).ThenBy(d => d.Id)) {
				ctx.AddMovementDetail(detail);
			}
		}
	}
}
