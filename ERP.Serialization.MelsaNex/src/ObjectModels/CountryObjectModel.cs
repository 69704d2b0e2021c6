/*
 * Holds a country with its code, name, isoCode, phone prefix and an optional delivery delay.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class CountryObjectModel : IObjectModel
    {

        #region Constructors


        public CountryObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string isoCode { get; set; }
        public string phonePrefix { get; set; }
        /// <summary>
        /// deliveryDelay is nullable here as in CityObjectModel, so null means unset, which is
        /// distinct from a delay of zero.
        /// </summary>
        public decimal? deliveryDelay { get; set; }


        #endregion Properties
    }


}
