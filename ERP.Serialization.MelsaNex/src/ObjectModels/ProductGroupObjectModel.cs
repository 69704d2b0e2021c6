/*
 * Holds a product group with code, externalCode and description. Routing steps use it for
 * productGroupIn and productGroupOut.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ProductGroupObjectModel : IObjectModel
    {
        #region Constructors


        public ProductGroupObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// _id stays null until it is assigned.
        /// </summary>
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string externalCode { get; set; }
        public string description { get; set; }


        #endregion Properties

    }
}
