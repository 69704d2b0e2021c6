/*
 * Holds one transformation product transaction as a header record with its rows in an observable
 * collection. The header carries document, deposit, holder, customer, supplier, machine,
 * commercial and agent identifiers, plus lock and suspension flags. The constructor starts the row
 * collection empty. RealWeightSum totals the rows each time it is read, so it reflects rows added
 * or removed later. The other properties are plain field-backed accessors with no validation or
 * change notification.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    public class TransformationProductTransactionItem : BaseViewItem
    {
        int _id;
        /// <summary>
        /// The deposit, supplier, machine and holder deposit ids are nullable and can be absent.
        /// The customer, transaction type, commercial and agent ids are plain ints and read as 0
        /// when never set.
        /// </summary>
        int? _depositId;
        int _customerId;
        int? _supplierId;
        int? _machineId;

        int? _holderDepositId;

        string _documentNumber;
        DateTime _documentDate;

        string _depositDescription;
        string _holderName1;

        bool _isLocked;
        bool _isSuspended;

        int _transactionTypeId;

        int _commercial3Id;
        int _commercial2Id;
        int _commercialId;
        int _salesAgentId;
        int _salesAgent2Id;

        string _username;

        /// <summary>
        /// Returns null rather than 0 when there are no rows, so callers can tell "no rows" from
        /// "rows weighing nothing". A row whose RealWeight is null counts as 0: rows of 2.5, null
        /// and 1.5 sum to 4.0.
        /// </summary>
        public decimal? RealWeightSum
        {
            get
            {
                // The null check is needed because the collection has a public setter and may be
                // replaced with null after construction.
                if (TransformationProductTransactionRowItems != null && TransformationProductTransactionRowItems.Any())
                {
                    return TransformationProductTransactionRowItems.Sum(x => x.RealWeight ?? 0);
                }

                return null;
            }
        }

        public TransformationProductTransactionItem()
            : base()
        {
            // Created here so a new item never starts with a null collection; RealWeightSum still
            // returns null until a row is added.
            TransformationProductTransactionRowItems = new ObservableCollection<TransformationProductTransactionRowItem>();
        }

        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public int? DepositId
        {
            get { return _depositId; }
            set { _depositId = value; }
        }
        public int CustomerId
        {
            get { return _customerId; }
            set { _customerId = value; }
        }
        public int? SupplierId
        {
            get { return _supplierId; }
            set { _supplierId = value; }
        }
        public int? MachineId
        {
            get { return _machineId; }
            set { _machineId = value; }
        }
        public int? HolderDepositId
        {
            get { return _holderDepositId; }
            set { _holderDepositId = value; }
        }
        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { _documentNumber = value; }
        }
        /// <summary>
        /// Non-nullable, so an item whose date was never set reports DateTime.MinValue.
        /// </summary>
        public DateTime DocumentDate
        {
            get { return _documentDate; }
            set { _documentDate = value; }
        }

        public string DepositDescription
        {
            get { return _depositDescription; }
            set { _depositDescription = value; }
        }
        public string HolderName1
        {
            get { return _holderName1; }
            set { _holderName1 = value; }
        }
        public bool IsLocked
        {
            get { return _isLocked; }
            set { _isLocked = value; }
        }
        public bool IsSuspended
        {
            get { return _isSuspended; }
            set { _isSuspended = value; }
        }
        public int TransactionTypeId
        {
            get { return _transactionTypeId; }
            set { _transactionTypeId = value; }
        }
        public int Commercial3Id
        {
            get { return _commercial3Id; }
            set { _commercial3Id = value; }
        }
        public int Commercial2Id
        {
            get { return _commercial2Id; }
            set { _commercial2Id = value; }
        }
        public int CommercialId
        {
            get { return _commercialId; }
            set { _commercialId = value; }
        }
        public int SalesAgentId
        {
            get { return _salesAgentId; }
            set { _salesAgentId = value; }
        }
        public int SalesAgent2Id
        {
            get { return _salesAgent2Id; }
            set { _salesAgent2Id = value; }
        }
        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }

        /// <summary>
        /// Assigning this replaces the collection built in the constructor, and RealWeightSum reads
        /// whichever collection is current.
        /// </summary>
        public virtual ObservableCollection<TransformationProductTransactionRowItem> TransformationProductTransactionRowItems { get; set; }
    }
}
