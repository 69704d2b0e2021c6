/*
 * Pairs an integer value with a ScoreTypeObjectModel reference, as a plain property bag
 * implementing IObjectModel.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class BomScoreTypeObjectModel : IObjectModel
    {

        #region Constructors


        public BomScoreTypeObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        /// <summary>
        /// value is a non-nullable int, so a value that was never set reads as 0.
        /// </summary>
        public int value { get; set; }

        public ScoreTypeObjectModel type { get; set; }

        #endregion Properties

    }
}
