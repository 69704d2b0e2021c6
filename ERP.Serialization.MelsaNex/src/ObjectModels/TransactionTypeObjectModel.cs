/*
 * Holds a transaction type with codes, description and an optional int trayAssemblyActionType.
 * ProductTransactionObjectModel.transactionType refers to it.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class TransactionTypeObjectModel : IObjectModel
    {

        #region Constructors


        public TransactionTypeObjectModel()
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
        /// trayAssemblyActionType is a bare nullable int, and no enumeration here names its values.
        /// </summary>
        public int? trayAssemblyActionType { get; set; }

        #endregion Properties

    }


}
