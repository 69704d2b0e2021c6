/*
 * Holds a score type with code, description and an isDefault flag. BomScoreTypeObjectModel.type
 * refers to it.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ScoreTypeObjectModel : IObjectModel
    {

        #region Constructors


        public ScoreTypeObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Nothing here keeps isDefault unique across score types.
        /// </summary>
        public bool isDefault { get; set; }

        #endregion Properties

    }
}
