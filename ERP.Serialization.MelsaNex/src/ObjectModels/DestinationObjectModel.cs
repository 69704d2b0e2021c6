/*
 * Describes a destination: codes, three name lines, address strings, a default flag, its city, a
 * pallet-service choice, a distance and a transport area.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class DestinationObjectModel : IObjectModel
    {

        #region Constructors


        public DestinationObjectModel()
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
        /// <summary>
        /// cap and address are free strings, and nothing here checks their format.
        /// </summary>
        public string cap { get; set; }
        public string address { get; set; }
        public bool isDefault { get; set; }
        public CityObjectModel city { get; set; }
        public ComboBoxItemObjectModel palletService { get; set; }
        /// <summary>
        /// palletServiceFallBacksToDefault is stored beside palletService, and no logic here
        /// applies it.
        /// </summary>
        public bool palletServiceFallBacksToDefault { get; set; }
        /// <summary>
        /// distance is a non-nullable decimal, so an unknown distance reads as 0.
        /// SupplierObjectModel.distance, by contrast, is nullable.
        /// </summary>
        public decimal distance { get; set; }
        public TransportAreaObjectModel transportArea { get; set; }


        #endregion Properties

    }

}
