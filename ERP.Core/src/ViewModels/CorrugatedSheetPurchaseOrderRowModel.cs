/*
 * Holds one purchase order row as flat, settable values for a corrugated sheet report: document
 * number and dates, supplier, product, quality, quantities, unit prices and amount. Rows can be
 * built with every value passed in, or from a PurchaseOrderRow entity.
 */
using System;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;

namespace ERP.Core.ViewModels
{
    public class CorrugatedSheetPurchaseOrderRowModel: BaseModel<PurchaseOrderRow, IGenericTable<ITableField>>
    {
        public string DocumentNumber { get; set; }
        public DateTime? DocumentDate { get; set; }
        public DateTime? DeliveryDate { get; set; }

        public Supplier Supplier { get; set; }
        public Product Product { get; set; }

        public Quality Quality { get; set; }
        public decimal MainQuantity { get; set; }
        public decimal AlternativeQuantity { get; set; }
        public decimal ValuePerUnit { get; set; }
        public decimal AlternativeValuePerUnit { get; set; }
        public decimal Amount { get; set; }
        
        /// <summary>
        /// Copies each argument into the property of the same meaning, with no checks, so null
        /// references and zero or negative decimals are kept as given.
        /// </summary>
        public CorrugatedSheetPurchaseOrderRowModel(string documentNumber, DateTime? documentDate, 
            DateTime? deliveryDate, Supplier supplier,Product product, Quality quality, decimal mainQuantity,
            decimal alternativeQuantity, decimal valuePerUnit, decimal alternativeValuePerUnit, decimal amount)
        {
            DocumentNumber = documentNumber;
            DocumentDate = documentDate;
            DeliveryDate = deliveryDate;
            Supplier = supplier;
            Product = product;
            Quality = quality;
            MainQuantity = mainQuantity;
            AlternativeQuantity = alternativeQuantity;
            ValuePerUnit = valuePerUnit;
            AlternativeValuePerUnit = alternativeValuePerUnit;
            Amount = amount;
        }

        /// <summary>
        /// Assigns none of the properties declared in this class, so a row built here keeps their
        /// defaults: null strings, dates and references, and zero for each decimal.
        /// </summary>
        public CorrugatedSheetPurchaseOrderRowModel(PurchaseOrderRow purchaseOrderRow)
        {
            
        }
    }
}
