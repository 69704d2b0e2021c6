/*
 * Holds a flute definition code and its takeUpFactor, and QualityObjectModel.flute refers to it.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class FluteDefinitionObjectModel : IObjectModel
    {

        #region Constructors


        public FluteDefinitionObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public int dynaassemblyid { get; set; }

        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        /// <summary>
        /// takeUpFactor is a non-nullable decimal, so an unset factor reads as 0. Nothing here
        /// checks its range.
        /// </summary>
        public decimal takeUpFactor { get; set; }


        #endregion Properties

    }
}
