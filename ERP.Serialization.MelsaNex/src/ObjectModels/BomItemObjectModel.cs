/*
 * Carries one bill-of-materials item as a flat record for the MelsaNex serialization layer.
 * Besides nested object models for customer, qualities, product, tools, agents, commercials,
 * certification, declaration, FEFCO box and destination, it repeats many of their codes and
 * descriptions as plain strings. It has no behaviour: every member is an auto-property, so a new
 * instance holds null references, zeros and false until a caller or deserializer fills it.
 */
using ERP.Domain.Interfaces;
using System;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
	public class BomItemObjectModel : IObjectModel
	{
		/// <summary>
		/// DefaultValue only reports a default of 0 to tools that read attributes, such as
		/// serializers. It assigns nothing, so _id starts as null.
		/// </summary>
		[DefaultValue(default(int))]
		public string _id { get; set; }
		/// <summary>
		/// The nested customer and the flat customerCode and customerName1 are independent
		/// properties. Nothing here keeps them in step, so a mapper must set both.
		/// </summary>
		public CustomerObjectModel customer { get; set; }
		public DateTime versionDate { get; set; }
		public string customerCode { get; set; }
		public string customerName1 { get; set; }
		public string bomCode { get; set; }
		public int bomNumericCode { get; set; }
		public string productDescription1 { get; set; }
		public string productDescription2 { get; set; }
		public string productDescription3 { get; set; }
		public string cutterDescription { get; set; }
		public string stereoDescription { get; set; }
		/// <summary>
		/// Sizes are plain ints with 0 when unset. The text fields further down, such as
		/// boxDimensions and sheetDimensions, are separate strings and are not derived from these
		/// numbers.
		/// </summary>
		public int boxWidth { get; set; }
		public int boxLength { get; set; }
		public int boxHeight { get; set; }
		public int boxInternalWidth { get; set; }
		public int boxInternalLength { get; set; }
		public int boxInternalHeight { get; set; }
		public int sheetWidth { get; set; }
		public int sheetLength { get; set; }
		public int pieceWidth { get; set; }
		public int pieceLength { get; set; }
		public int toolWidth { get; set; }
		public int toolLength { get; set; }
		/// <summary>
		/// Non-nullable decimals read as 0 when absent. The nullable ones, such as conaiWeight and
		/// m2Conai below, can tell a missing value apart from zero.
		/// </summary>
		public decimal m2Unit { get; set; }
		public decimal m2Sheet { get; set; }
		public string bomStatusCode { get; set; }
		public string bomStatusDescription { get; set; }
		public decimal? conaiWeight { get; set; }
		public decimal? m2Conai { get; set; }
		public decimal? numberOut { get; set; }
		public string requestFluteDefinitionCode { get; set; }
		public string productionFluteDefinitionCode { get; set; }
		/// <summary>
		/// Production and request quality are each held twice, as an object model and as a separate
		/// code and description.
		/// </summary>
		public QualityObjectModel productionQuality { get; set; }
		public string productionQualityCode { get; set; }
		public string productionQualityDescription { get; set; }
		public QualityObjectModel requestQuality { get; set; }
		public string requestQualityCode { get; set; }
		public string requestQualityDescription { get; set; }
		public DateTime? lastOrderDate { get; set; }
		public string stereoProductGroupCode { get; set; }
		public string stereoCode { get; set; }
		public string stereoLocationCode { get; set; }
		public string cutterProductGroupCode { get; set; }
		public string cutterCode { get; set; }
		public string cutterLocationCode { get; set; }
		public string palletTypeCode { get; set; }
		public string palletTypeDescription { get; set; }
		/// <summary>
		/// Palletisation figures are nullable, so null means not given. quantityPerPallet is stored
		/// as received and is not computed here from the bundle, layer and pallet counts.
		/// </summary>
		public int? quantityPerBundle { get; set; }
		public int? bundlesPerLayer { get; set; }
		public int? layersPerPallet { get; set; }
		public int? quantityPerPallet { get; set; }
		public int? palletOverallWidth { get; set; }
		public int? palletOverallLength { get; set; }
		public int? palletOverallHeight { get; set; }
		public string routingCycle { get; set; }
		public string convertingScores { get; set; }
		public string corrugatorScores { get; set; }
		public string boxDimensions { get; set; }
		public string boxInternalDimensions { get; set; }
		public string sheetDimensions { get; set; }
		public string pieceDimensions { get; set; }
		public string toolDimensions { get; set; }
		public string palletDimensions { get; set; }
		public bool isEstimateBom { get; set; }
		public ProductObjectModel product { get; set; }
		/// <summary>
		/// cutter and stereo pair a product with a quantity, alongside the flat cutterCode and
		/// stereoCode strings above.
		/// </summary>
		public BomRoutingMaterialObjectModel cutter { get; set; }
		public BomRoutingMaterialObjectModel stereo { get; set; }
		public string customerReference { get; set; }
		public SalesAgentObjectModel salesAgent { get; set; }
		public SalesAgentObjectModel salesAgent2 { get; set; }
		public bool hasAnyMultiBom { get; set; }
		public string colorListCodes { get; set; }
		public string colorListDescriptions { get; set; }
		public int type { get; set; }
		public decimal? qualityGrammage { get; set; }
		public decimal? sheetM3 { get; set; }
		public decimal? fluteThickness { get; set; }
		public string commercialDescription { get; set; }
		public CertificationObjectModel certification { get; set; }
		public string certificationCode { get; set; }
		public string certificationDescription { get; set; }
		public DeclarationObjectModel declaration { get; set; }
		public string declarationCode { get; set; }
		public string declarationDescription { get; set; }
		public string username { get; set; }
		public string machineProcessinCodes { get; set; }
		public decimal grossM2Unit { get; set; }
		public CommercialObjectModel commercial { get; set; }
		public CommercialObjectModel commercial2 { get; set; }
		public CommercialObjectModel commercial3 { get; set; }
		public FefcoBoxObjectModel fefcoBox { get; set; }
		public string fefcoBoxCode { get; set; }
		public DestinationObjectModel destination { get; set; }
		public string destinationCode { get; set; }
		public string destinationName1 { get; set; }
		public decimal m2Tool { get; set; }
	}
}
