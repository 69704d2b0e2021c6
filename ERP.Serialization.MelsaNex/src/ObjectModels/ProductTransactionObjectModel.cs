/*
 * Holds the header of a product transaction: its type, supplier and customer parties, destination
 * and deposits, machine, document, payment, invoice and transport data, currency, state, carrier
 * and the list of rows. The constructor creates the rows list empty. Each
 * ProductTransactionRowObjectModel can point back here through its productTransaction property.
 */
using ERP.Domain.Interfaces;
using System.Collections.Generic;
using System;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ProductTransactionObjectModel : IObjectModel
    {

        #region Constructors


        public ProductTransactionObjectModel()
        {
            // Creating the list here lets callers add rows at once. Because rows can reference
            // this header, a fully linked transaction forms a cycle that any code walking the
            // graph must handle.
            this.productTransactionRows = new List<ProductTransactionRowObjectModel>();
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public int dynaassemblyid { get; set; }

        [DefaultValue(0)]
        public string _id { get; set; }
        /// <summary>
        /// Nothing here ties isFromTrayAssembly to whether trayAssemblyCode and
        /// trayAssemblySupplierName1 are set.
        /// </summary>
        public bool isFromTrayAssembly { get; set; }
        public string trayAssemblyCode { get; set; }
        public string trayAssemblySupplierName1 { get; set; }
        public TransactionTypeObjectModel transactionType { get; set; }
        public SupplierObjectModel supplier { get; set; }
        public CustomerObjectModel customer { get; set; }
        public CustomerObjectModel invoiceCustomer { get; set; }
        public DestinationObjectModel destination { get; set; }
        public DepositObjectModel deposit { get; set; }
        public DepositObjectModel holderDeposit { get; set; }
        public MachineObjectModel machine { get; set; }
        public string documentNumber { get; set; }
        public DateTime documentDate { get; set; }
        public PaymentMethodObjectModel paymentMethod { get; set; }
        public DateTime? paymentDate { get; set; }
        public SalesAgentObjectModel salesAgent { get; set; }
        public SalesAgentObjectModel salesAgent2 { get; set; }
        public DeadlineObjectModel deadline { get; set; }
        public CarriageTypeObjectModel carriageType { get; set; }
        public TransportTypeObjectModel transportType { get; set; }
        /// <summary>
        /// discount1 and discount2 are nullable, so null means no value was given, which is
        /// distinct from a zero discount.
        /// </summary>
        public decimal? discount1 { get; set; }
        public decimal? discount2 { get; set; }
        public string invoiceNumber { get; set; }
        public DateTime? invoiceDate { get; set; }
        public DateTime? issueDate { get; set; }
        public DateTime? transportDateTime { get; set; }
        public CurrencyObjectModel currency { get; set; }
        /// <summary>
        /// exchangeRateValue is nullable here, but on SalesOrderRowObjectModel it is a plain
        /// decimal where an unset value reads as 0.
        /// </summary>
        public decimal? exchangeRateValue { get; set; }
        public ComboBoxItemObjectModel state { get; set; }
        public List<ProductTransactionRowObjectModel> productTransactionRows { get; set; }
        public CarrierObjectModel carrier { get; set; }



        #endregion Properties

    }
}
