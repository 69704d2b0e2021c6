/*
 * Holds one customer record as plain settable properties: text identifiers and contact fields,
 * optional discounts and distance, several true/false options, and references to other object
 * models such as city, payment method, transport type, currency and VAT. Destinations and
 * distances are lists that the constructor creates empty. Another customer of the same type can be
 * attached as the invoice customer, so customers can nest.
 */
using System.Collections.Generic;

using System.ComponentModel;
using ERP.Domain.Interfaces;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class CustomerObjectModel : IObjectModel
    {
        /// <summary>
        /// Both lists start empty rather than null, so callers can add items straight away; the
        /// setters are public, so a caller can still replace either list with null.
        /// </summary>
        public CustomerObjectModel()
        {
            destinations = new List<DestinationObjectModel>();
            distances = new List<DistanceObjectModel>();
        }

        /// <summary>
        /// DefaultValue only records metadata for code that reads the attribute; it does not set
        /// the property, so _id starts as null.
        /// </summary>
        [DefaultValue(0)]
        public string _id { get; set; }

        public string code { get; set; }
        public string externalCode { get; set; }
        public string name1 { get; set; }
        public string name2 { get; set; }
        public string name3 { get; set; }
        public string cap { get; set; }
        public string address { get; set; }
        public string vatNumber { get; set; }
        public string fiscalCode { get; set; }
        public string phoneNumber { get; set; }
        public string faxNumber { get; set; }
        public string email { get; set; }
        /// <summary>
        /// These three values are nullable, so null means "not given", which is different from an
        /// explicit 0.
        /// </summary>
        public decimal? discount1 { get; set; }
        public decimal? discount2 { get; set; }
        public decimal? distance { get; set; }
        public bool isExonerated { get; set; }
        public bool shouldIgnoreOnStatistics { get; set; }
        public bool priceInDocuments { get; set; }
        public bool hasEnvironmentCost { get; set; }
        public bool shouldPrintConaiDetail { get; set; }
        public bool shouldPrintQualityOnQuotes { get; set; }
        public bool mustShipSameProduct { get; set; }

        public ComboBoxItemObjectModel orderConfirmationRule { get; set; }
        public ComboBoxItemObjectModel customerType { get; set; }
        public CityObjectModel city { get; set; }
        public PaymentMethodObjectModel paymentMethod { get; set; }
        public CarriageTypeObjectModel carriageType { get; set; }
        public TransportTypeObjectModel transportType { get; set; }
        public CurrencyObjectModel currency { get; set; }
        public DeadlineObjectModel deadline { get; set; }
        public VatObjectModel vat { get; set; }
        public TransportAreaObjectModel transportArea { get; set; }

        public List<DestinationObjectModel> destinations { get; set; }
        public List<DistanceObjectModel> distances { get; set; }

        public SalesAgentObjectModel salesAgent { get; set; }
        public SalesAgentObjectModel salesAgent2 { get; set; }
        public CommercialObjectModel commercial { get; set; }
        /// <summary>
        /// The constructor does not create this reference, so it stays null until a caller sets it.
        /// </summary>
        public CustomerObjectModel invoiceCustomer { get; set; }
    }
}
