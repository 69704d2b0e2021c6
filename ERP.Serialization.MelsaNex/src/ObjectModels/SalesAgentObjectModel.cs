/*
 * Holds a sales agent with code, description, email, a commission and an optional
 * transportDeduction. Transactions and sales order rows each hold up to two agents.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class SalesAgentObjectModel : IObjectModel
    {

        #region Constructors


        public SalesAgentObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        
        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }
        public string email { get; set; }
        /// <summary>
        /// commission reads as 0 when unset, while transportDeduction stays null.
        /// </summary>
        public decimal  commission { get; set; }
        public decimal? transportDeduction  { get; set; }

        #endregion Properties

    }
}
