/*
 * Holds one row of a product transaction. It carries the product with its descriptions and
 * dimensions, quantities in main, alternative and invoice units, per-unit money figures and
 * discounts, and conai and certification data. It also links to order rows, a delivery and the
 * owning transaction. Nothing here converts between the three quantities, so each is stored
 * exactly as given.
 */
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
    public class ProductTransactionRowObjectModel : IObjectModel
    {


        #region Constructors


        public ProductTransactionRowObjectModel()
        {
            
        }

        #endregion Constructors

        #region Properties

        [DefaultValue(0)]
        public string _id { get; set; }
        /// <summary>
        /// rowNumber is a plain int, and nothing here keeps it unique or ordered within
        /// productTransactionRows.
        /// </summary>
        public int rowNumber { get; set; }
        public ProductionOrderRowObjectModel productionOrderRow { get; set; }
        public PurchaseOrderRowObjectModel purchaseOrderRow { get; set; }
        public bool isClosed { get; set; }

        public ProductObjectModel product { get; set; }
        public string description1 { get; set; }
        public string description2 { get; set; }
        public string description3 { get; set; }
        public decimal dimension1 { get; set; }
        public decimal dimension2 { get; set; }
        public decimal dimension3 { get; set; }
        /// <summary>
        /// mainQuantity and alternativeQuantity are non-nullable and read 0 when unset.
        /// invoiceQuantity is nullable, so a missing invoice quantity stays distinguishable from
        /// zero.
        /// </summary>
        public decimal mainQuantity { get; set; }
        public MeasureUnitObjectModel mainMeasureUnit { get; set; }	
        public decimal alternativeQuantity { get; set; }
        public MeasureUnitObjectModel alternativeMeasureUnit { get; set; }	
        public decimal? invoiceQuantity { get; set; }
        public MeasureUnitObjectModel invoiceMeasureUnit { get; set; }
        public int udcNumber { get; set; }
        public decimal? discount1 { get; set; }
        public decimal? discount2 { get; set; }
        public int? grammage { get; set; }
        public ProductCategoryObjectModel productCategory { get; set; }
        public VatObjectModel vat { get; set; }
        public DeliveryObjectModel delivery { get; set; }

        public ConaiObjectModel conai { get; set; }
        public decimal? conaiWeight { get; set; }
        public CertificationObjectModel certification { get; set; }

        public bool isPalletMovement { get; set; }
        /// <summary>
        /// These per-unit money fields are all nullable, and null marks a value that was not given.
        /// </summary>
        public decimal? costPerUnit { get; set; }
        public decimal? expensePerUnit { get; set; }
        public decimal? preExpensePerUnit { get; set; }
        public decimal? valuePerUnit { get; set; }
        public decimal? invoiceValuePerUnit { get; set; }
        public bool isAssembled { get; set; }

        public DateTime? conaiPriceDate { get; set; }	
        public DateTime? expirationDate { get; set; }

        /// <summary>
        /// productTransaction points back to the header whose productTransactionRows may hold this
        /// row, which forms a cycle when both sides are set.
        /// </summary>
        public ProductTransactionObjectModel productTransaction { get; set; }

        #endregion Properties

    }


}
