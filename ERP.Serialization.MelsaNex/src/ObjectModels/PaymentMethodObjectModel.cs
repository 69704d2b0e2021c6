/*
 * Holds a payment method's identifiers, description and two discounts. The discounts are
 * non-nullable decimals here, so an unset discount reads as 0, not null.
 */
using System.ComponentModel;
using ERP.Domain.Interfaces;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class PaymentMethodObjectModel : IObjectModel
    {
        [DefaultValue(0)]
        public string _id { get; set; }

        public string code { get; set; }
        public string description { get; set; }
        public string externalCode { get; set; }
        public decimal discount1 { get; set; }
        public decimal discount2 { get; set; }
    }
}
