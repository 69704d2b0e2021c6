/*
 * Holds one pallet entry of an outbound product transaction row as plain fields with no checks. It
 * links to its row both by ProductTransactionRowId and by the OutboundProductTransactionRowItem
 * reference, which nothing here keeps in step.
 */
using System;

namespace ERP.Database.Views
{
    public class OutboundProductTransactionRowPalletItem : BaseViewItem
    {
        private int _id;
        private int _productTransactionRowId;
        private string _sscc;
        private decimal _quantity;
        /// <summary>
        /// Null when no production date is given.
        /// </summary>
        private DateTime? _productionDate;
        private string _productionOrderNumber;

        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public int ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set { _productTransactionRowId = value; }
        }
        public string Sscc
        {
            get { return _sscc; }
            set { _sscc = value; }
        }
        public decimal Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }
        public DateTime? ProductionDate
        {
            get { return _productionDate; }
            set { _productionDate = value; }
        }
        public string ProductionOrderNumber
        {
            get { return _productionOrderNumber; }
            set { _productionOrderNumber = value; }
        }

        private decimal _kg;
        public decimal Kg
        {
            get { return _kg; }
            set { _kg = value; }
        }

        /// <summary>
        /// Nullable unlike Kg, so an entry can have Kg of 0 or more with no real weight recorded.
        /// </summary>
        private decimal? _realWeight;
        public decimal? RealWeight
        {
            get { return _realWeight; }
            set { _realWeight = value; }
        }

        /// <summary>
        /// Back-reference to the owning row. It starts null and is not set by adding the entry to
        /// the row's collection.
        /// </summary>
        public virtual OutboundProductTransactionRowItem OutboundProductTransactionRowItem { get; set; }

    }
}
