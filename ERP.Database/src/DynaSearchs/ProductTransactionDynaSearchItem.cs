/*
 * Holds one product transaction header search row: transaction type ids and description, document
 * number and dates, deposit and holder text, and a pallet movement flag.
 */
using System;


namespace ERP.Database.DynaSearchs
{
    public class ProductTransactionDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }

        public int TransactionTypeId { get; set; }

        public int TransactionTypeTreatmentId { get; set; }

        public int TransactionTypeAccountTypeId { get; set; }

        public string TransactionTypeDescription { get; set; }

        public string DocumentNumber { get; set; }

        public DateTime DocumentDate { get; set; }

        /// <summary>
        /// Unlike DocumentDate, IssueDate is nullable, so a row may have no issue date.
        /// </summary>
        public DateTime? IssueDate { get; set; }

        public string DepositDescription { get; set; }

        public string HolderCode { get; set; }

        public string HolderDescription { get; set; }

        public bool HasPalletMovements { get; set; }
    }
}
