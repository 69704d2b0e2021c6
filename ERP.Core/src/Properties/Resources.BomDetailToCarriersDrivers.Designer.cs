namespace ERP.Core.Properties {
    using System;
    
    
    internal partial class Resources {
        
        internal static string Entities_BomDetail_Properties_CutterPurchaseCost_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.CutterPurchaseCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_Ean_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.Ean.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ExternalSize_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ExternalSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_FefcoBox_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.FefcoBox.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_FlatCrush_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.FlatCrush.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_FoldingCarton_New_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.FoldingCarton.New.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_FoldingCarton_Warehouse_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.FoldingCarton.Warehouse.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_GrossM2Unit_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.GrossM2Unit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_Gtin_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.Gtin.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_HasForcedScores_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.HasForcedScores.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_InfoWeight_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.InfoWeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_InkCoverage_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.InkCoverage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_InkCoverageInvalid_Label {
            get {
                return ResourceManager.GetString("Entities_BomDetail_Properties_InkCoverageInvalid_Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_InksNumber_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.InksNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_InternalSize_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.InternalSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_LabelsNumber_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.LabelsNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_LabelsPerPallet_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.LabelsPerPallet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_LabelType_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.LabelType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_LocationCode_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.LocationCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_M2Conai_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.M2Conai.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_M2Ink_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.M2Ink.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_M2InkInvalid_Label {
            get {
                return ResourceManager.GetString("Entities_BomDetail_Properties_M2InkInvalid_Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_M2Paint_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.M2Paint.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_M2PaintInvalid_Label {
            get {
                return ResourceManager.GetString("Entities_BomDetail_Properties_M2PaintInvalid_Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_M2Sheet_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.M2Sheet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_M2Tool_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.M2Tool.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_M2Unit_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.M2Unit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_M3Sheet_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.M3Sheet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_NoQualityChangeAllowed_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.NoQualityChangeAllowed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_NoRoutingChangeAllowed_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.NoRoutingChangeAllowed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_NoTrimRequired_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.NoTrimRequired.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_OriginalSheetSize_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.OriginalSheetSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_OriginalVersionCode_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.OriginalVersionCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PaintCoverage_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.PaintCoverage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PaintCoverageInvalid_Label {
            get {
                return ResourceManager.GetString("Entities_BomDetail_Properties_PaintCoverageInvalid_Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PaintsNumber_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.PaintsNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PalletOverallHeight_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.PalletOverallHeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PalletOverallLength_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.PalletOverallLength.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PalletOverallSizes_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.PalletOverallSizes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PalletOverallWidth_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.PalletOverallWidth.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_Piece_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.Piece.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PieceLength_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.PieceLength.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PieceSize_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.PieceSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PieceWidth_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.PieceWidth.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ProductionQuality_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ProductionQuality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ProductionQualityCode_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ProductionQualityCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ProductionQualityDescription_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ProductionQualityDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_PurchaseQuality_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.PurchaseQuality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_QualitiesSearches_FilterByPrototype_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.QualitiesSearches.FilterByPrototype.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_QualitiesSearches_FilteredByPrototype_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.QualitiesSearches.FilteredByPrototype.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_QualitiesSearches_NotFilteredByPrototype_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.QualitiesSearches.NotFilteredByPrototype.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_QualityChangeAllowed_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.QualityChangeAllowed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_QualityCode_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.QualityCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_RecycledPercent_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.RecycledPercent.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_RequestQuality_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.RequestQuality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_RequestQualityCode_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.RequestQualityCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_RequestQualityDescription_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.RequestQualityDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_SalesM2Sheet_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.SalesM2Sheet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_SalesRollSize_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.SalesRollSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ScoreType_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ScoreType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_SheetAvailabilityTypes_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.SheetAvailabilityTypes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_SheetLength_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.SheetLength.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_SheetSize_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.SheetSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_SheetWeight_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.SheetWeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_SheetWidth_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.SheetWidth.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ShouldUseToolDimensions_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ShouldUseToolDimensions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_StandardLabelQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.StandardLabelQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_StandardLabelType_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.StandardLabelType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_StereoBudgetQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.StereoBudgetQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_StereoDefinitionKitCode_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.StereoDefinitionKitCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_StereoPurchaseCost_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.StereoPurchaseCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_SupplierHasNotCatalogQuality_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.SupplierHasNotCatalogQuality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ToolLength_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ToolLength.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ToolSize_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ToolSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_ToolWidth_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.ToolWidth.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_TotalM2Sheet_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.TotalM2Sheet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_UnitSize_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.UnitSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_VersionDate_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.VersionDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Properties_VersionNumber_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Properties.VersionNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetail_Validator_ProductionQualityNotInQualityCatalogs_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetail.Validator.ProductionQualityNotInQualityCatalogs.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetailBctValue_BctCalculationParam_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetailBctValue.BctCalculationParam.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetailBctValue_BctCalculationParamValue_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetailBctValue.BctCalculationParamValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetails_Ect_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetails.Ect.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetails_Properties_UnderStock_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetails.Properties.UnderStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomDetails_QualityDocument_Label {
            get {
                return ResourceManager.GetString("Entities.BomDetails.QualityDocument.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomMinimumQuantity_Type_MaximumType_Label {
            get {
                return ResourceManager.GetString("Entities.BomMinimumQuantity.Type.MaximumType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomMinimumQuantity_Type_MinimumType_Label {
            get {
                return ResourceManager.GetString("Entities.BomMinimumQuantity.Type.MinimumType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_BudgetValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.BudgetValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_ExtraMaterialNote_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.ExtraMaterialNote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_IsRenderNeeded_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.IsRenderNeeded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_LaminationType_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.LaminationType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_LoadCapacity_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.LoadCapacity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_NoQuoteLots_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.NoQuoteLots.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_PalletizationType_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.PalletizationType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_PalletizationTypeString_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.PalletizationTypeString.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_QuoteLots_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.QuoteLots.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_Sample_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.Sample.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProject_Properties_ShouldTestLoadCapacity_Label {
            get {
                return ResourceManager.GetString("Entities.BomProject.Properties.ShouldTestLoadCapacity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomProjects_Properties_Project_Label {
            get {
                return ResourceManager.GetString("Entities.BomProjects.Properties.Project.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_ImportedSubSidiaryProducts_Text {
            get {
                return ResourceManager.GetString("Entities.BomRouting.ImportedSubSidiaryProducts.Text", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_ImportSubSidiaryProducts_Text {
            get {
                return ResourceManager.GetString("Entities.BomRouting.ImportSubSidiaryProducts.Text", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_AlternativeMachines_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.AlternativeMachines.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_LastMachineCode_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.LastMachineCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_LastMachineDescription_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.LastMachineDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_LastMachineProducedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.LastMachineProducedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_LastMachineScheduledQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.LastMachineScheduledQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_MainBomRoutingMaterial_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.MainBomRoutingMaterial.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_PalletSchema_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.PalletSchema.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_PopulatePalletInformationsFromCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.PopulatePalletInformationsFromCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_PopulatePalletInformationsFromCutter_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.PopulatePalletInformationsFromCutter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_PopulatePalletInformationsFromPicker_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.PopulatePalletInformationsFromPicker.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_ProductGroupIn_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.ProductGroupIn.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_ProductGroupOut_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.ProductGroupOut.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Properties_ToolOrientation_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Properties.ToolOrientation.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRouting_Validator_CustomersPalletMaxHeight_Label {
            get {
                return ResourceManager.GetString("Entities.BomRouting.Validator.CustomersPalletMaxHeight.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRoutingMaterial_Properties_Cliches_Label {
            get {
                return ResourceManager.GetString("Entities.BomRoutingMaterial.Properties.Cliches.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRoutingMaterial_Properties_Colors_Label {
            get {
                return ResourceManager.GetString("Entities.BomRoutingMaterial.Properties.Colors.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRoutingMaterial_Properties_Density_Label {
            get {
                return ResourceManager.GetString("Entities.BomRoutingMaterial.Properties.Density.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRoutingMaterial_Properties_Paints_Label {
            get {
                return ResourceManager.GetString("Entities.BomRoutingMaterial.Properties.Paints.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRoutingMaterial_Properties_StereoProduct_Label {
            get {
                return ResourceManager.GetString("Entities.BomRoutingMaterial.Properties.StereoProduct.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRoutingMaterialsReport_Properties_TemplateTable_Label {
            get {
                return ResourceManager.GetString("Entities.BomRoutingMaterialsReport.Properties.TemplateTable.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRoutingMaterialsReports_Properties_NumberOfOrderUsedIn_Label {
            get {
                return ResourceManager.GetString("Entities.BomRoutingMaterialsReports.Properties.NumberOfOrderUsedIn.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRoutingMaterialsReports_Properties_NumberOfTimesUsed_Label {
            get {
                return ResourceManager.GetString("Entities.BomRoutingMaterialsReports.Properties.NumberOfTimesUsed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomRoutingMaterialsReports_Properties_UnusedDays_Label {
            get {
                return ResourceManager.GetString("Entities.BomRoutingMaterialsReports.Properties.UnusedDays.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Boms_Properties_ExportBom_Label {
            get {
                return ResourceManager.GetString("Entities.Boms.Properties.ExportBom.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomStatus_Properties_AvailableInPrototypes_Label {
            get {
                return ResourceManager.GetString("Entities.BomStatus.Properties.AvailableInPrototypes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomStatus_Properties_CanCreateProductionOrder_Label {
            get {
                return ResourceManager.GetString("Entities.BomStatus.Properties.CanCreateProductionOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomStatus_Properties_CanCreateQuote_Label {
            get {
                return ResourceManager.GetString("Entities.BomStatus.Properties.CanCreateQuote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomStatus_Properties_CanOpenEstimate_Label {
            get {
                return ResourceManager.GetString("Entities.BomStatus.Properties.CanOpenEstimate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomStatus_Properties_CanPreorderMaterials_Label {
            get {
                return ResourceManager.GetString("Entities.BomStatus.Properties.CanPreorderMaterials.Label", resourceCulture);
            }
        }
        
        internal static string Entities_BomStatus_Properties_ISPreProduction_Label {
            get {
                return ResourceManager.GetString("Entities.BomStatus.Properties.ISPreProduction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CarriageType_Properties_IsExWorks_Label {
            get {
                return ResourceManager.GetString("Entities.CarriageType.Properties.IsExWorks.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Carrier_Properties_CabSize_Label {
            get {
                return ResourceManager.GetString("Entities.Carrier.Properties.CabSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Carrier_Properties_CarrierSupplier_Label {
            get {
                return ResourceManager.GetString("Entities.Carrier.Properties.CarrierSupplier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Carrier_Properties_CarrierType_Label {
            get {
                return ResourceManager.GetString("Entities.Carrier.Properties.CarrierType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Carrier_Properties_LicensePlate_Label {
            get {
                return ResourceManager.GetString("Entities.Carrier.Properties.LicensePlate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Carrier_Properties_OwnerName_Label {
            get {
                return ResourceManager.GetString("Entities.Carrier.Properties.OwnerName.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Carrier_Properties_Register_Label {
            get {
                return ResourceManager.GetString("Entities.Carrier.Properties.Register.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Carrier_Properties_TrailerLicensePlate_Label {
            get {
                return ResourceManager.GetString("Entities.Carrier.Properties.TrailerLicensePlate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Carrier_Properties_TrailerSize_Label {
            get {
                return ResourceManager.GetString("Entities.Carrier.Properties.TrailerSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CarrierLocation_Label {
            get {
                return ResourceManager.GetString("Entities.CarrierLocation.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CarrierLocation_Properties_CanLoadTruckString_Label {
            get {
                return ResourceManager.GetString("Entities.CarrierLocation.Properties.CanLoadTruckString.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CarrierLocation_Properties_IsEndLoadingString_Label {
            get {
                return ResourceManager.GetString("Entities.CarrierLocation.Properties.IsEndLoadingString.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CarrierLocation_Properties_IsStartLoadingString_Label {
            get {
                return ResourceManager.GetString("Entities.CarrierLocation.Properties.IsStartLoadingString.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CarrierLocation_Properties_MustApplySealString_Label {
            get {
                return ResourceManager.GetString("Entities.CarrierLocation.Properties.MustApplySealString.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CarriersDrivers_Driver_Label {
            get {
                return ResourceManager.GetString("Entities.CarriersDrivers.Driver.Label", resourceCulture);
            }
        }
        
        internal static string Entities_CarriersDrivers_Title_Label {
            get {
                return ResourceManager.GetString("Entities.CarriersDrivers.Title.Label", resourceCulture);
            }
        }
    }
}
