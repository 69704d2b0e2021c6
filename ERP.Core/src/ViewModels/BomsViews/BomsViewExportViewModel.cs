/*
 * Specializes the generic export view model for bill-of-materials rows of type BomItem.
 * Construction hands the row collection to the base type, runs the inherited
 * LoadUserBaseViewExportableFields step, and then records the list's filter view model in the
 * inherited FilterViewModel property. The LoadExportableFields override first lets the base type
 * do its own loading. It then assigns ExportableFields a freshly built collection of 88 entries,
 * each joining a localized heading, a lambda that reads one BomItem property, and an explicit
 * order number.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Forms;

namespace ERP.Core.ViewModels.BomsViews
{
    /// <summary>
    /// Export column chooser for bill-of-materials rows. The only BomItem-specific parts are the
    /// column list and the link to the list's filter; everything else is inherited from the generic
    /// export view model.
    /// </summary>
    public class BomsViewExportViewModel : BaseViewExportViewModel<BomItem>
    {
        /// <summary>
        /// The filter view model is kept so the export is tied to the same filter the list view
        /// currently uses. The items collection is handed to the base class unchanged.
        /// </summary>
        public BomsViewExportViewModel(
            ObservableCollection<BomItem> itemsCollection,
            BomsViewFilterViewModel bomsViewFilterViewModel
        ) : base(itemsCollection)
        {
            // This call runs after the base constructor has taken itemsCollection but before
            // FilterViewModel is assigned on the next line. Anything it reaches that reads
            // FilterViewModel sees the value from before this constructor's assignment, so moving
            // these two lines changes what that call can observe.
            LoadUserBaseViewExportableFields();
            // FilterViewModel is not declared in this class, so it comes from the base type. The
            // argument is assigned as passed, with no null check in this constructor, so a null
            // filter view model is stored as null.
            FilterViewModel = bomsViewFilterViewModel;
        }

        /// <summary>
        /// Defines the full, fixed set of bill-of-materials columns offered for export, each
        /// pairing a translated heading with a selector on BomItem. The order value fixes each
        /// column's position.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base step runs first, so anything it sets up besides ExportableFields is still
            // in place when the list below is built.
            base.LoadExportableFields();
            // The whole list is rebuilt as a new collection on every call, so any fields the base
            // call above put into ExportableFields are replaced here, not added to. The order
            // values run 0 to 87 with no gaps or repeats, and each entry states its own position
            // instead of relying on where it sits in the initializer. A new column therefore needs
            // the next free number, 88, or every later order value shifts by one. Two entries use
            // the same deposit-location label, one for the stereo location and one for the cutter
            // location, so the export holds two columns with identical headings that are told
            // apart only by their position. Labels come from two sources. The generated Resources
            // properties are checked when the code compiles. The App.Resources.GetByKey lookups
            // pass a dotted key as a plain string, so a mistyped key is not caught at compile
            // time. Entry 24 builds its heading by joining two resource strings with a single
            // space, so it follows both translations.
            ExportableFields = new ObservableCollection<BaseViewExportableField<BomItem>>
            {
                new BaseViewExportableField<BomItem>(Resources.Entities_Default_Properties_Code_Label,                              bomItemsView => bomItemsView.BomCode,                                               order: 0 ),
                new BaseViewExportableField<BomItem>(Resources.Entities_Default_Properties_Description_Label,                     bomItemsView => bomItemsView.ProductDescription1,                                   order: 1 ),
                new BaseViewExportableField<BomItem>(Resources.Entities_Product_Properties_Description2_Label,                     bomItemsView => bomItemsView.ProductDescription2,                                   order: 2 ),
                new BaseViewExportableField<BomItem>(Resources.Entities_Product_Properties_Description3_Label,                     bomItemsView => bomItemsView.ProductDescription3,                                   order: 3 ),
                new BaseViewExportableField<BomItem>(Resources.Entities_Default_Properties_CustomerCode_Label,                     bomItemsView => bomItemsView.CustomerCode,                                          order: 4 ),
                new BaseViewExportableField<BomItem>(Resources.Entities_Default_Properties_Customer_Label,                         bomItemsView => bomItemsView.CustomerName1,                                         order: 5 ),
                new BaseViewExportableField<BomItem>(Resources.Entities_Product_Properties_CustomerReference_Label,                bomItemsView => bomItemsView.CustomerReference,                                     order: 6 ),
                new BaseViewExportableField<BomItem>(Resources.Views_MainWindow_Menu_Items_CustomersStatisticalGroups_Text,        bomItemsView => bomItemsView.CustomerStatisticalGroupDescription,                   order: 7 ),//Gruppo statistico cliente
                new BaseViewExportableField<BomItem>(Resources.Entities_Bom_Properties_BomStatusCode_Label,                        bomItemsView => bomItemsView.BomStatusCode,                                         order: 8 ),
                new BaseViewExportableField<BomItem>(Resources.Entities_Bom_Properties_BomStatusDescription_Label,                 bomItemsView => bomItemsView.BomStatusDescription,                                  order: 9 ),
                new BaseViewExportableField<BomItem>(Resources.Entities_FluteDefinition_Properties_ProductionFluteDefinition_Label, bomItemsView => bomItemsView.ProductionFluteDefinitionCode,                           order: 10),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_ProductionQuality_Label,               bomItemsView => bomItemsView.ProductionQualityCode,                                 order: 11),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_ProductionQualityDescription_Label,    bomItemsView => bomItemsView.ProductionQualityDescription,                          order: 12),
                new BaseViewExportableField<BomItem>(Resources.Entities_FluteDefinition_Properties_RequestFluteDefinition_Label,    bomItemsView => bomItemsView.RequestFluteDefinitionCode,                            order: 13),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_RequestQuality_Label,                  bomItemsView => bomItemsView.RequestQualityCode,                                    order: 14),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_RequestQualityDescription_Label,       bomItemsView => bomItemsView.RequestQualityDescription,                             order: 15),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_SheetSize_Label,                      bomItemsView => bomItemsView.SheetDimensions,                                       order: 16),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_M2Sheet_Label,                        bomItemsView => bomItemsView.M2Sheet,                                               order: 17),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_UnitSize_Label,                       bomItemsView => bomItemsView.PieceDimensions,                                       order: 18),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_M2Unit_Label,                         bomItemsView => bomItemsView.M2Unit,                                                order: 19),
                new BaseViewExportableField<BomItem>(Resources.Entities_Default_Properties_ExternalDimensions_Label,               bomItemsView => bomItemsView.BoxDimensions,                                         order: 20),
                new BaseViewExportableField<BomItem>(Resources.Entities_Default_Properties_InternalDimensions_Label,               bomItemsView => bomItemsView.BoxInternalDimensions,                                 order: 21),
                new BaseViewExportableField<BomItem>(Resources.Entities_ProductTransactionRow_Properties_LastOrder_Label,           bomItemsView => bomItemsView.LastOrderDate,                                         order: 22),
                new BaseViewExportableField<BomItem>(Resources.Entities_Bom_Properties_FirstClicheCode_Label,                       bomItemsView => bomItemsView.StereoCode,                                            order: 23),
                new BaseViewExportableField<BomItem>(Resources.Entities_Bom_Properties_FirstCliche_Label + " " + Resources.Entities_Default_Properties_ExternalCode_Label, bomItemsView => bomItemsView.StereoExternalCode,                   order: 24),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomRoutingMaterial_Properties_Cliches_Label,                bomItemsView => bomItemsView.AllStereoProductsCodes,                                order: 25),
                new BaseViewExportableField<BomItem>(Resources.Entities_Bom_Properties_FirstClicheProductGroupCode_Label,           bomItemsView => bomItemsView.StereoProductGroupCode,                                order: 26),
                new BaseViewExportableField<BomItem>(Resources.Entities_DepositLocation_Properties_DepositLocation_Label,           bomItemsView => bomItemsView.StereoLocationCode,                                    order: 27),
                new BaseViewExportableField<BomItem>(Resources.Entities_Bom_Properties_FirstToolCode_Label,                         bomItemsView => bomItemsView.CutterCode,                                            order: 28),
                new BaseViewExportableField<BomItem>(Resources.Entities_Bom_Properties_FirstToolProductGroupCode_Label,             bomItemsView => bomItemsView.CutterProductGroupCode,                                order: 29),
                new BaseViewExportableField<BomItem>(Resources.Entities_DepositLocation_Properties_DepositLocation_Label,           bomItemsView => bomItemsView.CutterLocationCode,                                    order: 30),
                new BaseViewExportableField<BomItem>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_VerticalBomsScoreType, bomItemsView => bomItemsView.CorrugatorScores,                                        order: 31),
                new BaseViewExportableField<BomItem>(Resources.ComboBoxes_FefcoBoxExpressionsProperties_Items_HorizontalBomsScoreType, bomItemsView => bomItemsView.ConvertingScores,                                       order: 32),
                new BaseViewExportableField<BomItem>(Resources.Entities_Order_Properties_ManufacturingRouting_Label,                bomItemsView => bomItemsView.RoutingCycle,                                          order: 33),
                new BaseViewExportableField<BomItem>(Resources.Entities_Product_Properties_ConaiWeight_Label,                      bomItemsView => bomItemsView.ConaiWeight,                                           order: 34),
                new BaseViewExportableField<BomItem>(Resources.Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label, bomItemsView => bomItemsView.QuantityPerPallet,                                   order: 35),
                new BaseViewExportableField<BomItem>(Resources.Entities_Product_Properties_PalletTypeCode_Label,                   bomItemsView => bomItemsView.PalletTypeCode,                                        order: 36),
                new BaseViewExportableField<BomItem>(Resources.Entities_Product_Properties_PalletTypeDescription_Label,            bomItemsView => bomItemsView.PalletTypeDescription,                                 order: 37),
                new BaseViewExportableField<BomItem>(Resources.Entities_PalletType_Properties_PalletTypeDimensions_Label,          bomItemsView => bomItemsView.PalletDimensions,                                      order: 38),
                new BaseViewExportableField<BomItem>(Resources.ComboBoxes_BomRoutingMaterialsTypes_Items_Output,                    bomItemsView => bomItemsView.NumberOut,                                             order: 39),
                new BaseViewExportableField<BomItem>(Resources.BomRoutingMaterials_ColorListCodes_Title_Label,                     bomItemsView => bomItemsView.ColorListCodes,                                        order: 40),
                new BaseViewExportableField<BomItem>(Resources.BomRoutingMaterials_ColorListDescriptions_Title_Label,              bomItemsView => bomItemsView.ColorListDescriptions,                                 order: 41),
                new BaseViewExportableField<BomItem>(Resources.Entities_Quality_Properties_Grammage_Label,                         bomItemsView => bomItemsView.QualityGrammage,                                       order: 42),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_M3Sheet_Label,                        bomItemsView => bomItemsView.SheetM3,                                               order: 43),
                new BaseViewExportableField<BomItem>(Resources.Entities_FluteDefinition_Properties_Thickness_Label,                bomItemsView => bomItemsView.FluteThickness,                                        order: 44),
                new BaseViewExportableField<BomItem>(Resources.Entities_Customer_Properties_Commercial_Label,                      bomItemsView => bomItemsView.CommercialDescription,                                 order: 45),
                new BaseViewExportableField<BomItem>(Resources.Entities_Product_Properties_Certification_Label,                    bomItemsView => bomItemsView.CertificationDescription,                              order: 46),
                new BaseViewExportableField<BomItem>(Resources.Entities_Product_Properties_Declaration_Label,                      bomItemsView => bomItemsView.DeclarationDescription,                                order: 47),
                new BaseViewExportableField<BomItem>(Resources.Entities_Counter_Properties_Users_Label,                            bomItemsView => bomItemsView.Username,                                              order: 48),
                new BaseViewExportableField<BomItem>(Resources.EntityTypes_MachineProcessingsCodes_Label,                          bomItemsView => bomItemsView.MachineProcessingCodes,                                order: 49),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_FefcoBox_Label,                       bomItemsView => bomItemsView.FefcoBoxCode,                                          order: 50),
                new BaseViewExportableField<BomItem>(Resources.Destinations_DestinationCode_Title_Label,                           bomItemsView => bomItemsView.DestinationId,                                         order: 51),
                new BaseViewExportableField<BomItem>(Resources.Entities_Destination_Properties_FirstDestinationName_Label,         bomItemsView => bomItemsView.DestinationName1,                                      order: 52),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.BomRouting.Properties.PalletSchema.Label"),  bomItemsView => bomItemsView.PalletSchema,                                          order: 53),
                new BaseViewExportableField<BomItem>(Resources.Entities_BomDetail_Properties_M2Conai_Label,                        bomItemsView => bomItemsView.M2Conai,                                               order: 54),
                new BaseViewExportableField<BomItem>(Resources.Entities_PurchaseQuality_Properties_OuterlinerColor_Label,          bomItemsView => bomItemsView.OuterlinerColorTranslated,                             order: 55),
                new BaseViewExportableField<BomItem>(Resources.EntityTypes_ScoreType_Label,                                        bomItemsView => bomItemsView.FirstCorrugatorScoreTypeCode,                          order: 56),
                new BaseViewExportableField<BomItem>(Resources.EntityTypes_Note_Label,                                              bomItemsView => bomItemsView.PrintableNotes,                                        order: 57),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutings.Properties.QuantyPerBundle.Label"), bomItemsView => bomItemsView.QuantityPerBundle,                  order: 58),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutings.Properties.BundlesPerLayer.Label"), bomItemsView => bomItemsView.BundlesPerLayer,                    order: 59),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ProductionOrderRowRoutings.Properties.LayersPerPallet.Label"), bomItemsView => bomItemsView.LayersPerPallet,                    order: 60),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.Costs.Properties.VAT.Label"),                bomItemsView => bomItemsView.VatDescription,                                        order: 61),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("EntityTypes.Finishing.Label"),                        bomItemsView => bomItemsView.FinishingDescription,                                  order: 62),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.BomDetail.Properties.BusinessUnit"),         bomItemsView => bomItemsView.BusinessUnitDescription,                               order: 63),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.Bom.Properties.IsGeneric.Label"),            bomItemsView => bomItemsView.IsGenericString,                                       order: 64),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.BomDetails.Ect.Label"),                      bomItemsView => bomItemsView.Ect,                                                   order: 65),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.BomDetail.Properties.Bct.Label"),            bomItemsView => bomItemsView.Bct,                                                   order: 66),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.Product.Properties.ProductCategory.Label"),  bomItemsView => bomItemsView.BomDetailsProductCategory,                             order: 67),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.BomDetail.Properties.LocationCode.Label"),   bomItemsView => bomItemsView.LocationCode,                                          order: 68),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ToolDetails.Properties.ObjectType.Label"),   bomItemsView => bomItemsView.ObjectTypeName,                                        order: 69),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ToolDetails.Properties.BottleCapacity.Label"), bomItemsView => bomItemsView.BottleQuantityName,                                  order: 70),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ToolDetails.Properties.BottlesSchema.Label"), bomItemsView => bomItemsView.BottlesSchemaName,                                   order: 71),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ToolDetails.Properties.BoxBody.Label"),      bomItemsView => bomItemsView.BoxBodyName,                                           order: 72),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ToolDetails.Properties.TopClosure.Label"),   bomItemsView => bomItemsView.TopClosureName,                                        order: 73),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ToolDetails.Properties.BottomClosure.Label"), bomItemsView => bomItemsView.BottomClosureName,                                   order: 74),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ToolDetails.Properties.BottomDiameter.Label"), bomItemsView => bomItemsView.BottleBottomDiameter,                                order: 75),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ToolDetails.Properties.BottleHeight.Label"), bomItemsView => bomItemsView.BottleHeight,                                        order: 76),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ToolDetails.Properties.BottlesPerBox.Label"), bomItemsView => bomItemsView.BottlesPerBox,                                       order: 77),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ToolDetails.Properties.BottleShoulderDiameter.Label"), bomItemsView => bomItemsView.BottleNeckDiameter,                        order: 78),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.BomDetail.Properties.StereoDefinitionKitCode.Label"), bomItemsView => bomItemsView.StereoDefinitionKitCode,                    order: 79),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("BomRecap.LastQuotePrice.Label"),                      bomItemsView => bomItemsView.LastQuotePrice,                                        order: 80),
                new BaseViewExportableField<BomItem>(App.Resources.GetByKey("BomRecap.LastEstimatePrice.Label"),                   bomItemsView => bomItemsView.LastEstimatePrice,                                     order: 81),
				new BaseViewExportableField<BomItem>(App.Resources.GetByKey("BomRecap.LastSaleOrder.Label"),                       bomItemsView => bomItemsView.LastSalesOrderRowPrice,                                order: 82),
				new BaseViewExportableField<BomItem>(App.Resources.GetByKey("BomRecap.LastQuoteDate.Label"),                       bomItemsView => bomItemsView.LastQuoteDocumentDate,                                 order: 83),
				new BaseViewExportableField<BomItem>(App.Resources.GetByKey("BomRecap.LastEstimateDate.Label"),                    bomItemsView => bomItemsView.LastEstimateDocumentDate,                              order: 84),
				new BaseViewExportableField<BomItem>(App.Resources.GetByKey("Entities.ProductTransactionRow.Properties.LastOrderDate.Label"), bomItemsView => bomItemsView.LastOrderDocumentDate,                  order: 85),
                new BaseViewExportableField<BomItem>(Resources.Entities_Bom_Properties_WentIntoProductionDate_Label,                bomItemsView => bomItemsView.WentIntoProductionDate,                                order: 86),
                new BaseViewExportableField<BomItem>(Resources.Entities_Machine_Properties_CommercialDescription_Label,              bomItemsView => bomItemsView.CommercialDescriptionList,                            order: 87),
            };
        }
    }
}
