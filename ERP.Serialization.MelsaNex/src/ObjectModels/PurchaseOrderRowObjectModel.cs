/*
 * Holds one purchase order row: its purchase order, an optional production order row, and the
 * product with its descriptions and dimensions. It also carries quantities in main, alternative
 * and invoice units.
 */
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class PurchaseOrderRowObjectModel : IObjectModel
    {

        #region Constructors


        public PurchaseOrderRowObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        public PurchaseOrderObjectModel purchaseOrder { get; set; }
        /// <summary>
        /// ProductionOrderRowObjectModel has no list mirroring this link, so the link runs one way.
        /// </summary>
        public ProductionOrderRowObjectModel productionOrderRow { get; set; }
        public ProductObjectModel product { get; set; }
        public string description1 { get; set; }
        public string description2 { get; set; }
        public string description3 { get; set; }
        public decimal dimension1 { get; set; }
        public decimal dimension2 { get; set; }
        public decimal dimension3 { get; set; }
        public decimal mainQuantity { get; set; }
        public MeasureUnitObjectModel mainMeasureUnit { get; set; }
        public decimal alternativeQuantity { get; set; }
        public MeasureUnitObjectModel alternativeMeasureUnit { get; set; }
        /// <summary>
        /// invoiceQuantity is a plain decimal here, so an unset value reads as 0, whereas
        /// ProductTransactionRowObjectModel keeps it nullable.
        /// </summary>
        public decimal invoiceQuantity { get; set; }
        public MeasureUnitObjectModel invoiceMeasureUnit { get; set; }


        #endregion Properties

    }
}
