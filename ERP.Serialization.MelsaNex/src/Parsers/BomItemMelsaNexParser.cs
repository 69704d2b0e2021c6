/*
 * Builds BomItemObjectModel objects from BomItem entities. Scalar fields are copied straight
 * across. Each referenced record is loaded by its id from a new database context and then
 * converted by that record type's own parser. EncodeMany calls Encode once per entity, in order,
 * and each Encode call opens and disposes its own context, so encoding N items opens N contexts
 * and runs a separate query for every related lookup.
 */
using ERP.Database.Views;
using ERP.Domain;
using ERP.Serialization.MelsaNex.ObjectModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Serialization.MelsaNex.Parsers
{
    /// <summary>
    /// Each method is static and takes everything it needs as arguments, so callers use it without
    /// creating an instance.
    /// </summary>
    public class BomItemMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// The result has one element per input entity, in the same order. A null entry in the
        /// input becomes a null entry in the output, because Encode returns null for it. For
        /// example, the input [a, null, b] yields [Encode(a), null, Encode(b)].
        /// </summary>
        public static List<BomItemObjectModel> EncodeMany(List<BomItem> entities)
        {
            // A null list and an empty list both return null, not an empty list, so callers must
            // check for null before iterating the result.
            if (entities == null || (entities != null && entities.Any() == false))
            {
                return null;
            }
            var items = new List<BomItemObjectModel>();
            // ToList iterates over a new copy of the input list, and each encoded item is appended
            // in input order.
            entities.ToList().ForEach(entity =>
            {
                items.Add(Encode(entity));
            });
            return items;
        }

        /// <summary>
        /// Returns null for a null entity. Otherwise it opens a database context with the currently
        /// selected connection string and builds the object model inside it.
        /// </summary>
        public static BomItemObjectModel Encode(BomItem entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The context lives only for this call. Every related-record query in the initializer
            // below runs while it is open, and it is disposed when the method returns.
            using (var context = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading is switched on so that any navigation property reached while this
                // context is still open can be loaded on demand.
                context.Configuration.LazyLoadingEnabled = true;

                // Fifteen related records are resolved here, each with the same pattern: filter
                // the matching set by the entity's foreign-key id and IsDeleted == false, then
                // take FirstOrDefault. A missing or soft-deleted record therefore reaches the
                // nested parser as null. Cutter and stereo both come from BomRoutingMaterials,
                // both qualities from Qualities, and all three commercials from Commercials, each
                // looked up by its own id. The _id string is formatted with the current thread's
                // culture, so its text follows that culture's settings.
                BomItemObjectModel item = new BomItemObjectModel()
                {
                    bomCode = entity.BomCode,
                    bomNumericCode = entity.BomNumericCode,
                    bomStatusCode = entity.BomStatusCode,
                    bomStatusDescription = entity.BomStatusDescription,
                    boxDimensions = entity.BoxDimensions,
                    boxInternalDimensions = entity.BoxInternalDimensions,
                    bundlesPerLayer = entity.BundlesPerLayer,
                    certificationCode = entity.CertificationCode,
                    certificationDescription = entity.CertificationDescription,
                    certification = CertificationMelsaNexParser.Encode(context.Certifications.Where(x => x.Id == entity.CertificationId && x.IsDeleted == false).FirstOrDefault()),
                    colorListCodes = entity.ColorListCodes,
                    colorListDescriptions = entity.ColorListDescriptions,
                    commercial = CommercialMelsaNexParser.Encode(context.Commercials.Where(x => x.Id == entity.CommercialId && x.IsDeleted == false).FirstOrDefault()),
                    commercial2 = CommercialMelsaNexParser.Encode(context.Commercials.Where(x => x.Id == entity.Commercial2Id && x.IsDeleted == false).FirstOrDefault()),
                    commercial3 = CommercialMelsaNexParser.Encode(context.Commercials.Where(x => x.Id == entity.Commercial3Id && x.IsDeleted == false).FirstOrDefault()),
                    commercialDescription = entity.CommercialDescription,
                    convertingScores = entity.ConvertingScores,
                    corrugatorScores = entity.CorrugatorScores,
                    customerCode = entity.CustomerCode,
                    customer = CustomerMelsaNexParser.Encode(context.Customers.Where(x => x.Id == entity.CustomerId && x.IsDeleted == false).FirstOrDefault()),
                    customerName1 = entity.CustomerName1,
                    customerReference = entity.CustomerReference,
                    cutterCode = entity.CutterCode,
                    cutterDescription = entity.CutterDescription,
                    cutter = BomRoutingMaterialMelsaNexParser.Encode(context.BomRoutingMaterials.Where(x => x.Id == entity.CutterId && x.IsDeleted == false).FirstOrDefault()),
                    cutterLocationCode = entity.CutterLocationCode,
                    cutterProductGroupCode = entity.CutterProductGroupCode,
                    declarationCode = entity.DeclarationCode,
                    declarationDescription = entity.DeclarationDescription,
                    declaration = DeclarationMelsaNexParser.Encode(context.Declarations.Where(x => x.Id == entity.DeclarationId && x.IsDeleted == false).FirstOrDefault()),
                    destinationCode = entity.DestinationCode,
                    destination = DestinationMelsaNexParser.Encode(context.Destinations.Where(x => x.Id == entity.DestinationId && x.IsDeleted == false).FirstOrDefault()),
                    destinationName1 = entity.DestinationName1,
                    fefcoBoxCode = entity.FefcoBoxCode,
                    fefcoBox = FefcoBoxMelsaNexParser.Encode(context.FefcoBoxes.Where(x => x.Id == entity.FefcoBoxId && x.IsDeleted == false).FirstOrDefault()),
                    fluteThickness = entity.FluteThickness,
                    hasAnyMultiBom = entity.HasAnyMultiBom,
                    isEstimateBom = entity.IsEstimateBom,
                    lastOrderDate = entity.LastOrderDate,
                    layersPerPallet = entity.LayersPerPallet,
                    m2Conai = entity.M2Conai,
                    machineProcessinCodes = entity.MachineProcessingCodes,
                    numberOut = entity.NumberOut,
                    palletDimensions = entity.PalletDimensions,
                    palletOverallHeight = entity.PalletOverallHeight,
                    palletOverallLength = entity.PalletOverallLength,
                    palletOverallWidth = entity.PalletOverallWidth,
                    palletTypeCode = entity.PalletTypeCode,
                    palletTypeDescription = entity.PalletTypeDescription,
                    pieceDimensions = entity.PieceDimensions,
                    productDescription1 = entity.ProductDescription1,
                    productDescription2 = entity.ProductDescription2,
                    productDescription3 = entity.ProductDescription3,
                    product = ProductMelsaNexParser.Encode(context.Products.Where(x => x.Id == entity.ProductId && x.IsDeleted == false).FirstOrDefault()),
                    productionFluteDefinitionCode = entity.ProductionFluteDefinitionCode,
                    productionQualityCode = entity.ProductionQualityCode,
                    productionQualityDescription = entity.ProductionQualityDescription,
                    productionQuality = QualityMelsaNexParser.Encode(context.Qualities.Where(x => x.Id == entity.ProductionQualityId && x.IsDeleted == false).FirstOrDefault()),
                    qualityGrammage = entity.QualityGrammage,
                    quantityPerBundle = entity.QuantityPerBundle,
                    quantityPerPallet = entity.QuantityPerPallet,
                    requestFluteDefinitionCode = entity.RequestFluteDefinitionCode,
                    requestQualityCode = entity.RequestQualityCode,
                    requestQualityDescription = entity.RequestQualityDescription,
                    requestQuality = QualityMelsaNexParser.Encode(context.Qualities.Where(x => x.Id == entity.RequestQualityId && x.IsDeleted == false).FirstOrDefault()),
                    routingCycle = entity.RoutingCycle,
                    salesAgent2 = SalesAgentMelsaNexParser.Encode(context.SalesAgents.Where(x => x.Id == entity.SalesAgent2Id && x.IsDeleted == false).FirstOrDefault()),
                    salesAgent = SalesAgentMelsaNexParser.Encode(context.SalesAgents.Where(x => x.Id == entity.SalesAgentId && x.IsDeleted == false).FirstOrDefault()),
                    sheetDimensions = entity.SheetDimensions,
                    sheetM3 = entity.SheetM3,
                    stereoCode = entity.StereoCode,
                    stereoDescription = entity.StereoDescription,
                    stereo = BomRoutingMaterialMelsaNexParser.Encode(context.BomRoutingMaterials.Where(x => x.Id == entity.StereoId && x.IsDeleted == false).FirstOrDefault()),
                    stereoLocationCode = entity.StereoLocationCode,
                    stereoProductGroupCode = entity.StereoProductGroupCode,
                    toolDimensions = entity.ToolDimensions,
                    username = entity.Username,
                    _id = entity.Id.ToString(System.Globalization.CultureInfo.CurrentCulture),
                    type = entity.Type,
                    versionDate = entity.VersionDate,
                    conaiWeight = entity.ConaiWeight,
                    sheetWidth = entity.SheetWidth,
                    sheetLength = entity.SheetLength,
                    pieceWidth = entity.PieceWidth,
                    pieceLength = entity.PieceLength,
                    toolWidth = entity.ToolWidth,
                    toolLength = entity.ToolLength,
                    boxWidth = entity.BoxWidth,
                    boxLength = entity.BoxLength,
                    boxHeight = entity.BoxHeight,
                    boxInternalWidth = entity.BoxInternalWidth,
                    boxInternalLength = entity.BoxInternalLength,
                    boxInternalHeight = entity.BoxInternalHeight,
                    m2Sheet = entity.M2Sheet,
                    m2Tool = entity.M2Tool,
                    m2Unit = entity.M2Unit,
                    grossM2Unit = entity.GrossM2Unit
                };

                // The return value is computed before the using block ends, and the context is
                // still disposed on return, so the next call to Encode starts with a new context.
                return item;
            }
        }
    }
}
