/*
 * Holds a conai entry with code, description and an isDefault flag.
 * ProductTransactionRowObjectModel refers to it through its conai property.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ConaiObjectModel : IObjectModel
    {

        #region Constructors


        public ConaiObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Nothing here stops several entries from having isDefault set at once.
        /// </summary>
        public bool isDefault { get; set; }

        #endregion Properties

    }
}
