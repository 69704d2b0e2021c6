/*
 * Holds a deposit entry with code and description. It carries an int dynaassemblyid alongside the
 * string _id.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class DepositObjectModel : IObjectModel
    {

        #region Constructors


        public DepositObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        
        /// <summary>
        /// dynaassemblyid is an int, so unlike _id it reads as 0 when unset instead of null.
        /// </summary>
        [DefaultValue(0)]
        public int dynaassemblyid { get; set; }

        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }


        #endregion Properties

    }
}
