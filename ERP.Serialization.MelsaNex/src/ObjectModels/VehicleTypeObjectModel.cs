/*
 * Holds a vehicle type with code, description, an int availableM3 and an isDeleted flag.
 * CarrierObjectModel.vehicleType refers to it.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class VehicleTypeObjectModel : IObjectModel
    {

        #region Constructors

        public VehicleTypeObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        /// <summary>
        /// availableM3 is a non-nullable int, so a value that was never set reads as 0.
        /// </summary>
        public int availableM3 { get; set; }
        public bool isDeleted { get; set; }

        #endregion Properties

    }
}
