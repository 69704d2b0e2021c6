/*
 * Holds one production order row. It carries the product, job and row numbers, quantity and
 * production date, customer reference, certification, declaration and quality, and sheet size. It
 * also holds third-party customer strings, a routings mode, its parent order and its routing
 * steps. The constructor creates the routings list empty.
 */
using System;
using System.Collections.Generic;
using ERP.Domain.Interfaces;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ProductionOrderRowObjectModel : IObjectModel
    {
        #region Constructors

        public ProductionOrderRowObjectModel()
        {
            // An empty list means a new row has zero routing steps rather than a null list, but
            // the public setter can still replace it.
            routings = new List<ProductionOrderRowRoutingObjectModel>();
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }

        public ProductObjectModel product { get; set; }
        public int jobNumber { get; set; }
        public int rowNumber { get; set; }
        public decimal quantity { get; set; }
        public DateTime productionDate { get; set; }
        public string customerReference { get; set; }
        public int? customerReferenceRow { get; set; }
        public DateTime? customerReferenceDate { get; set; }
        public bool isClosed { get; set; }
        public CertificationObjectModel certification { get; set; }
        public DeclarationObjectModel declaration { get; set; }
        public QualityObjectModel quality { get; set; }
        public int sheetWidth { get; set; }
        public int sheetLength { get; set; }
        /// <summary>
        /// shouldSync is only stored here, and nothing in these models reads it.
        /// </summary>
        public bool shouldSync { get; set; }
        public string thirdPartyCustomerName { get; set; }
        public string thirdPartyCustomerAddress { get; set; }
        public string thirdPartyCustomerLocation { get; set; }
        public ComboBoxItemObjectModel productionOrderRowRoutingsMode { get; set; }

        /// <summary>
        /// order points back to the OrderObjectModel whose productionOrderRows may hold this row,
        /// which forms a cycle when both sides are set.
        /// </summary>
        public OrderObjectModel order { get; set; }
        public List<ProductionOrderRowRoutingObjectModel> routings { get; set; }
        #endregion Properties
    }


}
