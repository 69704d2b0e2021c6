/*
 * A code-and-description entry with an _id that implements IObjectModel, with no behaviour beyond
 * its empty constructor.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class FefcoBoxObjectModel : IObjectModel
    {
        #region Constructors


        public FefcoBoxObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// _id starts null, because DefaultValue(0) does not assign it.
        /// </summary>
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }

        #endregion Properties

    }
}
