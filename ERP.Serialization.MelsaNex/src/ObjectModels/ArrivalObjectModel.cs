/*
 * Holds one arrival record as a plain IObjectModel property bag: a shipping quantity and date tied
 * to a purchase order row.
 */
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ArrivalObjectModel : IObjectModel
    {

        #region Constructors

        public ArrivalObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// DefaultValue(0) is only metadata, so the string _id stays null until something assigns
        /// it.
        /// </summary>
        [DefaultValue(0)]
        public string _id { get; set; }
        public decimal ShippingQuantity { get; set; }
        public DateTime ShippingDate { get; set; }
        public PurchaseOrderRowObjectModel PurchaseOrderRow { get; set; }


        #endregion Properties

    }
}
