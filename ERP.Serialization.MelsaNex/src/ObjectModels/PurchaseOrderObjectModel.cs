/*
 * Holds a purchase order header with supplier, document number and date, plus an int
 * dynaassemblyid beside the string _id. Unlike most models here, its property names are
 * PascalCase.
 */
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class PurchaseOrderObjectModel : IObjectModel
    {

        #region Constructors


        public PurchaseOrderObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public int dynaassemblyid { get; set; }

        [DefaultValue(0)]
        public string _id { get; set; }
        public SupplierObjectModel Supplier { get; set; }
        public string DocumentNumber { get; set; }
        /// <summary>
        /// DocumentDate is non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime DocumentDate { get; set; }


        #endregion Properties

    }
}
