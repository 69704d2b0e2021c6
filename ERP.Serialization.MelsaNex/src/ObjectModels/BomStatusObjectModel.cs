/*
 * Holds a status entry as an _id, a code and a description, with no behaviour beyond its empty
 * constructor.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class BomStatusObjectModel : IObjectModel
    {

        #region Constructors


        public BomStatusObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        
        /// <summary>
        /// DefaultValue(0) is metadata only, so _id stays null until it is assigned.
        /// </summary>
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }

        #endregion Properties

    }
}
