/*
 * Holds a measure unit with code, externalCode, description, an int type and an
 * isAvailableOnSheetsCatalog flag. Order and transaction rows use it for their quantities.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class MeasureUnitObjectModel : IObjectModel
    {

        #region Constructors


        public MeasureUnitObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties


        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public string externalCode { get; set; }
        /// <summary>
        /// type is a bare int, and no enumeration here gives its values meaning.
        /// </summary>
        public int type { get; set; }
        public bool isAvailableOnSheetsCatalog { get; set; }


        #endregion Properties

    }
}
