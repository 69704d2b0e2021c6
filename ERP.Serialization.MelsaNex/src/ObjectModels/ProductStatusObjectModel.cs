/*
 * Holds a product status with code, description and an isDefault flag, plus an int dynaassemblyid
 * beside the string _id.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ProductStatusObjectModel : IObjectModel
    {

        #region Constructors


        public ProductStatusObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// dynaassemblyid reads as 0 when unset, while _id reads as null.
        /// </summary>
        [DefaultValue(0)]
        public int dynaassemblyid { get; set; }

        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Nothing here keeps isDefault unique across statuses.
        /// </summary>
        public bool isDefault { get; set; }


        #endregion Properties

    }
}
