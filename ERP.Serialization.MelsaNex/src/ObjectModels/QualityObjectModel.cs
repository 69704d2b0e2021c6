/*
 * Describes a quality as a code and description, a flute definition, and up to seven paper layers:
 * an outerliner plus three numbered flute and innerliner pairs.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class QualityObjectModel : IObjectModel
    {

        #region Constructors


        public QualityObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties


        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }

        public FluteDefinitionObjectModel flute { get; set; }
        public PaperTypeObjectModel outerliner { get; set; }

        /// <summary>
        /// Each layer slot is a separate PaperTypeObjectModel reference that may be null. Nothing
        /// here requires the numbered pairs to be filled in order.
        /// </summary>
        public PaperTypeObjectModel flute1 { get; set; }
        public PaperTypeObjectModel innerliner1 { get; set; }
        public PaperTypeObjectModel flute2 { get; set; }
        public PaperTypeObjectModel innerliner2 { get; set; }
        public PaperTypeObjectModel flute3 { get; set; }
        public PaperTypeObjectModel innerliner3 { get; set; }


        #endregion Properties

    }


}
