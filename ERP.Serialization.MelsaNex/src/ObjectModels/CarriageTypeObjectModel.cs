/*
 * A code-and-description lookup entry with an _id. SupplierObjectModel, SalesOrderRowObjectModel
 * and ProductTransactionObjectModel refer to it through their carriageType properties.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class CarriageTypeObjectModel : IObjectModel
    {

        #region Constructors


        public CarriageTypeObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public string code { get; set; }
        public string description { get; set; }


        #endregion Properties
    }
}
