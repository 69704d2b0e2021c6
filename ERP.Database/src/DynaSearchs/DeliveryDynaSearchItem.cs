/*
 * Holds one delivery search row for DYNASEARCH_Deliveries, combining order, product, holder
 * destination, customer or supplier, delivery mode and last product transaction data. Display
 * hints such as ShouldWarn and Background arrive as row values and are not computed here. The
 * nullable row ids show which sales order row, production order row or transaction row the
 * delivery links to, if any.
 */
using System;

namespace ERP.Database.DynaSearchs
{
    public class DeliveryDynaSearchItem : BaseDynaSearchItem
    {
        public override int Id { get; set; }
        public Boolean ShouldWarn { get; set; }
        public string Background { get; set; }
        /// <summary>
        /// StockQuantity is a decimal while ShippingQuantity below is an int, so comparing or
        /// subtracting them needs a conversion.
        /// </summary>
        public decimal StockQuantity { get; set; }
        public string OrderDocumentNumber { get; set; }
        public Nullable<System.DateTime> ShippingDate { get; set; }
        public string ProductGroupDescription { get; set; }
        public string ProductCode { get; set; }
        public string ProductCategoryDescription { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public string HolderReferenceString { get; set; }
        public string HolderProductReferenceString { get; set; }
        public int ShippingQuantity { get; set; }
        public Nullable<System.DateTime> OrderDate { get; set; }
        public string Dimensions { get; set; }

        public string HolderDestinationFullName { get; set; }
        public string HolderDestinationAddress { get; set; }

        public string CityFullName { get; set; }

        public string CustomerCode { get; set; }

        public string CustomerName1 { get; set; }

        public string SupplierCode { get; set; }

        public string SupplierName1 { get; set; }
        public Nullable<int> CustomerId { get; set; }
        public Nullable<int> TransactionTypeId { get; set; }
        /// <summary>
        /// A tri-state value; null must be handled separately from false.
        /// </summary>
        public Nullable<bool> SalesOrderRowIsClosed { get; set; }
        public Nullable<int> LastProductTransactionRowId { get; set; }
        public Nullable<int> SalesOrderRowId { get; set; }
        public Nullable<int> ProductionOrderRowId { get; set; }

        public String DeliveryModeCode { get; set; }
        public String DeliveryModeDescription { get; set; }

        public string LastProductTransactionDocumentNumber { get; set; }

        /// <summary>
        /// Non-nullable, so every source row must hold a value for each of these ids before Entity
        /// Framework can materialize it.
        /// </summary>
        public int SalesAgentId { get; set; }
        public int SalesAgent2Id { get; set; }
        public int CommercialId { get; set; }
        public int Commercial2Id { get; set; }
        public int Commercial3Id { get; set; }
    }
}
