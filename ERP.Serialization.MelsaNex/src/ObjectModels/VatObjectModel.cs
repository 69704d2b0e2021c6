/*
 * Holds one VAT entry: codes, description, a decimal percentage and a default flag.
 * DefaultValueAttribute is the same attribute written as DefaultValue in the other models.
 */
using System.ComponentModel;
using ERP.Domain.Interfaces;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class VatObjectModel : IObjectModel
    {
        [DefaultValueAttribute(0)]
        public string _id { get; set; }

        public string code { get; set; }
        public string externalCode { get; set; }
        public string description { get; set; }
        public decimal percentage { get; set; }
        public bool isDefault { get; set; }
    }
}
