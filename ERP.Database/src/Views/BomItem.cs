/*
 * Flattens a bill of materials into one list row of auto-properties. It covers identity and
 * status, customer and destination, box, sheet, tool and piece sizes, bottle and closure data,
 * quality and flute codes, pallet layout, and stereo and cutter references. It also holds the
 * latest quote, estimate and order dates and prices. Unlike the entity classes, it has no backing
 * fields or SetProperty calls, only plain get and set. It overrides Id from BaseViewItem and
 * carries a list of ProductCustomerReferenceItem rows.
 */
using System;
using System.Collections.ObjectModel;

namespace ERP.Database.Views
{
    /// <summary>
    /// A BOM in the list: its codes, status, box sizes, bottle and closure details and stereo products.
    /// </summary>
    public class BomItem : BaseViewItem
    {
        public BomItem()
        {
            // Begins with an empty customer reference list, so a freshly built item can be filled
            // without a null check.
            ProductCustomerReferenceItems = new ObservableCollection<ProductCustomerReferenceItem>();
        }

        /// <summary>
        /// Overrides the base view item's Id with an auto-property of its own.
        /// </summary>
        public override int Id { get; set; }
        public string BomCode { get; set; }
        /// <summary>
        /// Held as one string rather than a collection; splitting out single codes is left to
        /// whoever reads it.
        /// </summary>
        public string AllStereoProductsCodes { get; set; }
        /// <summary>
        /// Nullable decimals such as Bct, Ect and FluteThickness can hold null when no value is
        /// present, unlike the non-nullable sizes below, which read 0 when unset.
        /// </summary>
        public decimal? Bct { get; set; }
        public string BomDetailsProductCategory { get; set; }
        /// <summary>
        /// Kept alongside BomCode as a separate int; neither is derived from the other here.
        /// </summary>
        public int BomNumericCode { get; set; }
        public string BomStatusCode { get; set; }
        public string BomStatusDescription { get; set; }
        /// <summary>
        /// Status is carried as id, code and description, each set independently.
        /// </summary>
        public int BomStatusId { get; set; }
        public decimal? BottleBottomDiameter { get; set; }
        public decimal? BottleHeight { get; set; }
        public decimal? BottleNeckDiameter { get; set; }
        public int? BottleQuantityId { get; set; }
        public string BottleQuantityName { get; set; }
        public int? BottlesPerBox { get; set; }
        public int? BottlesSchemaId { get; set; }
        public string BottlesSchemaName { get; set; }
        public string BottomClosureName { get; set; }
        public string BoxBodyName { get; set; }
        /// <summary>
        /// Dimension strings such as BoxDimensions sit beside the separate int length, width and
        /// height fields; this class does not build one from the others, so each has to be filled
        /// on its own.
        /// </summary>
        public string BoxDimensions { get; set; }
        public int BoxHeight { get; set; }
        public string BoxInternalDimensions { get; set; }
        public int BoxInternalHeight { get; set; }
        public int BoxInternalLength { get; set; }
        public int BoxInternalWidth { get; set; }
        public int BoxLength { get; set; }
        public int BoxWidth { get; set; }
        public int? BundlesPerLayer { get; set; }
        public string BusinessUnitDescription { get; set; }
        public int? BusinessUnitId { get; set; }
        public string CertificationCode { get; set; }
        public string CertificationDescription { get; set; }
        public int? CertificationId { get; set; }
        public string ColorListCodes { get; set; }
        public string ColorListDescriptions { get; set; }
        /// <summary>
        /// Commercial ids are non-nullable ints while CustomerId is nullable, so an unset
        /// commercial reads 0 rather than null.
        /// </summary>
        public int Commercial2Id { get; set; }
        public int Commercial3Id { get; set; }
        public string CommercialDescription { get; set; }
        public string CommercialDescriptionList { get; set; }
        public int CommercialId { get; set; }
        public decimal? ConaiWeight { get; set; }
        public string ConvertingScores { get; set; }
        public string CorrugatorScores { get; set; }
        public string CustomerCode { get; set; }
        public int? CustomerId { get; set; }
        /// <summary>
        /// The customer name is split over three fields, as the product description is further
        /// down.
        /// </summary>
        public string CustomerName1 { get; set; }
        public string CustomerName2 { get; set; }
        public string CustomerName3 { get; set; }
        public string CustomerReference { get; set; }
        public string CustomerStatisticalGroupDescription { get; set; }
        public int? CustomerStatisticalGroupId { get; set; }
        public string CutterCode { get; set; }
        public string CutterDescription { get; set; }
        public int? CutterId { get; set; }
        public string CutterLocationCode { get; set; }
        public string CutterProductGroupCode { get; set; }
        public string DeclarationCode { get; set; }
        public string DeclarationDescription { get; set; }
        public int? DeclarationId { get; set; }
        public string DestinationCode { get; set; }
        public int? DestinationId { get; set; }
        public string DestinationName1 { get; set; }
        public decimal? Ect { get; set; }
        public string FefcoBoxCode { get; set; }
        public int? FefcoBoxId { get; set; }
        public string FinishingDescription { get; set; }
        public string FirstCorrugatorScoreTypeCode { get; set; }
        public decimal? FluteThickness { get; set; }
        public decimal GrossM2Unit { get; set; }
        /// <summary>
        /// HasAnyMultiBom, IsMultiBom and MultiBomId are independent fields; nothing here derives
        /// one from another.
        /// </summary>
        public bool HasAnyMultiBom { get; set; }
        public bool IsEstimateBom { get; set; }
        public bool IsGeneric { get; set; }
        /// <summary>
        /// A separate text form of IsGeneric that is not computed from it, so the two can disagree
        /// if only one of them is set.
        /// </summary>
        public string IsGenericString { get; set; }
        public bool IsMultiBom { get; set; }
        /// <summary>
        /// The Last… dates and prices are nullable, so a BOM with no such record can hold null
        /// instead of a default date or a zero price.
        /// </summary>
        public DateTime? LastEstimateDocumentDate { get; set; }
        public decimal? LastEstimatePrice { get; set; }
        public DateTime? LastOrderDate { get; set; }
        public DateTime? LastOrderDocumentDate { get; set; }
        public DateTime? LastQuoteDocumentDate { get; set; }
        public decimal? LastQuotePrice { get; set; }
        public decimal? LastSalesOrderRowPrice { get; set; }
        public int? LayersPerPallet { get; set; }
        public string LocationCode { get; set; }
        public decimal? M2Conai { get; set; }
        /// <summary>
        /// M2Sheet, M2Tool, M2Unit and GrossM2Unit are plain decimals; no area is computed from the
        /// sheet, tool or unit sizes here.
        /// </summary>
        public decimal M2Sheet { get; set; }
        public decimal M2Tool { get; set; }
        public decimal M2Unit { get; set; }
        public string MachineProcessingCodes { get; set; }
        public int? MultiBomId { get; set; }
        public decimal? NumberOut { get; set; }
        public int? ObjectTypeId { get; set; }
        public string ObjectTypeName { get; set; }
        public string OuterlinerColorTranslated { get; set; }
        public string PalletDimensions { get; set; }
        public int? PalletOverallHeight { get; set; }
        public int? PalletOverallLength { get; set; }
        public int? PalletOverallWidth { get; set; }
        public string PalletSchema { get; set; }
        public string PalletTypeCode { get; set; }
        public string PalletTypeDescription { get; set; }
        public int? PalletTypeId { get; set; }
        public string PieceDimensions { get; set; }
        public int PieceLength { get; set; }
        public int PieceWidth { get; set; }
        public string PrintableNotes { get; set; }
        public int? ProductCategoryId { get; set; }
        /// <summary>
        /// Virtual collection of customer references, separate from the single CustomerReference
        /// string above.
        /// </summary>
        public virtual ObservableCollection<ProductCustomerReferenceItem> ProductCustomerReferenceItems { get; set; }
        public string ProductDescription1 { get; set; }
        public string ProductDescription2 { get; set; }
        public string ProductDescription3 { get; set; }
        public int? ProductId { get; set; }
        public int? ProductLineId { get; set; }
        public string ProductionFluteDefinitionCode { get; set; }
        public string ProductionQualityCode { get; set; }
        public string ProductionQualityDescription { get; set; }
        public int? ProductionQualityFluteId { get; set; }
        public int? ProductionQualityId { get; set; }
        public int? ProductionQualityOuterlinerId { get; set; }
        public decimal? QualityGrammage { get; set; }
        public int? QuantityPerBundle { get; set; }
        public int? QuantityPerPallet { get; set; }
        public string RequestFluteDefinitionCode { get; set; }
        public string RequestQualityCode { get; set; }
        public string RequestQualityDescription { get; set; }
        public int? RequestQualityId { get; set; }
        public string RoutingCycle { get; set; }
        public int SalesAgent2Id { get; set; }
        public int SalesAgentId { get; set; }
        public string SheetDimensions { get; set; }
        public int SheetLength { get; set; }
        public decimal? SheetM3 { get; set; }
        public int SheetWidth { get; set; }
        public string StereoCode { get; set; }
        public string StereoDefinitionKitCode { get; set; }
        public string StereoDescription { get; set; }
        public string StereoExternalCode { get; set; }
        public int? StereoId { get; set; }
        public string StereoLocationCode { get; set; }
        public string StereoProductGroupCode { get; set; }
        public string ToolDimensions { get; set; }
        public int ToolLength { get; set; }
        public int ToolWidth { get; set; }
        public string TopClosureName { get; set; }
        /// <summary>
        /// Type and BomType are two distinct int fields, and nothing here maps their values.
        /// </summary>
        public int Type { get; set; }
        public string Username { get; set; }
        public string VatDescription { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unassigned item reads DateTime.MinValue.
        /// </summary>
        public DateTime VersionDate { get; set; }
        public int BomType { get; set; }
        /// <summary>
        /// A string that sits next to BusinessUnitDescription and BusinessUnitId, with no link
        /// between them in code.
        /// </summary>
        public string BusinessUnit { get; set; }
        public DateTime? WentIntoProductionDate { get; set; }
    }
}
