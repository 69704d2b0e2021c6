/*
 * Holds one row of an order-check view as a flat record of mutable properties, each backed by its
 * own private field with no validation, conversion or computation. It inherits from BaseViewItem
 * so that generic code can reach the row key through the overridden Id. Nothing in the class ties
 * one field to another, so whoever fills an instance must keep related values consistent.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    /// <summary>
    /// Unset nullable members stay null, while the non-nullable ones (Id, Id2, Id3, OrderId,
    /// ProductId, CustomerId, CurrencyId and OrderedQuantity) default to 0, so a zero in them
    /// cannot be told apart from a value that was never assigned.
    /// </summary>
    public class OrderCheckItem : BaseViewItem
    {
        /// <summary>
        /// Backs the overridden Id; Id2 and Id3 are separate plain integers that this class never
        /// links to it or to each other.
        /// </summary>
        private int _id;
        private int _id2;
        private int _id3;
        private DateTime? _documentDate;
        private int? _boxInternalWidth;
        private int? _boxInternalLength;
        private int? _boxInternalHeight;
        private int? _sheetWidth;
        private int? _sheetLength;
        /// <summary>
        /// M2Sheet, NumberOut, M2Unit, GrossM2Unit, Price and PriceM2 are stored exactly as given,
        /// and no property derives one from another; for example, changing SheetWidth or
        /// SheetLength leaves M2Sheet untouched.
        /// </summary>
        private decimal? _m2Sheet;
        private decimal? _numberOut;
        private decimal? _m2Unit;
        private string _commercialDescription;
        private string _formattedDocumentNumber;
        private string _productCode;
        private decimal? _price;
        private string _customerName1;
        private string _productDescription1;
        private string _fluteDefinitionCode;
        private string _productionQualityDescription;
        /// <summary>
        /// Unlike the other numeric measures, OrderedQuantity is a non-nullable decimal, so an
        /// absent quantity reads as 0 rather than null.
        /// </summary>
        private decimal _orderedQuantity;
        private string _destinationCity;
        private string _notes;
        private decimal? _priceM2;
        private string _family;
        private DateTime? _salesCatalogDate;
        private int _orderId;
        private int? _productionOrderRowId;
        private int? _salesOrderRowId;
        private int _productId;
        private int _customerId;
        private int? _bomId;
        private int? _destinationId;
        private DateTime? _shippingDate;
        private int _currencyId;
        private decimal? _grossM2Unit;
        /// <summary>
        /// Implements the abstract Id of BaseViewItem, so code working through the base type reads
        /// and writes _id via this override.
        /// </summary>
        public override int Id { get => _id; set => _id = value; }
        public int Id2 { get => _id2; set => _id2 = value; }
        public int Id3 { get => _id3; set => _id3 = value; }
        public DateTime? DocumentDate { get => _documentDate; set => _documentDate = value; }
        public int? BoxInternalWidth { get => _boxInternalWidth; set => _boxInternalWidth = value; }
        public int? BoxInternalLength { get => _boxInternalLength; set => _boxInternalLength = value; }
        public int? BoxInternalHeight { get => _boxInternalHeight; set => _boxInternalHeight = value; }
        public int? SheetWidth { get => _sheetWidth; set => _sheetWidth = value; }
        public int? SheetLength { get => _sheetLength; set => _sheetLength = value; }
        public decimal? M2Sheet { get => _m2Sheet; set => _m2Sheet = value; }
        public decimal? NumberOut { get => _numberOut; set => _numberOut = value; }
        public decimal? M2Unit { get => _m2Unit; set => _m2Unit = value; }
        public string CommercialDescription { get => _commercialDescription; set => _commercialDescription = value; }
        public string FormattedDocumentNumber { get => _formattedDocumentNumber; set => _formattedDocumentNumber = value; }
        public string ProductCode { get => _productCode; set => _productCode = value; }
        public decimal? Price { get => _price; set => _price = value; }
        public string CustomerName1 { get => _customerName1; set => _customerName1 = value; }
        public string ProductDescription1 { get => _productDescription1; set => _productDescription1 = value; }
        public string FluteDefinitionCode { get => _fluteDefinitionCode; set => _fluteDefinitionCode = value; }
        public string ProductionQualityDescription { get => _productionQualityDescription; set => _productionQualityDescription = value; }
        public decimal OrderedQuantity { get => _orderedQuantity; set => _orderedQuantity = value; }
        public string DestinationCity { get => _destinationCity; set => _destinationCity = value; }
        public string Notes { get => _notes; set => _notes = value; }
        public decimal? PriceM2 { get => _priceM2; set => _priceM2 = value; }
        public string Family { get => _family; set => _family = value; }
        public DateTime? SalesCatalogDate { get => _salesCatalogDate; set => _salesCatalogDate = value; }
        public int OrderId { get => _orderId; set => _orderId = value; }
        /// <summary>
        /// ProductionOrderRowId and SalesOrderRowId are independent nullable values; nothing here
        /// requires either, both or neither to be set.
        /// </summary>
        public int? ProductionOrderRowId { get => _productionOrderRowId; set => _productionOrderRowId = value; }
        public int? SalesOrderRowId { get => _salesOrderRowId; set => _salesOrderRowId = value; }
        public int ProductId { get => _productId; set => _productId = value; }
        public int CustomerId { get => _customerId; set => _customerId = value; }
        public int? BomId { get => _bomId; set => _bomId = value; }
        public int? DestinationId { get => _destinationId; set => _destinationId = value; }
        public DateTime? ShippingDate { get => _shippingDate; set => _shippingDate = value; }
        public int CurrencyId { get => _currencyId; set => _currencyId = value; }
        public decimal? GrossM2Unit { get => _grossM2Unit; set => _grossM2Unit = value; }
    }
}
