/*
 * Holds a city with its name, an optional delivery delay and the ProvinceObjectModel it belongs
 * to.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class CityObjectModel : IObjectModel
    {

        #region Properties


        #region Constructors


        public CityObjectModel()
        {
            
        }

        #endregion Constructors

        [DefaultValue(0)]
        public string _id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// deliveryDelay is nullable, so null means unset, which is distinct from a delay of zero.
        /// </summary>
        public decimal? deliveryDelay { get; set; }

        #endregion Properties


        public ProvinceObjectModel province { get; set; }
    }

}
