/*
 * A code-and-description entry that BomRoutingObjectModel, ProductionOrderRowRoutingObjectModel
 * and ProductTransactionObjectModel reference through their machine properties.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class MachineObjectModel : IObjectModel
    {

        #region Constructors

        public MachineObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        
        /// <summary>
        /// _id stays null until it is assigned.
        /// </summary>
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }


        #endregion Properties

    }


}
