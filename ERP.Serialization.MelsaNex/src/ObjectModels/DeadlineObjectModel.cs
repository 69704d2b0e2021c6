/*
 * Holds one deadline record as plain settable strings behind the IObjectModel contract, with no
 * logic of its own.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    /// <summary>
    /// A payment deadline with its code, external code and description.
    /// </summary>
    public class DeadlineObjectModel : IObjectModel
    {
        #region Constructors

        public DeadlineObjectModel()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The attribute does not set the value, so _id stays null until assigned.
        /// </summary>
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public string externalCode { get; set; }

        #endregion Properties
    }
}
