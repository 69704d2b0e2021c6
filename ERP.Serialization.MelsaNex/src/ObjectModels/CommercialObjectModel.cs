/*
 * A code-and-description entry with an _id that implements IObjectModel like the other models in
 * this namespace.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class CommercialObjectModel : IObjectModel
    {

        #region Constructors


        public CommercialObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Each string here is null until set, and nothing checks its content.
        /// </summary>
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }


        #endregion Properties
    }
}
