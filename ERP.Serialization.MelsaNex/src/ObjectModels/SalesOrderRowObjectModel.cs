/*
 * Holds one sales order row: product, quantity, shipping date and price, and customer reference.
 * It also carries commercial terms such as agents, payment method, discounts, currency and vat,
 * along with transport choices and a measure unit. It ends with the parent order and the list of
 * deliveries. The constructor creates the deliveries list empty.
 */
using ERP.Domain.Interfaces;
using System.Collections.Generic;
using System;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class SalesOrderRowObjectModel : IObjectModel
    {

        #region Constructors


        public SalesOrderRowObjectModel()
        {
            // With an empty list, a new row reports zero deliveries instead of null. Each
            // DeliveryObjectModel can point back through salesOrderRow, so a fully linked row
            // forms a cycle.
            deliveries = new List<DeliveryObjectModel>();
        }

        #endregion Constructors

        #region Properties

        
        [DefaultValue(0)]
        public string _id { get; set; }
        public ProductObjectModel product { get; set; }
        public int rowNumber { get; set; }
        public decimal quantity { get; set; }
        public DateTime shippingDate { get; set; }
        public string customerReference { get; set; }
        public decimal price { get; set; }
        public int? customerReferenceRow { get; set; }
        public DateTime? customerReferenceDate { get; set; }
        public bool isClosed { get; set; }

        public CertificationObjectModel certification { get; set; }
        public DeclarationObjectModel declaration { get; set; }
        public SalesAgentObjectModel salesAgent { get; set; }
        public SalesAgentObjectModel salesAgent2 { get; set; }
        public PaymentMethodObjectModel paymentMethod { get; set; }
        public DeadlineObjectModel deadline { get; set; }
        /// <summary>
        /// The four discount fields are plain decimals, so an unset discount reads as 0, unlike the
        /// nullable discounts on ProductTransactionObjectModel.
        /// </summary>
        public decimal discount1 { get; set; }
        public decimal discount2 { get; set; }
        public decimal rowDiscount1 { get; set; }
        public decimal rowDiscount2 { get; set; }
        public CurrencyObjectModel currency { get; set; }
        public decimal exchangeRateValue { get; set; }
        public VatObjectModel vat { get; set; }
        public CarriageTypeObjectModel carriageType { get; set; }
        public TransportTypeObjectModel transportType { get; set; }
        public ComboBoxItemObjectModel advanceInvoiceType { get; set; }
        public MeasureUnitObjectModel measureUnit { get; set; }
        /// <summary>
        /// cig and cup are free strings, and nothing here checks their format.
        /// </summary>
        public string cig { get; set; }
        public string cup { get; set; }



        /// <summary>
        /// order points back to the OrderObjectModel whose salesOrderRows may hold this row.
        /// </summary>
        public OrderObjectModel order { get; set; }
        public List<DeliveryObjectModel> deliveries { get; set; }


        #endregion Properties

    }
}
