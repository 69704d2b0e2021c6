/*
 * Records one delivery: a quantity and date, the order row it serves, its destination and delivery
 * mode, and optional customer reference and price data.
 */
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class DeliveryObjectModel : IObjectModel
    {

        #region Constructors


        public DeliveryObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public int shippingQuantity { get; set; }
        public DateTime shippingDate { get; set; }
        public string orderRowFullName { get; set; }
        /// <summary>
        /// SalesOrderRowObjectModel.deliveries can list this object while salesOrderRow points
        /// back, so a fully linked graph contains a cycle.
        /// </summary>
        public SalesOrderRowObjectModel salesOrderRow { get; set; }
        public ProductionOrderRowObjectModel productionOrderRow { get; set; }
        public DestinationObjectModel destination { get; set; }
        public DeliveryModeObjectModel deliveryMode { get; set; }
        public string customerReference { get; set; }
        /// <summary>
        /// price is nullable but shippingQuantity is a plain int. An unset quantity therefore reads
        /// as 0, while an unset price reads as null.
        /// </summary>
        public decimal? price { get; set; }
        public int? customerReferenceRow { get; set; }
        public DateTime? customerReferenceDate { get; set; }

        #endregion Properties

    }
}
