/*
 * A code-and-description entry with an _id that DestinationObjectModel.transportArea refers to.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class TransportAreaObjectModel : IObjectModel
    {

        #region Constructors


        public TransportAreaObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// DefaultValue(0) is metadata only, so _id remains null until it is assigned.
        /// </summary>
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }

        #endregion Properties
    }
}
