/*
 * Holds one stock movement as valued within a period. It carries the movement's deposit, document
 * and holder fields together with its role, amount, unit value, value and the period bounds.
 * ToString renders it as a single readable line.
 */
using System;

namespace ERP.Domain.Helpers.WarehouseValuationHelpers
{
    public class ValuationMovementDetail
    {
        public int Id { get; set; }
        public int ProductTransactionRowId { get; set; }
        public int DepositId { get; set; }
        public string DepositCode { get; set; }
        public string DepositDescription { get; set; }
        public DateTime Date { get; set; }
        public string TransactionTypeCode { get; set; }
        public string TransactionTypeDescription { get; set; }
        public string DocumentNumber { get; set; }
        public string HolderCode { get; set; }
        public string HolderName { get; set; }
        public ValuationMovementRole Role { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
        public decimal UnitValue { get; set; }
        public decimal Value { get; set; }
        public DateTime PeriodStart { get; set; }
        public DateTime PeriodEnd { get; set; }

        public override string ToString()
        {
            // Dates print as year-month-day; the decimals and the Role enum name use default
            // formatting, so number separators follow the current culture.
            return $"{Date:yyyy-MM-dd} {TransactionTypeCode} {DocumentNumber} deposit {DepositCode} {Role} qty {Quantity} at {UnitValue} = {Value}";
        }
    }
}
