/*
 * Holds one flattened export row for trip product transaction checks. It carries trip identity and
 * dates, carrier, supplier, driver and plate data, holder and document data as strings, trip
 * counts, costs and quantity totals. Every stored property is a plain get and set with no change
 * notification, and nothing in the class changes a value after it is assigned. The single computed
 * member, ExtraCostItemsString, renders the ExtraCostItems list as one line of text. It looks up
 * resource texts through App.Resources.GetByKey and suffixes each cost with CurrencyCode.
 */
using System;
using System.Linq;
using ERP.Core.Properties;
using ERP.Database.Views;

using ERP.Database;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.UtilityDynaReport.TripProductTransactionRowChecks
{
    public class TripProductTransactionsExportItem : BaseViewItem
    {
        private int _id;
        /// <summary>
        /// Id overrides the BaseViewItem member with a plain backing field, so it behaves like the
        /// other properties in this row.
        /// </summary>
        public override int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _tripDocumentNumber;
        public string TripDocumentNumber
        {
            get { return _tripDocumentNumber; }
            set { _tripDocumentNumber = value; }
        }

        private DateTime _tripTransportDateTime;
        public DateTime TripTransportDateTime
        {
            get { return _tripTransportDateTime; }
            set { _tripTransportDateTime = value; }
        }

        private string _tripCarrierDescription;
        public string TripCarrierDescription
        {
            get { return _tripCarrierDescription; }
            set { _tripCarrierDescription = value; }
        }

        private string _documentNumbers;
        public string DocumentNumbers
        {
            get { return _documentNumbers; }
            set { _documentNumbers = value; }
        }

        private string _holderCodes;
        public string HolderCodes
        {
            get { return _holderCodes; }
            set { _holderCodes = value; }
        }

        private string holderNames;
        public string HolderNames
        {
            get { return holderNames; }
            set { holderNames = value; }
        }

        private string _tripSupplierCode;
        public string TripSupplierCode
        {
            get { return _tripSupplierCode; }
            set { _tripSupplierCode = value; }
        }

        private string _tripSupplierName1;
        public string TripSupplierName1
        {
            get { return _tripSupplierName1; }
            set { _tripSupplierName1 = value; }
        }

        /// <summary>
        /// TripInvoiceDate is nullable, so a row without an invoice keeps null. The non-nullable
        /// DateTime, int and decimal fields instead hold DateTime.MinValue or 0 when they are never
        /// set.
        /// </summary>
        private DateTime? _tripInvoiceDate;
        public DateTime? TripInvoiceDate
        {
            get { return _tripInvoiceDate; }
            set { _tripInvoiceDate = value; }
        }

        private string _tripInvoiceNumber;
        public string TripInvoiceNumber
        {
            get { return _tripInvoiceNumber; }
            set { _tripInvoiceNumber = value; }
        }

        private string _productTransactionInvoiceNumber;
        public string ProductTransactionInvoiceNumber
        {
            get { return _productTransactionInvoiceNumber; }
            set { _productTransactionInvoiceNumber = value; }
        }

        private string _destination;
        public string Destination
        {
            get { return _destination; }
            set { _destination = value; }
        }

        private string _tripDriverName;
        public string TripDriverName
        {
            get { return _tripDriverName; }
            set { _tripDriverName = value; }
        }

        private string _tripDriverPlate;
        public string TripDriverPlate
        {
            get { return _tripDriverPlate; }
            set { _tripDriverPlate = value; }
        }

        private string _tripSecondaryDriverPlate;
        public string TripSecondaryDriverPlate
        {
            get { return _tripSecondaryDriverPlate; }
            set { _tripSecondaryDriverPlate = value; }
        }
        private string _tripSupplier;
        public string TripSupplier
        {
            get { return _tripSupplier; }
            set { _tripSupplier = value; }
        }
        private int _tripTotalDeposits;
        public int TripTotalDeposits
        {
            get { return _tripTotalDeposits; }
            set { _tripTotalDeposits = value; }
        }
        private int _tripTotalDestinations;
        public int TripTotalDestinations
        {
            get { return _tripTotalDestinations; }
            set { _tripTotalDestinations = value; }
        }
        private int _tripTotalReturnJourneys;
        public int TripTotalReturnJourneys
        {
            get { return _tripTotalReturnJourneys; }
            set { _tripTotalReturnJourneys = value; }
        }


        /// <summary>
        /// TripTotalCost, TripCost and TripExtraCost are nullable decimals, so null marks a cost
        /// that was not set, which is distinct from a cost of 0.
        /// </summary>
        private decimal? _tripTotalCost;
        public decimal? TripTotalCost
        {
            get { return _tripTotalCost; }
            set { _tripTotalCost = value; }
        }

        private decimal _mainQuantity;
        public decimal MainQuantity
        {
            get { return _mainQuantity; }
            set { _mainQuantity = value; }
        }

        private decimal _totalAmount;
        public decimal TotalAmount
        {
            get { return _totalAmount; }
            set { _totalAmount = value; }
        }

        private decimal _totalWeightKg;
        public decimal TotalWeightKg
        {
            get { return _totalWeightKg; }
            set { _totalWeightKg = value; }
        }

        private decimal _totalM2;
        public decimal TotalM2
        {
            get { return _totalM2; }
            set { _totalM2 = value; }
        }

        private decimal _totalM3;
        public decimal TotalM3
        {
            get { return _totalM3; }
            set { _totalM3 = value; }
        }

        private decimal? _tripCost;
        public decimal? TripCost
        {
            get { return _tripCost; }
            set { _tripCost = value; }
        }

        private decimal? _tripExtraCost;
        public decimal? TripExtraCost
        {
            get { return _tripExtraCost; }
            set { _tripExtraCost = value; }
        }

        /// <summary>
        /// ExtraCostItems may be null or empty, and ExtraCostItemsString returns string.Empty in
        /// both cases.
        /// </summary>
        public List<TripExtraCostAdjustmentWrapper> ExtraCostItems { get; set; }
        /// <summary>
        /// CurrencyCode is written straight after each formatted cost with no space in between. If
        /// it is null, string.Format renders it as empty, so the cost appears without a suffix.
        /// </summary>
        public string CurrencyCode { get; set; }
        /// <summary>
        /// The string is rebuilt on every read, so a change to ExtraCostItems or CurrencyCode shows
        /// up on the next get, but no notification is raised for it.
        /// </summary>
        public string ExtraCostItemsString
        {
            get
            {
                if (ExtraCostItems != null && ExtraCostItems.Any())
                {
                    // Each adjustment renders as its Sequence followed by ")", then the looked-up
                    // condition text, the relation, the relation value, the looked-up type text
                    // and the adjustment value. After that comes "->" and the adjustment's Value
                    // in N2 format, followed by CurrencyCode. For example, Sequence 1, Value 12.5
                    // and CurrencyCode EUR give a string that starts with "1)" and ends with "->
                    // 12.50EUR" in a culture that uses a dot as the decimal separator.
                    List<string> data = ExtraCostItems.Select(extra => (string.Format(@"{0}){1} {2} {3} {4} {5} -> {6:N2}{7}",
                        extra.TripExtraCostAdjustment.Sequence,
                        App.Resources.GetByKey(extra.AdjustmentConditionResx),
                        extra.AdjustmentRelation,
                        extra.AdjustmentRelationValue,
                        App.Resources.GetByKey(extra.AdjustmentType),
                        extra.AdjustmentValue,
                        extra.TripExtraCostAdjustment.Value,
                        CurrencyCode ))).ToList();
                    // The entries are joined with "; " in list order, so two adjustments produce a
                    // single line such as "1)... -> 12.50EUR; 2)... -> 3.00EUR".
                    return string.Join(@"; ", data);
                }
                else
                    return string.Empty;
            }
        }
    }
}
