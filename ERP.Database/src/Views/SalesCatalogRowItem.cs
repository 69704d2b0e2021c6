/*
 * Flat view of one sales catalog row: validity dates, customer, product, destination, qualities,
 * piece, box, sheet and tool dimensions, pricing figures and agent ids, each stored as supplied,
 * plus a collection of lot items. Only IsActive and HasRenewalToString are computed, both from
 * other properties on every read, and no setter raises PropertyChanged. Names and codes sit beside
 * their ids as separate values, so nothing here keeps, for example, CustomerName1 in step with
 * CustomerId.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace ERP.Database.Views
{
    [Serializable]
    public class SalesCatalogRowItem : BaseViewItem
    {
        private int _id;
        public override int Id { get => _id; set => _id = value; }

        /// <summary>
        /// Both dates are non-nullable, so an unset row holds DateTime.MinValue in each. That makes
        /// IsActive false, because MinValue is never on or after today.
        /// </summary>
        private DateTime _effectiveDate;
        public DateTime EffectiveDate { get => _effectiveDate; set => _effectiveDate = value; }

        private DateTime _expirationDate;
        public DateTime ExpirationDate { get => _expirationDate; set => _expirationDate = value; }

        private int _customerId;
        public int CustomerId { get => _customerId; set => _customerId = value; }

        private string _customerName1;
        public string CustomerName1 { get => _customerName1; set => _customerName1 = value; }

        private int _productId;
        public int ProductId { get => _productId; set => _productId = value; }

        private string _productCode;
        public string ProductCode { get => _productCode; set => _productCode = value; }

        private string _productDescription;
        public string ProductDescription { get => _productDescription; set => _productDescription = value; }

        /// <summary>
        /// DestinationId can be null, whereas CustomerId and ProductId are plain ints that read 0
        /// if never assigned.
        /// </summary>
        private int? _destinationId;
        public int? DestinationId { get => _destinationId; set => _destinationId = value; }

        private string _destinationName;
        public string DestinationName { get => _destinationName; set => _destinationName = value; }

        private string _description1;
        public string Description1 { get => _description1; set => _description1 = value; }

        private string _description2;
        public string Description2 { get => _description2; set => _description2 = value; }

        private string _description3;
        public string Description3 { get => _description3; set => _description3 = value; }

        /// <summary>
        /// Nullable, so a missing minimum order quantity stays null and is distinct from an
        /// explicit 0.
        /// </summary>
        private decimal? _minimumOrderQuantity;
        public decimal? MinimumOrderQuantity { get => _minimumOrderQuantity; set => _minimumOrderQuantity = value; }

        /// <summary>
        /// Requested and production quality each carry an id, a description and a code. The id can
        /// be null while the text fields still hold whatever was loaded into them.
        /// </summary>
        private int? _requestQualityId;
        public int? RequestQualityId { get => _requestQualityId; set => _requestQualityId = value; }

        private string _requestQualityDescription;
        public string RequestQualityDescription { get => _requestQualityDescription; set => _requestQualityDescription = value; }

        private string _requestQualityCode;
        public string RequestQualityCode { get => _requestQualityCode; set => _requestQualityCode = value; }

        private int? _productionQualityId;
        public int? ProductionQualityId { get => _productionQualityId; set => _productionQualityId = value; }

        private string _productionQualityDescription;
        public string ProductionQualityDescription { get => _productionQualityDescription; set => _productionQualityDescription = value; }

        private string _productionQualityCode;
        public string ProductionQualityCode { get => _productionQualityCode; set => _productionQualityCode = value; }

        /// <summary>
        /// All dimension fields for piece, box, internal box, sheet and tool are nullable ints, so
        /// a missing measure is null rather than 0. No unit and no relation between the groups is
        /// enforced here.
        /// </summary>
        private int? _pieceWidth;
        public int? PieceWidth { get => _pieceWidth; set => _pieceWidth = value; }

        private int? _pieceLength;
        public int? PieceLength { get => _pieceLength; set => _pieceLength = value; }

        private int? _boxWidth;
        public int? BoxWidth { get => _boxWidth; set => _boxWidth = value; }

        private int? _boxLength;
        public int? BoxLength { get => _boxLength; set => _boxLength = value; }

        private int? _boxHeight;
        public int? BoxHeight { get => _boxHeight; set => _boxHeight = value; }

        private int? _boxInternalWidth;
        public int? BoxInternalWidth { get => _boxInternalWidth; set => _boxInternalWidth = value; }

        private int? _boxInternalLength;
        public int? BoxInternalLength { get => _boxInternalLength; set => _boxInternalLength = value; }

        private int? _boxInternalHeight;
        public int? BoxInternalHeight { get => _boxInternalHeight; set => _boxInternalHeight = value; }

        private string _productCustomerReferences;
        public string ProductCustomerReferences { get => _productCustomerReferences; set => _productCustomerReferences = value; }

        private string _customerCode;
        public string CustomerCode { get => _customerCode; set => _customerCode = value; }

        private string _destinationCode;
        public string DestinationCode { get => _destinationCode; set => _destinationCode = value; }

        /// <summary>
        /// PieceM2 and M2Unit are stored values; nothing in this class computes them from
        /// PieceWidth and PieceLength.
        /// </summary>
        private decimal? _pieceM2;
        public decimal? PieceM2 { get => _pieceM2; set => _pieceM2 = value; }

        /// <summary>
        /// The first lot price and quantity are held apart from SalesCatalogRowLotItems and are not
        /// read from that collection. If only one side is updated, the two can disagree.
        /// </summary>
        private decimal? _firstSalesCatalogRowLotPrice;
        public decimal? FirstSalesCatalogRowLotPrice { get => _firstSalesCatalogRowLotPrice; set => _firstSalesCatalogRowLotPrice = value; }

        private decimal? _firstSalesCatalogRowLotQuantity;
        public decimal? FirstSalesCatalogRowLotQuantity { get => _firstSalesCatalogRowLotQuantity; set => _firstSalesCatalogRowLotQuantity = value; }

        /// <summary>
        /// These decimal-place counts are only stored; no value in this class is rounded with them.
        /// </summary>
        private int _productGroupDecimalsNumber;
        public int ProductGroupDecimalsNumber { get => _productGroupDecimalsNumber; set => _productGroupDecimalsNumber = value; }

        private int _productGroupPriceDecimalsNumber;
        public int ProductGroupPriceDecimalsNumber { get => _productGroupPriceDecimalsNumber; set => _productGroupPriceDecimalsNumber = value; }

        private decimal? _m2Unit;
        public decimal? M2Unit { get => _m2Unit; set => _m2Unit = value; }

        private decimal? _salesCatalogRowLotM2Price;
        public decimal? SalesCatalogRowLotM2Price { get => _salesCatalogRowLotM2Price; set => _salesCatalogRowLotM2Price = value; }

        private int? _customerStatisticalGroupId;
        public int? CustomerStatisticalGroupId { get => _customerStatisticalGroupId; set => _customerStatisticalGroupId = value; }

        private int? _fluteId;
        public int? FluteId { get => _fluteId; set => _fluteId = value; }

        private int? _fefcoBoxId;
        public int? FefcoBoxId { get => _fefcoBoxId; set => _fefcoBoxId = value; }

        private int? _sheetWidth;
        public int? SheetWidth { get => _sheetWidth; set => _sheetWidth = value; }

        private int? _sheetLength;
        public int? SheetLength { get => _sheetLength; set => _sheetLength = value; }

        private int? _toolWidth;
        public int? ToolWidth { get => _toolWidth; set => _toolWidth = value; }

        private int? _toolLength;
        public int? ToolLength { get => _toolLength; set => _toolLength = value; }

        private string _productQualityCode;
        public string ProductQualityCode { get => _productQualityCode; set => _productQualityCode = value; }

        /// <summary>
        /// The export dimension fields are stored text and are not built here from the numeric
        /// dimension properties.
        /// </summary>
        private string _exportPieceDimensions;
        public string ExportPieceDimensions { get => _exportPieceDimensions; set => _exportPieceDimensions = value; }

        private string _exportSheetDimensions;
        public string ExportSheetDimensions { get => _exportSheetDimensions; set => _exportSheetDimensions = value; }

        private string _exportBoxInternalDimensions;
        public string ExportBoxInternalDimensions { get => _exportBoxInternalDimensions; set => _exportBoxInternalDimensions = value; }

        private string _exportBoxExternalDimensions;
        public string ExportBoxExternalDimensions { get => _exportBoxExternalDimensions; set => _exportBoxExternalDimensions = value; }

        private int? _productStatusId;
        public int? ProductStatusId { get => _productStatusId; set => _productStatusId = value; }

        /// <summary>
        /// The commercial and sales agent ids are non-nullable, so an unassigned one reads as 0
        /// rather than null.
        /// </summary>
        private int _commercial3Id;
        public int Commercial3Id { get => _commercial3Id; set => _commercial3Id = value; }

        private int _commercial2Id;
        public int Commercial2Id { get => _commercial2Id; set => _commercial2Id = value; }

        private int _commercialId;
        public int CommercialId { get => _commercialId; set => _commercialId = value; }

        private int _salesAgentId;
        public int SalesAgentId { get => _salesAgentId; set => _salesAgentId = value; }

        private int _salesAgent2Id;
        public int SalesAgent2Id { get => _salesAgent2Id; set => _salesAgent2Id = value; }

        /// <summary>
        /// A nullable bool with three states; null is kept separate from false.
        /// </summary>
        private bool? _bomCanCreateProductionOrder;
        public bool? BomCanCreateProductionOrder { get => _bomCanCreateProductionOrder; set => _bomCanCreateProductionOrder = value; }

        private bool _hasRenewal;
        public bool HasRenewal { get => _hasRenewal; set => _hasRenewal = value; }

        /// <summary>
        /// Picks between two localized resource strings: the default No button text when HasRenewal
        /// is false, and the renewed label otherwise. It is recomputed on each read, and since
        /// setting HasRenewal raises no notification, a bound view does not refresh this text on
        /// its own.
        /// </summary>
        public string HasRenewalToString =>
            !HasRenewal ? Infralution.Localization.Wpf.Properties.Resources.Default_Actions_No_Button_Text :
            Infralution.Localization.Wpf.Properties.Resources.Entities_SalesCatalogRow_Properties_Renewed_Label;

        /// <summary>
        /// True when today lies within both dates, inclusive. DateTime.Today is midnight, so time
        /// parts matter. An ExpirationDate of today at 00:00 keeps the row active all day, while
        /// one of yesterday at 23:59 does not. An EffectiveDate of today at 10:00 leaves the row
        /// inactive for the whole day. The value is recalculated on every read and never cached.
        /// </summary>
        public bool IsActive => EffectiveDate <= DateTime.Today && ExpirationDate >= DateTime.Today;

        /// <summary>
        /// Starts the lot collection empty, so lots can be added at once; the virtual setter can
        /// still swap in another collection or null.
        /// </summary>
        public SalesCatalogRowItem() =>
            SalesCatalogRowLotItems = new ObservableCollection<SalesCatalogRowLotItem>();

        public virtual ObservableCollection<SalesCatalogRowLotItem> SalesCatalogRowLotItems
        {
            get;
            set;
        }
    }
}
