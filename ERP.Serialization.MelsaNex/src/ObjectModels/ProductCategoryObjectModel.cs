/*
 * Holds a product category with codes, description and the two flags isThirdParty and
 * excludeFromInventory. ProductTransactionRowObjectModel.productCategory refers to it.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ProductCategoryObjectModel : IObjectModel
    {
        #region Constructors


        public ProductCategoryObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string externalCode { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Both flags default to false when they are not set.
        /// </summary>
        public bool isThirdParty { get; set; }
        public bool excludeFromInventory { get; set; }


        #endregion Properties

    }


}
