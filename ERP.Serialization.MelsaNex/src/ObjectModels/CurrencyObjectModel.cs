/*
 * Holds a currency entry with code, symbol, description and an isDefault flag. Suppliers, sales
 * order rows and product transactions refer to it.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class CurrencyObjectModel : IObjectModel
    {

        #region Constructors


        public CurrencyObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string symbol { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Nothing here keeps isDefault unique across currencies.
        /// </summary>
        public bool isDefault { get; set; }


        #endregion Properties

    }
}
