/*
 * Converts bills of materials between the MelsaNex object model and the ERP domain entities, and
 * writes received ones to the database. Decode builds detached Bom, Product, BomDetail, routing
 * components and score types from an object model, and Encode and EncodeMany do the reverse,
 * skipping soft-deleted rows and sorting routings by sequence. EncodeForAssembly cuts the encoded
 * routings down to one. Store works in a single database context: it finds or creates the Bom by
 * code, replaces its score types, copies detail values and lookup ids, builds components with
 * their products, and saves. The private helpers resolve lookup ids and find or create Product
 * rows keyed by BOM code plus product group, and several of them save changes as they go.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Serialization.MelsaNex.ObjectModels;
using System.Collections.Generic;
using System.Linq;
using System;

namespace ERP.Serialization.MelsaNex.Parsers
{
    /// <summary>
    /// Every member is static and the class keeps no state of its own, so each path that reads or
    /// writes the database opens its own context from the selected connection string.
    /// </summary>
    public class BomMelsaNexParser : BaseMelsaNexParser
    {
        /// <summary>
        /// Returns null for a null model; otherwise every object it returns is newly built and
        /// attached to no context, and only the product-group default lookups touch the database.
        /// </summary>
        public static Bom Decode(BomObjectModel bomObjectModel)
        {
            if (bomObjectModel == null)
            {
                return null;
            }

            Bom bom = new Bom()
            {
                Code = bomObjectModel.code,
                VersionDate = bomObjectModel.versionDate,
                VersionNumber = bomObjectModel.versionNumber,
                IsToAssembly = bomObjectModel.isToAssembly,
                IsGeneric = bomObjectModel.isGeneric,
            };

            #region Associations Decode

            bom.Customer = CustomerMelsaNexParser.Decode(bomObjectModel.customer);
            bom.InvoiceCustomer = CustomerMelsaNexParser.Decode(bomObjectModel.invoiceCustomer);

            #region Product and ProductStatus Association

            // The chained assignment sets bom.Product and keeps a local handle for the status
            // decode below; the product takes the BOM code, which is the key _getProductId and
            // _createRawMaterialProduct later use to find products for this BOM.
            var product = bom.Product = new Product
            {
                Code = bomObjectModel.code,
                Description1 = bomObjectModel.description1,
                Description2 = bomObjectModel.description2,
                Description3 = bomObjectModel.description3,
            };

            product.ProductStatus = ProductStatusMelsaNexParser.Decode(bomObjectModel.productStatus);

            #endregion

            BomDetail bomDetail = new BomDetail
            {
                ConaiWeight = bomObjectModel.conaiWeight,
                SheetWidth = bomObjectModel.sheetWidth,
                SheetLength = bomObjectModel.sheetLength,
                PieceWidth = bomObjectModel.pieceWidth,
                PieceLength = bomObjectModel.pieceLength,
                ToolWidth = bomObjectModel.toolWidth,
                ToolLength = bomObjectModel.toolLength,
                BoxWidth = bomObjectModel.boxWidth,
                BoxLength = bomObjectModel.boxLength,
                BoxHeight = bomObjectModel.boxHeight,
                BoxInternalWidth = bomObjectModel.boxInternalWidth,
                BoxInternalLength = bomObjectModel.boxInternalLength,
                BoxInternalHeight = bomObjectModel.boxInternalHeight,
                M2Sheet = bomObjectModel.m2Sheet,
                M2Tool = bomObjectModel.m2Tool,
                M2Unit = bomObjectModel.m2Unit,
                M2Conai = bomObjectModel.m2Conai,
                GrossM2Unit = bomObjectModel.grossM2Unit,
            };

            bomDetail.BoxSizePrintingModeIdComboBoxItem = ComboBoxItemMelsaNexParser.Decode(bomObjectModel.boxSizePrintingMode);
            bomDetail.BomStatus = BomStatusMelsaNexParser.Decode(bomObjectModel.bomStatus);
            bomDetail.ProductionQuality = QualityMelsaNexParser.Decode(bomObjectModel.productionQuality);
            bomDetail.RequestQuality = QualityMelsaNexParser.Decode(bomObjectModel.requestQuality);
            bomDetail.Vat = VatMelsaNexParser.Decode(bomObjectModel.vat);
            bomDetail.ProductCategory = ProductCategoryMelsaNexParser.Decode(bomObjectModel.productCategory);
            bomDetail.ConaiCodification = ConaiMelsaNexParser.Decode(bomObjectModel.conai);
            bomDetail.FefcoBox = FefcoBoxMelsaNexParser.Decode(bomObjectModel.fefcoBox);
            bomDetail.Certification = CertificationMelsaNexParser.Decode(bomObjectModel.certification);
            bomDetail.Declaration = DeclarationMelsaNexParser.Decode(bomObjectModel.declaration);

            #endregion

            // Each routing becomes its own BomComponent that holds only the decoded routing and no
            // product; Store's _setBomComponents creates or finds the products later.
            foreach (BomRoutingObjectModel bomRoutingObjectModel in bomObjectModel.routings)
            {
                BomComponent machinistCycleBomComponent = new BomComponent();
                BomRouting bomRouting = BomRoutingMelsaNexParser.Decode(bomRoutingObjectModel);

                // The two settings are read again for every routing, and a context is opened only
                // if at least one of them is non-blank; when a lookup finds no non-deleted group,
                // the value the routing parser decoded is kept.
                string defaultProductGroupIN = AppSettings.GetValue<string>("TrayAssembly.DefaultBomRoutingMachineProductGroupIN_Code");
                string defaultProductGroupOUT = AppSettings.GetValue<string>("TrayAssembly.DefaultBomRoutingMachineProductGroupOUT_Code");
                if (!string.IsNullOrWhiteSpace(defaultProductGroupOUT) || !string.IsNullOrWhiteSpace(defaultProductGroupIN))
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The cast to int? makes "no match" come back as null rather than 0, so
                        // the ?? keeps the decoded id. For example, if the IN code matches group
                        // Id 12, ProductGroupIdIn becomes 12, while an unmatched OUT code leaves
                        // ProductGroupIdOut as it was decoded.
                        int? defaultProductGroupInIdEF = (dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Code == defaultProductGroupIN)).Select(x => (int?)x.Id).FirstOrDefault();
                        bomRouting.ProductGroupIdIn = defaultProductGroupInIdEF ?? bomRouting.ProductGroupIdIn;

                        int? defaultProductGroupOutIdEF = (dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Code == defaultProductGroupOUT)).Select(x => (int?)x.Id).FirstOrDefault();
                        bomRouting.ProductGroupIdOut = defaultProductGroupOutIdEF ?? bomRouting.ProductGroupIdOut;
                    }
                }

                machinistCycleBomComponent.BomRouting = bomRouting;
                bom.BomComponents.Add(machinistCycleBomComponent);
            }

            // Vertical scores are tagged with orientation id 156 and horizontal ones with 157;
            // Encode and EncodeMany split scores back into the two lists by these same ids, so the
            // two directions must be changed together.
            foreach (BomScoreTypeObjectModel bomScoreTypeObjectModel in bomObjectModel.verticalScores)
            {
                BomScoreType bomScoreType = BomScoreTypeMelsaNexParser.Decode(bomScoreTypeObjectModel);
                bomScoreType.OrientationId = 156;
                bom.BomScoreTypes.Add(bomScoreType);
            }

            foreach (BomScoreTypeObjectModel bomScoreTypeObjectModel in bomObjectModel.horizontalScores)
            {
                BomScoreType bomScoreType = BomScoreTypeMelsaNexParser.Decode(bomScoreTypeObjectModel);
                bomScoreType.OrientationId = 157;
                bom.BomScoreTypes.Add(bomScoreType);
            }

            // The detail is attached only after all its lookups are filled; Decode does not set
            // Bom.Type or Product.ExternalCode, so those stay at their defaults on a decoded Bom.
            bom.BomDetail = bomDetail;
            return bom;
        }

        /// <summary>
        /// Returns null, not an empty list, when the input is null or empty; output order follows
        /// input order. The per-entity mapping matches Encode, except that the lists are built
        /// locally and assigned, and productCustomerReference is not filled.
        /// </summary>
        public static List<BomObjectModel> EncodeMany(List<Bom> entities)
        {
            if (entities == null || (entities != null && !entities.Any()))
            {
                return null;
            }

            List<BomObjectModel> bomsObjectModels = new List<BomObjectModel>();
            entities.ToList().ForEach((Bom entity) =>
            {
                List<BomRoutingObjectModel> bomRoutingObjectModels = new List<BomRoutingObjectModel>();
                List<BomScoreTypeObjectModel> horizontalScoreTypesObjectModels = new List<BomScoreTypeObjectModel>();
                List<BomScoreTypeObjectModel> verticalScoreTypesObjectModels = new List<BomScoreTypeObjectModel>();

                #region Routings

                // Only non-deleted components with a routing id are encoded, in ascending routing
                // Sequence, so product-only input components are left out. For example, routings
                // with sequences 3 and 1 come out as [1, 3]. The BomRouting navigation must be
                // loaded for the sort.
                foreach (BomRouting bomRouting in entity.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId != null).OrderBy(x => x.BomRouting.Sequence).Select(x => x.BomRouting))
                {
                    bomRoutingObjectModels.Add(BomRoutingMelsaNexParser.Encode(bomRouting));
                }

                #endregion

                #region Scores

                // Orientation id 156 selects the vertical list and 157 the horizontal list,
                // matching the ids Decode assigns.
                foreach (BomScoreType bomScoreType in entity.BomScoreTypes.Where(x => !x.IsDeleted && x.OrientationId == 156))
                {
                    verticalScoreTypesObjectModels.Add(BomScoreTypeMelsaNexParser.Encode(bomScoreType));
                }

                foreach (BomScoreType bomScoreType in entity.BomScoreTypes.Where(x => !x.IsDeleted && x.OrientationId == 157))
                {
                    horizontalScoreTypesObjectModels.Add(BomScoreTypeMelsaNexParser.Encode(bomScoreType));
                }

                #endregion

                // Every entity needs non-null BomDetail and Product here, because their members
                // are read without null checks; each associated lookup is handed to its own
                // parser's Encode.
                bomsObjectModels.Add(new BomObjectModel
                {
                    #region bom general data

                    code = entity.Code,
                    type = entity.Type,
                    routings = bomRoutingObjectModels,
                    boxSizePrintingMode = ComboBoxItemMelsaNexParser.Encode(entity.BomDetail.BoxSizePrintingModeIdComboBoxItem),
                    horizontalScores = horizontalScoreTypesObjectModels,
                    verticalScores = verticalScoreTypesObjectModels,

                    #endregion

                    productStatus = ProductStatusMelsaNexParser.Encode(entity.Product.ProductStatus),
                    customer = CustomerMelsaNexParser.Encode(entity.Customer),
                    invoiceCustomer = CustomerMelsaNexParser.Encode(entity.InvoiceCustomer),

                    bomStatus = BomStatusMelsaNexParser.Encode(entity.BomDetail.BomStatus),
                    productionQuality = QualityMelsaNexParser.Encode(entity.BomDetail.ProductionQuality),
                    requestQuality = QualityMelsaNexParser.Encode(entity.BomDetail.RequestQuality),
                    vat = VatMelsaNexParser.Encode(entity.BomDetail.Vat),
                    productCategory = ProductCategoryMelsaNexParser.Encode(entity.BomDetail.ProductCategory),
                    conai = ConaiMelsaNexParser.Encode(entity.BomDetail.ConaiCodification),
                    fefcoBox = FefcoBoxMelsaNexParser.Encode(entity.BomDetail.FefcoBox),
                    certification = CertificationMelsaNexParser.Encode(entity.BomDetail.Certification),
                    declaration = DeclarationMelsaNexParser.Encode(entity.BomDetail.Declaration),

                    versionDate = entity.VersionDate,
                    versionNumber = entity.VersionNumber,
                    isToAssembly = entity.IsToAssembly,
                    isGeneric = entity.IsGeneric,
                    externalCode = entity.Product.ExternalCode,

                    description1 = entity.Product.Description1,
                    description2 = entity.Product.Description2,
                    description3 = entity.Product.Description3,
                    conaiWeight = entity.BomDetail.ConaiWeight,
                    sheetWidth = entity.BomDetail.SheetWidth,
                    sheetLength = entity.BomDetail.SheetLength,
                    pieceWidth = entity.BomDetail.PieceWidth,
                    pieceLength = entity.BomDetail.PieceLength,
                    toolWidth = entity.BomDetail.ToolWidth,
                    toolLength = entity.BomDetail.ToolLength,
                    boxWidth = entity.BomDetail.BoxWidth,
                    boxLength = entity.BomDetail.BoxLength,
                    boxHeight = entity.BomDetail.BoxHeight,
                    boxInternalWidth = entity.BomDetail.BoxInternalWidth,
                    boxInternalLength = entity.BomDetail.BoxInternalLength,
                    boxInternalHeight = entity.BomDetail.BoxInternalHeight,
                    m2Sheet = entity.BomDetail.M2Sheet,
                    m2Tool = entity.BomDetail.M2Tool,
                    m2Unit = entity.BomDetail.M2Unit,
                    m2Conai = entity.BomDetail.M2Conai,
                    grossM2Unit = entity.BomDetail.GrossM2Unit
                });
            });

            return bomsObjectModels;
        }

        /// <summary>
        /// Returns null for a null entity; otherwise Product and BomDetail must be present.
        /// Routings and scores are appended to the lists already on the new object model rather
        /// than assigned, so those lists must exist once it is constructed.
        /// </summary>
        public static BomObjectModel Encode(Bom entity)
        {
            if (entity == null)
            {
                return null;
            }

            // productCustomerReference below takes the first non-deleted customer reference of the
            // product whose CustomerId equals the BOM's CustomerId, and stays null when there is
            // no such reference.
            BomObjectModel bomObjectModel = new BomObjectModel()
            {
                #region bom general data

                code = entity.Code,
                type = entity.Type,

                versionDate = entity.VersionDate,
                versionNumber = entity.VersionNumber,
                isToAssembly = entity.IsToAssembly,
                isGeneric = entity.IsGeneric,
                externalCode = entity.Product.ExternalCode,

                #endregion

                #region bomDetail data

                description1 = entity.Product.Description1,
                description2 = entity.Product.Description2,
                description3 = entity.Product.Description3,
                conaiWeight = entity.BomDetail.ConaiWeight,
                sheetWidth = entity.BomDetail.SheetWidth,
                sheetLength = entity.BomDetail.SheetLength,
                pieceWidth = entity.BomDetail.PieceWidth,
                pieceLength = entity.BomDetail.PieceLength,
                toolWidth = entity.BomDetail.ToolWidth,
                toolLength = entity.BomDetail.ToolLength,
                boxWidth = entity.BomDetail.BoxWidth,
                boxLength = entity.BomDetail.BoxLength,
                boxHeight = entity.BomDetail.BoxHeight,
                boxInternalWidth = entity.BomDetail.BoxInternalWidth,
                boxInternalLength = entity.BomDetail.BoxInternalLength,
                boxInternalHeight = entity.BomDetail.BoxInternalHeight,
                m2Sheet = entity.BomDetail.M2Sheet,
                m2Tool = entity.BomDetail.M2Tool,
                m2Unit = entity.BomDetail.M2Unit,
                m2Conai = entity.BomDetail.M2Conai,
                grossM2Unit = entity.BomDetail.GrossM2Unit,
                productCustomerReference = entity.Product.ProductCustomerReferences.Where(x => !x.IsDeleted && x.CustomerId == entity.CustomerId).FirstOrDefault()?.Reference ?? null,

                #endregion
            };

            #region Associations Encode

            bomObjectModel.boxSizePrintingMode = ComboBoxItemMelsaNexParser.Encode(entity.BomDetail.BoxSizePrintingModeIdComboBoxItem);

            bomObjectModel.productStatus = ProductStatusMelsaNexParser.Encode(entity.Product.ProductStatus);
            bomObjectModel.customer = CustomerMelsaNexParser.Encode(entity.Customer);
            bomObjectModel.invoiceCustomer = CustomerMelsaNexParser.Encode(entity.InvoiceCustomer);

            bomObjectModel.bomStatus = BomStatusMelsaNexParser.Encode(entity.BomDetail.BomStatus);
            bomObjectModel.productionQuality = QualityMelsaNexParser.Encode(entity.BomDetail.ProductionQuality);
            bomObjectModel.requestQuality = QualityMelsaNexParser.Encode(entity.BomDetail.RequestQuality);
            bomObjectModel.vat = VatMelsaNexParser.Encode(entity.BomDetail.Vat);
            bomObjectModel.productCategory = ProductCategoryMelsaNexParser.Encode(entity.BomDetail.ProductCategory);
            bomObjectModel.conai = ConaiMelsaNexParser.Encode(entity.BomDetail.ConaiCodification);
            bomObjectModel.fefcoBox = FefcoBoxMelsaNexParser.Encode(entity.BomDetail.FefcoBox);
            bomObjectModel.certification = CertificationMelsaNexParser.Encode(entity.BomDetail.Certification);
            bomObjectModel.declaration = DeclarationMelsaNexParser.Encode(entity.BomDetail.Declaration);

            #endregion

            #region Routings

            // Same filter and Sequence ordering as EncodeMany, so the last routing in the list has
            // the highest sequence, which EncodeForAssembly relies on.
            foreach (BomRouting bomRouting in entity.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId != null).OrderBy(x => x.BomRouting.Sequence).Select(x => x.BomRouting))
            {
                bomObjectModel.routings.Add(BomRoutingMelsaNexParser.Encode(bomRouting));
            }

            #endregion

            #region Scores

            foreach (BomScoreType bomScoreType in entity.BomScoreTypes.Where(x => !x.IsDeleted && x.OrientationId == 156))
            {
                bomObjectModel.verticalScores.Add(BomScoreTypeMelsaNexParser.Encode(bomScoreType));
            }

            foreach (BomScoreType bomScoreType in entity.BomScoreTypes.Where(x => !x.IsDeleted && x.OrientationId == 157))
            {
                bomObjectModel.horizontalScores.Add(BomScoreTypeMelsaNexParser.Encode(bomScoreType));
            }

            #endregion

            return bomObjectModel;
        }

        /// <summary>
        /// Encodes the whole BOM, then keeps only its last routing, meaning the highest sequence
        /// because Encode sorts ascending. It needs at least one routing, since Last throws on an
        /// empty list, and the routing's machine must be non-null.
        /// </summary>
        public static BomObjectModel EncodeForAssembly(Bom entity)
        {
            BomObjectModel bomObjectModel = Encode(entity);

            BomRoutingObjectModel bomRoutingObjectModelCopy = bomObjectModel.routings.Last();
            bomRoutingObjectModelCopy.machine.code = "DYNACDM";
            bomRoutingObjectModelCopy.machine.description = "DYNACDM";
            // The kept routing is renumbered as a single 1-in, 1-out step with sequence 1,
            // whatever its values were before.
            bomRoutingObjectModelCopy.sequence = 1;
            bomRoutingObjectModelCopy.numberIn = 1;
            bomRoutingObjectModelCopy.numberOut = 1;
            // The in group takes the out group's value, so both sides of the single routing name
            // the same product group.
            bomRoutingObjectModelCopy.productGroupIn = bomRoutingObjectModelCopy.productGroupOut;

            // Clearing the list does not affect the local reference, so the same routing object is
            // put back as the only entry.
            bomObjectModel.routings.Clear();
            bomObjectModel.routings.Add(bomRoutingObjectModelCopy);

            return bomObjectModel;
        }

        /// <summary>
        /// Decodes and then stores in one call; a null model decodes to null, which the other
        /// overload returns unchanged.
        /// </summary>
        public static Bom Store(BomObjectModel bomObjectModel, Customer invoiceCustomer = null)
        {
            return Store(Decode(bomObjectModel), invoiceCustomer);
        }

        /// <summary>
        /// Returns null for a null Bom. Otherwise it finds the stored BOM by code or creates a new
        /// one, and only a new one takes its header, customer and version values from the received
        /// Bom. Score types, details, status and components are then applied in a fixed order, and
        /// the BOM is added to the context if it is new, saved and returned.
        /// </summary>
        public static Bom Store(Bom receivedBom, Customer invoiceCustomer = null)
        {
            if (receivedBom == null)
            {
                return null;
            }

            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Lazy loading lets the helpers reach navigation properties such as BomScoreTypes,
                // BomComponents, BomDetail and ComboBox on the tracked BOM without explicit
                // includes.
                dbContext.Configuration.LazyLoadingEnabled = true;

                Bom storedBom = dbContext.Boms.Where(x => x.Code == receivedBom.Code && !x.IsDeleted)
                                              .FirstOrDefault();

                // An existing BOM keeps its own code, customer, flags and version; only score
                // types, details, status, invoice customer and component products are refreshed
                // below.
                if (storedBom == null)
                {
                    storedBom = new Bom();
                    storedBom.BomDetail = new BomDetail();

                    storedBom.Code = receivedBom.Code;
                    storedBom.CustomerId = CustomerMelsaNexParser.GetId(receivedBom.Customer, dbContext, true);
                    storedBom.IsGeneric = receivedBom.IsGeneric;
                    storedBom.IsToAssembly = receivedBom.IsToAssembly;
                    storedBom.VersionDate = receivedBom.VersionDate;
                    storedBom.VersionNumber = receivedBom.VersionNumber;
                }

                #region Get Invoice Customer

                // The invoice customer comes from the optional argument and not from
                // receivedBom.InvoiceCustomer; when the argument is null, an existing BOM keeps
                // its current invoice customer.
                if (invoiceCustomer != null)
                {
                    storedBom.InvoiceCustomerId = CustomerMelsaNexParser.GetId(invoiceCustomer, dbContext, true);
                }

                #endregion

                // Details must be set before _setBomComponents, because _generateProduct copies
                // VatId, quality, CONAI, certification, declaration and category ids from
                // storedBom.BomDetail into any new product. _setBomScoreTypes saves the context by
                // itself.
                _setBomScoreTypes(storedBom, receivedBom, dbContext);
                _setBomDetails(storedBom.BomDetail, receivedBom.BomDetail, dbContext);

                // The product status id is stored on the BOM detail here, while new products get
                // their status separately inside _generateProduct.
                storedBom.BomDetail.ProductStatusId = ProductStatusMelsaNexParser.GetId(receivedBom.Product.ProductStatus, dbContext);

                _setBomComponents(storedBom, receivedBom, dbContext, invoiceCustomer);

                // A new BOM is still detached and has to be added so that it is inserted; an
                // existing one is already tracked, so its changes are picked up by SaveChanges.
                if (dbContext.Entry(storedBom).State == System.Data.Entity.EntityState.Detached)
                {
                    dbContext.Boms.Add(storedBom);
                }

                dbContext.SaveChanges();

                return storedBom;
            }
        }

        #region Private methods

        /// <summary>
        /// Overwrites every measure on the stored detail, NoTrimRequired included, which Decode
        /// never sets, so on the decode path it carries the type's default. Each lookup id is then
        /// resolved against the database.
        /// </summary>
        private static void _setBomDetails(BomDetail storedBomDetail, BomDetail receivedBomDetail, ErpDatabaseContainer dbContext)
        {
            storedBomDetail.BoxHeight = receivedBomDetail.BoxHeight;
            storedBomDetail.BoxWidth = receivedBomDetail.BoxWidth;
            storedBomDetail.BoxLength = receivedBomDetail.BoxLength;
            storedBomDetail.BoxInternalHeight = receivedBomDetail.BoxInternalHeight;
            storedBomDetail.BoxInternalWidth = receivedBomDetail.BoxInternalWidth;
            storedBomDetail.BoxInternalLength = receivedBomDetail.BoxInternalLength;
            storedBomDetail.ToolLength = receivedBomDetail.ToolLength;
            storedBomDetail.ToolWidth = receivedBomDetail.ToolWidth;
            storedBomDetail.M2Tool = receivedBomDetail.M2Tool;
            storedBomDetail.PieceLength = receivedBomDetail.PieceLength;
            storedBomDetail.PieceWidth = receivedBomDetail.PieceWidth;
            storedBomDetail.M2Unit = receivedBomDetail.M2Unit;
            storedBomDetail.SheetLength = receivedBomDetail.SheetLength;
            storedBomDetail.SheetWidth = receivedBomDetail.SheetWidth;
            storedBomDetail.M2Sheet = receivedBomDetail.M2Sheet;
            storedBomDetail.GrossM2Unit = receivedBomDetail.GrossM2Unit;
            storedBomDetail.NoTrimRequired = receivedBomDetail.NoTrimRequired;
            storedBomDetail.ConaiWeight = receivedBomDetail.ConaiWeight;

            // The box-size printing mode is matched by item name and by the description of its
            // parent combo box; no match gives 0 from FirstOrDefault on int. The received item and
            // its ComboBox must be non-null.
            storedBomDetail.BoxSizePrintingModeId = (dbContext.ComboBoxItems.Where(x => x.Name == receivedBomDetail.BoxSizePrintingModeIdComboBoxItem.Name
                                                                                        && !x.IsDeleted
                                                                                        && x.ComboBox.Description == receivedBomDetail.BoxSizePrintingModeIdComboBoxItem.ComboBox.Description)
                                                                            .Select(x => x.Id))
                                                                            .FirstOrDefault();

            // Sheet availability always comes from configuration, whatever was received.
            storedBomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:NotManaged");
            // The wrapper helpers below return null for a null lookup, whereas the quality ids are
            // passed straight to their parser's GetId.
            storedBomDetail.RequestQualityId = QualityMelsaNexParser.GetId(receivedBomDetail.RequestQuality, dbContext);
            storedBomDetail.ProductionQualityId = QualityMelsaNexParser.GetId(receivedBomDetail.ProductionQuality, dbContext);
            storedBomDetail.FefcoBoxId = _getFefcoBoxId(receivedBomDetail.FefcoBox, dbContext);
            storedBomDetail.ProductCategoryId = _getProductCategoryId(receivedBomDetail.ProductCategory, dbContext);
            storedBomDetail.VatId = _getVatId(receivedBomDetail.Vat, dbContext);
            storedBomDetail.CertificationId = _getCertificationId(receivedBomDetail.Certification, dbContext);
            storedBomDetail.DeclarationId = _getDeclarationId(receivedBomDetail.Declaration, dbContext);
            storedBomDetail.ConaiId = _getConaiCodificationId(receivedBomDetail.ConaiCodification, dbContext);
            // The status goes through ChangeStatus together with the current session's user id, or
            // 0 when there is no session.
            storedBomDetail.ChangeStatus(BomStatusMelsaNexParser.GetId(receivedBomDetail.BomStatus, dbContext), SessionHandler.CurrentSession?.UserId ?? 0);
        }

        /// <summary>
        /// Replaces the BOM's score types entirely: it makes sure each referenced ScoreType exists
        /// and is up to date, deletes every existing link, then adds one link per received entry.
        /// Every received BomScoreType must carry a non-null ScoreType.
        /// </summary>
        private static void _setBomScoreTypes(Bom storedBom, Bom receivedBom, ErpDatabaseContainer dbContext)
        {
            #region 1. Crea prima i ScoreTypes mancanti

            //De-duplica per Code i ScoreTypes utilizzati dai BomScoreType in ingresso
            //e assicurati che siano presenti nel contesto.

            var uniqueReceivedScoreTypes = receivedBom.BomScoreTypes.GroupBy(x => x.ScoreType.Code)
                                                                    .Select(x => x.First().ScoreType)
                                                                    .ToList();

            // Each unique code is found among non-deleted score types or added if missing, and in
            // both cases its description and default flag are overwritten with the received
            // values.
            foreach (ScoreType receivedScoreType in uniqueReceivedScoreTypes)
            {
                ScoreType storedScoreType = dbContext.ScoreTypes.Where(x => x.Code == receivedScoreType.Code && !x.IsDeleted)
                                                                .FirstOrDefault();

                if (storedScoreType == null)
                {
                    storedScoreType = new ScoreType();
                    dbContext.ScoreTypes.Add(storedScoreType);
                }

                storedScoreType.Code = receivedScoreType.Code;
                storedScoreType.Description = receivedScoreType.Description;
                storedScoreType.IsDefault = receivedScoreType.IsDefault;
            }

            // This save gives newly added score types their ids, which step 3 reads back by code.
            dbContext.SaveChanges();

            #endregion

            #region 2. Elimino tutti gli esistenti storedBom.BomsScoreTypes

            // The list is copied first because removing items from the collection being looped
            // over would break the enumeration.
            List<BomScoreType> storedBomScoreTypes = storedBom.BomScoreTypes.ToList();
            foreach (BomScoreType storedBomScoreType in storedBomScoreTypes)
            {
                storedBom.BomScoreTypes.Remove(storedBomScoreType);

                //Se il BomScoreType è tracciato dal contesto, allora eliminalo anche dall'ErpContext.
                if (dbContext.Entry(storedBomScoreType).State != System.Data.Entity.EntityState.Detached)
                {
                    // Deleting through the context removes the row itself, not only its link to
                    // the BOM, so no orphaned score rows are left.
                    dbContext.BomsScoreTypes.Remove(storedBomScoreType);
                }
            }

            #endregion

            #region 3. Aggiungo i nuovi record in storedBom.BomScoreTypes

            // Every received entry gets its own row, duplicates of a code included; the score type
            // id is looked up by code and becomes 0 if nothing matches.
            foreach (BomScoreType receivedBomScoreType in receivedBom.BomScoreTypes)
            {
                int scoreTypeIdEF = dbContext.ScoreTypes.Where(x => x.Code == receivedBomScoreType.ScoreType.Code && !x.IsDeleted)
                                                        .Select(x => x.Id)
                                                        .FirstOrDefault();

                storedBom.BomScoreTypes.Add(new BomScoreType
                {
                    Value = receivedBomScoreType.Value,
                    OrientationId = receivedBomScoreType.OrientationId,
                    ScoreTypeId = scoreTypeIdEF,
                });
            }

            dbContext.SaveChanges();

            #endregion
        }

        /// <summary>
        /// A new BOM gets its components built from the received routings. For an existing BOM the
        /// components are left as they are, and only the products they reference are made sure to
        /// exist. In both cases storedBom.ProductId is then set from the first routed component.
        /// </summary>
        private static void _setBomComponents(Bom storedBom,
                                              Bom receivedBom,
                                              ErpDatabaseContainer dbContext,
                                              Customer invoiceCustomer = null)
        {
            //Se il BOM da aggiungere è nuovo, allora gli BomComponents dovranno essere generati.
            if (storedBom.IsNew)
            {
                foreach (BomComponent receivedBomComponent in receivedBom.BomComponents)
                {
                    // The machine resolved by the parser is replaced by the configured default
                    // machine when that setting is non-blank and resolves to a non-zero id.
                    int machineIdEF = MachineMelsaNexParser.GetId(receivedBomComponent.BomRouting.Machine, dbContext);

                    string defaultMachineCode = AppSettings.GetValue<string>("TrayAssembly.DefaultMachineCode");
                    if (!string.IsNullOrWhiteSpace(defaultMachineCode))
                    {
                        int defaultMachineIdEF = (dbContext.Machines.Where(x => !x.IsDeleted && x.Code == defaultMachineCode)).Select(x => x.Id).FirstOrDefault();
                        if (!MathExtensions.IsNullOrZero(defaultMachineIdEF))
                        {
                            machineIdEF = defaultMachineIdEF;
                        }
                    }

                    int productGroupInIdEF = ProductGroupMelsaNexParser.GetId(receivedBomComponent.BomRouting.ProductGroupIn, dbContext);
                    int productGroupOutIdEF = ProductGroupMelsaNexParser.GetId(receivedBomComponent.BomRouting.ProductGroupOut, dbContext);

                    // Each routing is copied field by field into a new routing rather than reused,
                    // with machine, groups and pallet type replaced by ids resolved in this
                    // context.
                    BomComponent bomComponent = new BomComponent
                    {
                        BomRouting = new BomRouting
                        {
                            MachineId = machineIdEF,
                            NumberIn = receivedBomComponent.BomRouting.NumberIn,
                            NumberOut = receivedBomComponent.BomRouting.NumberOut,
                            Sequence = receivedBomComponent.BomRouting.Sequence,
                            ProductGroupIdIn = productGroupInIdEF,
                            ProductGroupIdOut = productGroupOutIdEF,
                            IsPalletWrapped = receivedBomComponent.BomRouting.IsPalletWrapped,
                            IsPalletStrapped = receivedBomComponent.BomRouting.IsPalletStrapped,
                            PalletOverallWidth = receivedBomComponent.BomRouting.PalletOverallWidth,
                            PalletOverallLength = receivedBomComponent.BomRouting.PalletOverallLength,
                            PalletOverallHeight = receivedBomComponent.BomRouting.PalletOverallHeight,
                            PalletSchema = receivedBomComponent.BomRouting.PalletSchema,
                            QuantityPerBundle = receivedBomComponent.BomRouting.QuantityPerBundle,
                            BundlesPerLayer = receivedBomComponent.BomRouting.BundlesPerLayer,
                            LayersPerPallet = receivedBomComponent.BomRouting.LayersPerPallet,
                            QuantityPerPallet = receivedBomComponent.BomRouting.QuantityPerPallet,
                            PalletTypeId = _getPalletTypeId(receivedBomComponent.BomRouting.PalletType, dbContext),
                        },
                        BomRoutingId = 0,
                    };

                    #region Imposta di default Prodotto Entrante e Prodotto Uscente

                    // default incoming product
                    string defaultProductGroupIN = AppSettings.GetValue<string>("TrayAssembly.DefaultBomRoutingMachineProductGroupIN_Code");
                    // Same defaults as in Decode, but here FirstOrDefault on int returns 0 for no
                    // match, so IsNullOrZero keeps the parser-resolved id.
                    string defaultProductGroupOUT = AppSettings.GetValue<string>("TrayAssembly.DefaultBomRoutingMachineProductGroupOUT_Code");
                    if (!string.IsNullOrWhiteSpace(defaultProductGroupOUT) || !string.IsNullOrWhiteSpace(defaultProductGroupIN))
                    {
                        int defaultProductGroupInIdEF = (dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Code == defaultProductGroupIN)).Select(x => x.Id).FirstOrDefault();
                        if (!MathExtensions.IsNullOrZero(defaultProductGroupInIdEF))
                        {
                            bomComponent.BomRouting.ProductGroupIdIn = defaultProductGroupInIdEF;
                        }

                        int defaultProductGroupOutIdEF = (dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Code == defaultProductGroupOUT)).Select(x => x.Id).FirstOrDefault();
                        if (!MathExtensions.IsNullOrZero(defaultProductGroupOutIdEF))
                        {
                            bomComponent.BomRouting.ProductGroupIdOut = defaultProductGroupOutIdEF;
                        }
                    }

                    #endregion

                    #region Crea il Prodotto TrayNew...

                    // When the incoming and outgoing groups differ, an extra product-only
                    // component is added first with a raw-material product in the incoming group.
                    // For example, with In 12 and Out 15 the BOM gets a product in group 12, then
                    // the routed component with its product.
                    if (bomComponent.BomRouting.ProductGroupIdIn != bomComponent.BomRouting.ProductGroupIdOut)
                    {
                        BomComponent inputBomComponent = new BomComponent
                        {
                            ProductId = _createRawMaterialProduct(dbContext, storedBom, receivedBom, bomComponent.BomRouting.ProductGroupIdIn),
                        };
                        storedBom.BomComponents.Add(inputBomComponent);
                    }

                    #endregion

                    // The routed component's product uses productGroupOutIdEF, the parser-resolved
                    // id, and not a configured default that may have replaced ProductGroupIdOut
                    // above.
                    bomComponent.ProductId = _getProductId(storedBom, receivedBom, productGroupOutIdEF, dbContext, invoiceCustomer);
                    storedBom.BomComponents.Add(bomComponent);
                }
            }
            //altrimenti gli BomComponents rimangono invariati per ora
            else
            {
                // For an existing BOM each routed component's out-group and in-group products are
                // found or created and saved, and the returned ids are discarded. When In and Out
                // are equal, both calls reach the same product, whose Description3 then becomes
                // the group description.
                foreach (BomComponent bomComponent in storedBom.BomComponents)
                {
                    if (bomComponent.BomRouting != null)
                    {
                        _getProductId(storedBom, receivedBom, bomComponent.BomRouting.ProductGroupIdOut, dbContext, invoiceCustomer);
                        _createRawMaterialProduct(dbContext, storedBom, receivedBom, bomComponent.BomRouting.ProductGroupIdIn);
                    }
                }
            }

            // The BOM's product is the one on the first component with a routing id, or 0 if there
            // is none. New routed components have BomRoutingId 0, which is not null, so they
            // qualify, while the raw-material inputs do not.
            storedBom.ProductId = storedBom.BomComponents.Where(x => x.BomRoutingId != null).Select(x => x.ProductId).FirstOrDefault() ?? 0;
        }

        /// <summary>
        /// Finds the product with the BOM's code in the given group, or generates one. On new and
        /// existing products alike it then sets the group id and replaces Description3 with the
        /// group description. It saves immediately so that the returned Id is filled in.
        /// </summary>
        private static int _createRawMaterialProduct(ErpDatabaseContainer dbContext, Bom storedBom, Bom receivedBom, int productGroupIN)
        {
            // The group id must exist, because its Code is read unguarded in the product query.
            ProductGroup storedProductGroup = dbContext.ProductGroups.Where(x => x.Id == productGroupIN).FirstOrDefault();
            Product storedProduct = dbContext.Products.Where(x => x.Code == storedBom.Code &&
                                                                x.ProductGroup.Code == storedProductGroup.Code && !x.IsDeleted)
                                                                .FirstOrDefault();

            storedProduct = _generateProduct(storedProduct, storedBom, receivedBom, storedProductGroup, dbContext);
            storedProduct.ProductGroupId = productGroupIN;
            storedProduct.Description3 = storedProductGroup.Description;

            if (dbContext.Entry(storedProduct).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Products.Add(storedProduct);
            }

            dbContext.SaveChanges();
            return storedProduct.Id;
        }

        private static int? _getPalletTypeId(PalletType palletType, ErpDatabaseContainer dbContext)
        {
            if (palletType == null)
            {
                return null;
            }

            return PalletTypeMelsaNexParser.GetId(palletType, dbContext);
        }

        /// <summary>
        /// Finds or generates the product with the BOM's code in the given group. A supplied
        /// invoice customer's Id is written straight onto it, without the GetId resolution Store
        /// uses, and the product is saved so that its Id can be returned.
        /// </summary>
        private static int _getProductId(Bom storedBom, Bom receivedBom, int storedProductGroupId, ErpDatabaseContainer dbContext, Customer invoiceCustomer = null)
        {
            ProductGroup storedProductGroup = dbContext.ProductGroups.Where(x => x.Id == storedProductGroupId).FirstOrDefault();
            Product storedProduct = dbContext.Products.Where(x => x.Code == storedBom.Code &&
                                                                    x.ProductGroup.Code == storedProductGroup.Code && !x.IsDeleted)
                                                                    .FirstOrDefault();

            storedProduct = _generateProduct(storedProduct, storedBom, receivedBom, storedProductGroup, dbContext);

            #region Get Invoice Customer

            if (invoiceCustomer != null)
            {
                storedProduct.InvoiceCustomerId = invoiceCustomer.Id;
            }

            #endregion

            if (dbContext.Entry(storedProduct).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.Products.Add(storedProduct);
            }

            dbContext.SaveChanges();
            return storedProduct.Id;
        }

        /// <summary>
        /// Returns an existing product unchanged; only a missing one is built, from the stored BOM
        /// detail and the received product's descriptions and status. The stored detail must
        /// already hold the ids set by _setBomDetails.
        /// </summary>
        private static Product _generateProduct(Product storedProduct, Bom storedBom, Bom receivedBom, ProductGroup storedProductGroup, ErpDatabaseContainer dbContext)
        {
            int d = 0,
                w = 0,
                l = 0;

            // Sheet BOMs use the piece size and fall back to the sheet size when the piece value
            // is zero or null, with no third dimension. For example, PieceWidth 0 and SheetWidth
            // 1200 give d = 1200. Every other type uses the box width, length and height.
            if (storedBom.Type == BomTypes.Sheet)
            {
                d = !MathExtensions.IsNullOrZero(storedBom.BomDetail.PieceWidth) ?
                         storedBom.BomDetail.PieceWidth :
                         storedBom.BomDetail.SheetWidth;

                l = !MathExtensions.IsNullOrZero(storedBom.BomDetail.PieceLength) ?
                         storedBom.BomDetail.PieceLength :
                         storedBom.BomDetail.SheetLength;

                w = 0;
            }
            else
            {
                d = storedBom.BomDetail.BoxWidth;
                l = storedBom.BomDetail.BoxLength;
                w = storedBom.BomDetail.BoxHeight;
            }



            if (storedProduct == null)
            {
                storedProduct = new Product();

                storedProduct.ProductGroupId = storedProductGroup.Id;
                storedProduct.Code = storedBom.Code;
                storedProduct.ExternalCode = storedBom.Code;

                storedProduct.Description1 = receivedBom.Product.Description1;
                storedProduct.Description2 = receivedBom.Product.Description2;
                storedProduct.Description3 = receivedBom.Product.Description3;


                // Dimension1 is width, Dimension2 is length and Dimension3 is the box height, or 0
                // for sheets.
                storedProduct.Dimension1 = d;
                storedProduct.Dimension2 = l;
                storedProduct.Dimension3 = w;
                storedProduct.VatId = storedBom.BomDetail.VatId;
                storedProduct.StatusId = ProductStatusMelsaNexParser.GetId(receivedBom.Product.ProductStatus, dbContext);
                storedProduct.Grammage = 0;
                // The measure units come from the product group, so products of the same BOM code
                // in different groups can carry different units.
                storedProduct.MainMeasureUnitId = storedProductGroup.MainMeasureUnitId;
                storedProduct.AlternativeMeasureUnitId = storedProductGroup.AlternativeMeasureUnitId;
                storedProduct.StandardPrice = 0;
                storedProduct.QualityId = storedBom.BomDetail.ProductionQualityId;
                storedProduct.RequestQualityId = storedBom.BomDetail.RequestQualityId;
                storedProduct.ConaiId = storedBom.BomDetail.ConaiId;
                storedProduct.ConaiWeight = storedBom.BomDetail.ConaiWeight;
                storedProduct.CertificationId = storedBom.BomDetail.CertificationId;
                storedProduct.DeclarationId = storedBom.BomDetail.DeclarationId;
                storedProduct.ProductCategoryId = storedBom.BomDetail.ProductCategoryId;
                storedProduct.MinimumProductionOrderQuantity = storedBom.BomDetail.MinimumProductionOrderQuantity;
                storedProduct.SalesRollSize = storedBom.BomDetail.SalesRollSize;
            }

            return storedProduct;
        }

        /// <summary>
        /// Like the other id wrappers below, this returns null for a missing lookup, so an absent
        /// value clears the stored foreign key instead of being sent to the parser's GetId.
        /// </summary>
        private static int? _getFefcoBoxId(FefcoBox fefcoBox, ErpDatabaseContainer dbContext)
        {
            if (fefcoBox == null)
            {
                return null;
            }

            return FefcoBoxMelsaNexParser.GetId(fefcoBox, dbContext);
        }

        /// <summary>
        /// Returns null when no category was received, otherwise the parser's id.
        /// </summary>
        private static int? _getProductCategoryId(ProductCategory productCategory, ErpDatabaseContainer dbContext)
        {
            if (productCategory == null)
            {
                return null;
            }

            return ProductCategoryMelsaNexParser.GetId(productCategory, dbContext);
        }

        /// <summary>
        /// Returns null when no VAT was received; the resulting VatId is later copied onto new
        /// products.
        /// </summary>
        private static int? _getVatId(Vat vat, ErpDatabaseContainer dbContext)
        {
            if (vat == null)
            {
                return null;
            }

            return VatMelsaNexParser.GetId(vat, dbContext);
        }


        /// <summary>
        /// Returns null when no certification was received, otherwise the parser's id.
        /// </summary>
        private static int? _getCertificationId(Certification certification, ErpDatabaseContainer dbContext)
        {
            if (certification == null)
            {
                return null;
            }

            return CertificationMelsaNexParser.GetId(certification, dbContext);
        }

        /// <summary>
        /// Returns null when no declaration was received, otherwise the parser's id.
        /// </summary>
        private static int? _getDeclarationId(Declaration declaration, ErpDatabaseContainer dbContext)
        {
            if (declaration == null)
            {
                return null;
            }

            return DeclarationMelsaNexParser.GetId(declaration, dbContext);
        }

        /// <summary>
        /// Returns null when no CONAI codification was received; the result is stored as ConaiId on
        /// the detail and later on new products.
        /// </summary>
        private static int? _getConaiCodificationId(ConaiCodification conaiCodification, ErpDatabaseContainer dbContext)
        {
            if (conaiCodification == null)
            {
                return null;
            }

            return ConaiMelsaNexParser.GetId(conaiCodification, dbContext);
        }

        #endregion
    }
}
