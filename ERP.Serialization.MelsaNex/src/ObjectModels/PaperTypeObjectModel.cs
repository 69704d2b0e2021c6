/*
 * Holds a paper type with codes, description, grammage and actualGrammage, an sct value and a
 * color item. QualityObjectModel uses it for each liner and flute layer.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class PaperTypeObjectModel : IObjectModel
    {

        #region Constructors


        public PaperTypeObjectModel()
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
        /// grammage and actualGrammage are separate ints, and nothing here derives one from the
        /// other or keeps them equal.
        /// </summary>
        public int grammage { get; set; }
        public int actualGrammage { get; set; }
        public decimal sct { get; set; }
        public ComboBoxItemObjectModel color { get; set; }


        #endregion Properties

    }


}
