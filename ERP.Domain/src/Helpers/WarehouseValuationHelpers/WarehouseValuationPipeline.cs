/*
 * Prepares a product's movements for the valuators and defines the per-deposit state and the
 * per-period output they work with. Normalize turns raw rows into Movement objects, marks the two
 * rows of an internal transfer, and sorts the movements by date and id. Each Movement can then
 * become a ValuationMovementDetail priced with the unit value a valuator gives it. DepositState
 * carries running quantity and value figures per deposit, and Clone copies them into an
 * independent object. PeriodOutcome collects the states, unit costs, movement details and errors
 * of one period.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Database;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    /// <summary>One movement of a product, dated and classified the way the modes are expected to see it.</summary>
    class Movement
    {
        public ValuationMovementRow Source;
        public int MovementId;
        public int RowId;
        public int DepositId;
        public DateTime Date;
        public decimal Quantity;
        public decimal Amount;
        public bool IsTransfer;
        public int? CounterpartDepositId;

        public bool IsLoad => Quantity > 0;
        public bool IsUnload => Quantity < 0;
        /// <summary>
        /// A row with zero quantity and a non-zero amount changes value only, not stock.
        /// </summary>
        public bool IsValueOnly => Quantity == 0 && Amount != 0;
        public bool IsTransferIn => IsTransfer && Quantity > 0;
        public bool IsPurchase => Source.IsPurchase;

        /// <summary>Amount per unit, zero when the movement has no quantity.</summary>
        public decimal UnitValue => Quantity == 0 ? 0 : Amount / Quantity;

        /// <summary>
        /// The detail is priced with the unit value passed in, not the movement's own: an unload of
        /// -4 at 2.5 gives -10, while a value-only row keeps its amount as its value.
        /// </summary>
        public ValuationMovementDetail ToDetail(DateTime periodStart, DateTime periodEnd, decimal unitValue)
        {
            return new ValuationMovementDetail
            {
                Id = MovementId,
                ProductTransactionRowId = RowId,
                DepositId = DepositId,
                DepositCode = Source.DepositCode,
                DepositDescription = Source.DepositDescription,
                Date = Date,
                TransactionTypeCode = Source.TransactionTypeCode,
                TransactionTypeDescription = Source.TransactionTypeDescription,
                DocumentNumber = Source.DocumentNumber,
                HolderCode = Source.HolderCode,
                HolderName = Source.HolderName,
                Role = ResolveRole(),
                Quantity = Quantity,
                Amount = Amount,
                UnitValue = unitValue,
                Value = IsValueOnly ? Amount : Quantity * unitValue,
                PeriodStart = periodStart,
                PeriodEnd = periodEnd
            };
        }

        ValuationMovementRole ResolveRole()
        {
            // Transfers are checked first, so both legs are labelled as transfers whatever their
            // amount; a row with neither quantity nor amount falls through to Unload.
            if (IsTransfer)
                return Quantity > 0 ? ValuationMovementRole.TransferIn : ValuationMovementRole.TransferOut;

            if (IsValueOnly)
                return ValuationMovementRole.ValueAdjustment;

            return Quantity > 0 ? ValuationMovementRole.Load : ValuationMovementRole.Unload;
        }

        /// <summary>
        /// Builds the movements from the raw rows and identifies the transfers: the two rows of a same
        /// transaction row that add and remove the same quantity between two deposits are marked as such,
        /// each with its counterpart deposit. The movements are returned ordered by date and movement.
        /// </summary>
        public static List<Movement> Normalize(List<ValuationMovementRow> rows)
        {
            var movements = rows.Select(r => new Movement
            {
                Source = r,
                MovementId = r.Id,
                RowId = r.ProductTransactionRowId,
                DepositId = r.DepositId,
                Date = r.FiscalDate,
                Quantity = r.Quantity,
                Amount = r.Amount
            }).ToList();

            // Pairing looks only at rows that share a transaction row id; groups of one row, or of
            // three or more, are left unmarked.
            foreach (var group in movements.GroupBy(m => m.RowId))
            {
                var members = group.ToList();
                if (members.Count != 2)
                    continue;

                // The first row in input order is called load, but the test is symmetric: the
                // quantities must be non-zero and opposite and the deposits different. Example: -5
                // at deposit 1 and +5 at deposit 2 mark both rows, each pointing to the other
                // deposit.
                var load = members[0];
                var unload = members[1];
                if (load.Quantity == 0 || load.Quantity != -unload.Quantity || load.DepositId == unload.DepositId)
                    continue;

                load.IsTransfer = true;
                unload.IsTransfer = true;
                load.CounterpartDepositId = unload.DepositId;
                unload.CounterpartDepositId = load.DepositId;
            }

            // Sorting happens after pairing; movements with the same date follow the movement id.
            return movements.OrderBy(m => m.Date).ThenBy(m => m.MovementId).ToList();
        }
    }

    /// <summary>The inventory figures of one deposit.</summary>
    class DepositState
    {
        public int DepositId;
        public decimal Quantity;
        public decimal Value;
        public decimal YtdValue;
        public decimal YtdQuantity;
        public decimal LastUnitCost;

        /// <summary>
        /// Every field is copied into a new object, so later changes to either state leave the
        /// other unchanged.
        /// </summary>
        public DepositState Clone()
        {
            return new DepositState
            {
                DepositId = DepositId,
                Quantity = Quantity,
                Value = Value,
                YtdValue = YtdValue,
                YtdQuantity = YtdQuantity,
                LastUnitCost = LastUnitCost
            };
        }
    }

    /// <summary>The figures, movements and errors a period leaves behind.</summary>
    class PeriodOutcome
    {
        /// <summary>
        /// The collections are created once and never replaced; callers fill them, the dictionaries
        /// keyed by deposit id.
        /// </summary>
        public readonly Dictionary<int, DepositState> States = new Dictionary<int, DepositState>();
        public readonly Dictionary<int, decimal> UnitCostByDeposit = new Dictionary<int, decimal>();
        public readonly List<ValuationMovementDetail> Movements = new List<ValuationMovementDetail>();
        public readonly List<ValuationMessage> Errors = new List<ValuationMessage>();
    }
}
