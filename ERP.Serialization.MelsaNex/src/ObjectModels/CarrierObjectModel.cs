/*
 * Describes a carrier record: identity and contact strings, cab and trailer plates, six size
 * figures, a deleted flag and a VehicleTypeObjectModel reference.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class CarrierObjectModel : IObjectModel
    {


        #region Constructors

        public CarrierObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public string description { get; set; }
        public string register { get; set; }
        public string licensePlate { get; set; }
        public string phoneNumber { get; set; }
        public string vatNumber { get; set; }
        public string address { get; set; }
        public string trailerLicensePlate { get; set; }
        public string ownerName { get; set; }
        /// <summary>
        /// The six size fields are non-nullable ints, so a size that was never set reads as 0
        /// rather than as missing.
        /// </summary>
        public int trailerSize1 { get; set; }
        public int trailerSize2 { get; set; }
        public int trailerSize3 { get; set; }
        public int cabSize1 { get; set; }
        public int cabSize2 { get; set; }
        public int cabSize3 { get; set; }
        /// <summary>
        /// isDeleted is only a stored flag, and nothing here filters out an object that has it set.
        /// </summary>
        public bool isDeleted { get; set; }
        public VehicleTypeObjectModel vehicleType { get; set; }

        #endregion Properties
    }
}
