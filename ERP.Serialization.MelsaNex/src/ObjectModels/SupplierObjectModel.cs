/*
 * Holds a supplier with codes, three name lines, and address, contact and tax strings. It also
 * carries optional discounts and distance, its city, and default commercial settings such as
 * payment method, carriage and transport type, currency, deadline, vat and delivery date type.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class SupplierObjectModel : IObjectModel
    {

        #region Constructors


        public SupplierObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string externalCode { get; set; }
        public string name1 { get; set; }
        public string name2 { get; set; }
        public string name3 { get; set; }
        public string cap { get; set; }
        public string address { get; set; }
        /// <summary>
        /// vatNumber, fiscalCode and the contact strings are stored as given, and nothing here
        /// checks their format.
        /// </summary>
        public string vatNumber { get; set; }
        public string fiscalCode { get; set; }
        public string phoneNumber { get; set; }
        public string faxNumber { get; set; }
        public string email { get; set; }
        /// <summary>
        /// discount1, discount2 and distance are nullable, so null means not given rather than
        /// zero.
        /// </summary>
        public decimal? discount1 { get; set; }
        public decimal? discount2 { get; set; }
        public decimal? distance { get; set; }

        public CityObjectModel city { get; set; }
        public PaymentMethodObjectModel paymentMethod { get; set; }
        public CarriageTypeObjectModel carriageType { get; set; }
        public TransportTypeObjectModel transportType { get; set; }
        public CurrencyObjectModel currency { get; set; }
        public DeadlineObjectModel deadline { get; set; }
        public VatObjectModel vat { get; set; }
        public ComboBoxItemObjectModel deliveryDateType { get; set; }
        

        #endregion Properties
    }
}
