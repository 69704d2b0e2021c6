using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using Newtonsoft.Json;

namespace DynaConnect.WebOrd.Requests.Orders
{
    /// <summary>Where an order to import came from.</summary>
    public enum WebOrdInterface
    {
        /// <summary>A JSON document mailed by the web ordering portal.</summary>
        Json = 0,

        /// <summary>An order read from a customer's document by the AI reader, kept in MongoDB.</summary>
        AI = 1,
    }

    /// <summary>
    /// A customer order as the web ordering portal and the AI reader send it: the portal is fed
    /// from the ERP, so customer, quality, unit and the other references are the ERP's ids. The
    /// order is edited in the importer and then becomes a sales order (OrderId).
    /// </summary>
    [BsonIgnoreExtraElements]
    public class DynaOrdOrder : INotifyPropertyChanged
    {
        private bool _isLoading;
        private bool _isSelected;

        [JsonIgnore]
        public ObjectId _id { get; set; }

        public int CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string CustomerReference { get; set; }

        /// <summary>The reference as the customer typed it, before trimming.</summary>
        public string UntrimmedCustomerReference { get; set; }

        public DateTime? CustomerReferenceDate { get; set; }

        public int? CustomerReferenceRow { get; set; }

        public List<DynaOrdOrderRow> Rows { get; set; } = new List<DynaOrdOrderRow>();

        /// <summary>The sales order made from this one; 0 while it is not imported.</summary>
        public int OrderId { get; set; }

        /// <summary>Set in MongoDB once the AI order has become a sales order.</summary>
        public bool IsImported { get; set; }

        public DateTime CreatedAt { get; set; }

        /// <summary>The mail message that carried the order (portal orders only).</summary>
        [BsonIgnore]
        public string MessageId { get; set; }

        [BsonIgnore]
        public WebOrdInterface Interface { get; set; }

        /// <summary>The customer's own document (PDF) the order was read from, if any.</summary>
        public string AttachmentPath { get; set; }

        [JsonIgnore]
        [BsonIgnore]
        public bool IsLoading
        {
            get => _isLoading;
            set { _isLoading = value; NotifyPropertyChanged(nameof(IsLoading)); }
        }

        [JsonIgnore]
        [BsonIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            set { _isSelected = value; NotifyPropertyChanged(nameof(IsSelected)); }
        }

        /// <summary>
        /// An order can be imported when it has a customer and at least one live row; the rows
        /// themselves are checked by the importer.
        /// </summary>
        public bool Validate() => CustomerId > 0 && Rows != null && Rows.Any(x => !x.IsDeleted);

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>One sheet line of a web order.</summary>
    [BsonIgnoreExtraElements]
    public class DynaOrdOrderRow : INotifyPropertyChanged
    {
        public string CustomerReference { get; set; }

        public DateTime? CustomerReferenceDate { get; set; }

        public int? CustomerReferenceRow { get; set; }

        public int ProductionQualityId { get; set; }

        public int FluteId { get; set; }

        public int SheetWidth { get; set; }

        public int SheetLength { get; set; }

        public decimal Quantity { get; set; }

        public int MeasureUnitId { get; set; }

        public decimal Price { get; set; }

        public DateTime ProductionDate { get; set; }

        public DateTime DeliveryDate { get; set; }

        public int DeliveryModeId { get; set; }

        public int? DestinationId { get; set; }

        public int? CertificationId { get; set; }

        public int? DeclarationId { get; set; }

        public int? PalletTypeId { get; set; }

        public string StandardLabelType { get; set; }

        public int StandardLabelQuantity { get; set; }

        public string CustomLabelType { get; set; }

        public int CustomLabelQuantity { get; set; }

        public string Notes { get; set; }

        public string PurchaseOrderRequestReference { get; set; }

        /// <summary>The lengthwise scores; their values add up to the sheet width.</summary>
        public List<DynaOrdOrderRowScore> Scores { get; set; } = new List<DynaOrdOrderRowScore>();

        /// <summary>Square metres of one sheet (width and length in millimetres).</summary>
        public decimal M2Sheet => SheetWidth * (decimal)SheetLength / 1000000m;

        /// <summary>Rows removed in the importer stay in the list, marked.</summary>
        public bool IsDeleted { get; set; }

        /// <summary>Added by hand in the importer.</summary>
        public bool IsCustom { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>A score of a sheet: the ERP's score type and its position value.</summary>
    public class DynaOrdOrderRowScore
    {
        public int TypeId { get; set; }

        public int Value { get; set; }
    }
}
