using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers {
	/// <summary>
	/// Mutable running state of a product's valuation across the whole period range: one
	/// DepositState per participating deposit (start-up states pre-seeded with their opening
	/// balances), plus the results being accumulated.
	/// </summary>
	internal class ProductValuationContext {
		public readonly int ProductId;
		public readonly List<Movement> Movements;
		public readonly Dictionary<int, DepositState> States;
		public readonly DateTime FirstMonth;
		public readonly DateTime LastMonth;
		public readonly WarehouseValuationSettings Settings;
		public readonly ProductValuationResult Result;
		public readonly WarehouseValuationMode Mode;
		public readonly bool SaveOpeningValues;
		public readonly DateTime FirstOpenMonth;

		readonly Dictionary<string, InventoryClosureValue> _consolidatedValues;
		readonly Dictionary<int, string> _depositNames;

		public ProductValuationContext(int productId, List<ValuationMovementRow> rows,
				List<InventoryClosureValue> openings, List<InventoryClosureValue> consolidatedValues,
				DateTime firstMonth, DateTime firstOpenMonth, DateTime lastMonth,
				WarehouseValuationSettings settings, WarehouseValuationMode mode, bool saveOpeningValues) {
			ProductId = productId;
			Mode = mode;
			SaveOpeningValues = saveOpeningValues;
			FirstMonth = firstMonth;
			FirstOpenMonth = firstOpenMonth;
			LastMonth = lastMonth;
			Settings = settings;
			Result = new ProductValuationResult { ProductId = productId };

			_consolidatedValues = new Dictionary<string, InventoryClosureValue>();
			if (consolidatedValues != null) {
				foreach (InventoryClosureValue c in consolidatedValues) {
					_consolidatedValues[ConsolidatedKey(c.Year, c.Month, c.DepositId)] = c;
				}
			}

			// Movements dated before the first valued month are dropped here, so their effect
			// reaches the valuation only through the opening balances seeded below.
			Movements = Movement.Normalize(rows.Where(r => r.FiscalDate.Date >= firstMonth).ToList());

			States = new Dictionary<int, DepositState>();
			_depositNames = new Dictionary<int, string>();
			// Deposit names come only from non-transfer movements; the description wins over the
			// code, and a deposit with neither keeps no entry, so DepositLabel falls back to the
			// bare id.
			foreach (Movement m in Movements.Where(m => !m.IsTransfer)) {
				if (!_depositNames.ContainsKey(m.DepositId)) {
					string name = !string.IsNullOrWhiteSpace(m.Source.DepositDescription) ? m.Source.DepositDescription : m.Source.DepositCode;
					if (!string.IsNullOrWhiteSpace(name)) {
						_depositNames[m.DepositId] = name;
					}
				}
			}

			// Seed the start-up states with the persisted opening balances.
			foreach (InventoryClosureValue o in openings) {
				// Openings for the same deposit add up rather than replace, so several opening
				// rows for one deposit sum into a single starting balance.
				DepositState state = GetOrCreateState(o.DepositId);
				state.Quantity += o.Quantity;
				state.Value += o.Value;
				// The last unit cost comes from the combined balance; a zero combined quantity
				// keeps the previous last unit cost instead of dividing by zero.
				if (state.Quantity != 0) {
					state.LastUnitCost = settings.RoundCost(state.Value / state.Quantity);
				}
				ERP.Database.MonthlyValue ov = new ERP.Database.MonthlyValue {
					ProductId = productId,
					DepositId = o.DepositId,
					Year = o.Year,
					Month = o.Month,
					Quantity = o.Quantity,
					Value = o.Value,
					ValuationMode = (int) mode
				};
				Result.OpeningValues.Add(ov);
				// The same MonthlyValue instance goes into both lists when opening values are
				// saved.
				if (SaveOpeningValues) {
					Result.MonthlyValues.Add(ov);
				}
			}

			// Every deposit that has movements gets a state, even one with no opening, so it is
			// valued and reported each month from the start.
			foreach (int depositId in Movements.Select(m => m.DepositId).Distinct()) {
				GetOrCreateState(depositId);
			}
		}

		public void SummarizeActivity() {
			// Only activity in open periods counts, and a movement with both zero quantity and
			// zero amount is ignored.
			Result.HasMovements = Movements.Any(m => IsOpenPeriod(m.Date) && (m.Quantity != 0 || m.Amount != 0));
			Result.HasStock = States.Values.Any(s => s.Quantity != 0);
		}

		public string DepositLabel(int depositId) {
			return _depositNames.TryGetValue(depositId, out string name) ? $"{name} ({depositId})" : depositId.ToString();
		}

		/// <summary>
		/// Whether a period is from the warehouse closing on. Periods closed before it are
		/// verified against the consolidated inventory closure values rather than being kept.
		/// </summary>
		public bool IsOpenPeriod(DateTime periodEnd) {
			// Comparison is on the value passed in; callers pass either a month start or a period
			// end, so a closing date that falls mid-month makes that whole month count as closed
			// for monthly values.
			return periodEnd >= FirstOpenMonth;
		}

		static string ConsolidatedKey(int year, int month, int depositId) {
			// Year, month and deposit joined with a separator so, e.g., 2023|1|15 cannot collide
			// with 2023|11|5.
			return year + "|" + month + "|" + depositId;
		}

		public DepositState GetOrCreateState(int depositId) {
			if (!States.TryGetValue(depositId, out DepositState state)) {
				state = new DepositState { DepositId = depositId };
				States[depositId] = state;
			}
			return state;
		}

		public List<Movement> GetMovements(DateTime from, DateTime to) {
			// Both bounds are inclusive and compared by date only, so a one-day period from and to
			// the same day picks up every movement of that day.
			return Movements.Where(m => m.Date.Date >= from.Date && m.Date.Date <= to.Date).ToList();
		}

		/// <summary>
		/// Records the end-of-month stock/value of a deposit as a pending monthly value. Open
		/// periods are saved; closed periods are kept apart and cross-checked against the
		/// consolidated values.
		/// </summary>
		public void AddMonthlyValue(int depositId, DateTime month, decimal quantity, decimal value) {
			ERP.Database.MonthlyValue mv = new ERP.Database.MonthlyValue {
				ProductId = ProductId,
				DepositId = depositId,
				Year = month.Year,
				Month = month.Month,
				Quantity = quantity,
				Value = value,
				ValuationMode = (int) Mode
			};

			if (IsOpenPeriod(month)) {
				Result.MonthlyValues.Add(mv);
				return;
			}

			Result.PreClosureMonthlyValues.Add(mv);
			CheckAgainstConsolidated(depositId, month, quantity, value);
		}

		/// <summary>
		/// Verifies a closed period against the consolidated inventory-closure values. If the
		/// consolidated header is missing for that deposit-month, or its quantity/value differ
		/// from what we calculated, it is an error reported for the user.
		/// </summary>
		void CheckAgainstConsolidated(int depositId, DateTime month, decimal quantity, decimal value) {
			if (!_consolidatedValues.TryGetValue(ConsolidatedKey(month.Year, month.Month, depositId), out InventoryClosureValue c)) {
				// A missing consolidated record is accepted only when the recalculated stock and
				// value are both zero.
				if (quantity == 0 && value == 0) {
					return;
				}

				AddError(depositId, month, $"The closed month {month:yyyy-MM} has no consolidated record in deposit {DepositLabel(depositId)}, but the valuation recalculates a stock of {FormatQuantity(quantity)} for a value of {value}.");
				return;
			}

			// Quantity must match exactly, while values are compared after rounding to the
			// configured value decimals.
			bool quantityMatches = c.Quantity == quantity;
			bool valueMatches = Settings.RoundValue(c.Value) == Settings.RoundValue(value);
			if (quantityMatches && valueMatches) {
				return;
			}

			AddError(depositId, month, $"The closed month {month:yyyy-MM} does not match in deposit {DepositLabel(depositId)}: consolidated quantity {FormatQuantity(c.Quantity)} for a value of {c.Value}, recalculated quantity {FormatQuantity(quantity)} for a value of {value}.");
		}

		public void AddMovementDetail(ValuationMovementDetail detail) {
			Result.Movements.Add(detail);
			// Every detail is listed, but unit values per movement are only recorded for open
			// periods and non-zero quantities.
			if (!IsOpenPeriod(detail.PeriodEnd) || detail.Quantity == 0) {
				return;
			}

			Result.ValuePerUnitByMovementId[detail.Id] = Settings.RoundCost(detail.UnitValue);
		}

		public void AddWarning(string message) {
			Result.AddWarning(message);
		}

		public void AddError(int depositId, DateTime date, string message) {
			Result.AddError(depositId, date, message);
		}

		public void AddError(ValuationMessage error) {
			Result.AddError(error);
		}

		public string FormatQuantity(decimal quantity) {
			return Result.FormatQuantity(quantity);
		}
	}
}
