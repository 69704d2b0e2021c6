namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string Entities_Estimate_Properties_QuoteQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.QuoteQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimate_Properties_QuoteRowNotes_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.QuoteRowNotes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimate_Properties_SaveEstimates_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.SaveEstimates.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimate_Properties_Title_Label {
            get {
                return ResourceManager.GetString("Entities.Estimate.Properties.Title.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateDetail_Properties_CanEdit_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateDetail.Properties.CanEdit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateDetail_Properties_FreeCostDefaultMessage_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateDetail.Properties.FreeCostDefaultMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateDetail_Properties_FreeCostEmptyMessage_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateDetail.Properties.FreeCostEmptyMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateDetail_Properties_FreeCostPercentMessage_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateDetail.Properties.FreeCostPercentMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateDetail_Properties_ShouldWarn_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateDetail.Properties.ShouldWarn.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateDetail_Properties_Warning_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateDetail.Properties.Warning.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateParams_Properties_AdjustSize_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateParams.Properties.AdjustSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_AllFilter_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.AllFilter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_CostPerM2A_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.CostPerM2A.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_CostPerM2B_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.CostPerM2B.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_CostPerM2C_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.CostPerM2C.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_CostPerM2D_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.CostPerM2D.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_CreatorUser_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.CreatorUser.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_NotesSummary_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.NotesSummary.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_PercentValue_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.PercentValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_SalesAgentNotification_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.SalesAgentNotification.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_SalesAgentNotification_Message_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.SalesAgentNotification.Message.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_SalesAgentNotification_Title_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.SalesAgentNotification.Title.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_Startup_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.Startup.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_Value_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.Value.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_ValuePerKg_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.ValuePerKg.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_ValuePerM2_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.ValuePerM2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Estimates_Properties_ValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.Estimates.Properties.ValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateStructureDetail_Properties_AddDetail_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateStructureDetail.Properties.AddDetail.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateStructureDetail_Properties_Background_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateStructureDetail.Properties.Background.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateStructureDetail_Properties_CostId_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateStructureDetail.Properties.CostId.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateStructureDetail_Properties_DynamicTypeId_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateStructureDetail.Properties.DynamicTypeId.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateStructureDetail_Properties_Foreground_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateStructureDetail.Properties.Foreground.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateStructureDetail_Properties_FreeCostPercent_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateStructureDetail.Properties.FreeCostPercent.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateStructureDetail_Properties_FreeCostValue_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateStructureDetail.Properties.FreeCostValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateStructureDetail_Properties_FreeCostValuePerM2_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateStructureDetail.Properties.FreeCostValuePerM2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateStructureDetail_Properties_FreeCostValuePerUnit_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateStructureDetail.Properties.FreeCostValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_EstimateStructureDetail_Properties_TypeId_Label {
            get {
                return ResourceManager.GetString("Entities.EstimateStructureDetail.Properties.TypeId.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ExpectedProductionReport_Properties_FinalStockKG_Label {
            get {
                return ResourceManager.GetString("Entities.ExpectedProductionReport.Properties.FinalStockKG.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ExpectedProductionReport_Properties_FinalStockM3_Label {
            get {
                return ResourceManager.GetString("Entities.ExpectedProductionReport.Properties.FinalStockM3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ExpectedProductionReport_Properties_FinalStockSum_Label {
            get {
                return ResourceManager.GetString("Entities.ExpectedProductionReport.Properties.FinalStockSum.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ExpectedProductionReport_Properties_FinalStockSumKG_Label {
            get {
                return ResourceManager.GetString("Entities.ExpectedProductionReport.Properties.FinalStockSumKG.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ExpectedProductionReport_Properties_FinalStockSumM3_Label {
            get {
                return ResourceManager.GetString("Entities.ExpectedProductionReport.Properties.FinalStockSumM3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ExpectedProductionReport_Properties_ProductionOrderRowRoutingStatusQuantityKG_Label {
            get {
                return ResourceManager.GetString("Entities.ExpectedProductionReport.Properties.ProductionOrderRowRoutingStatusQuantityKG.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ExpectedProductionReport_Properties_ProductionOrderRowRoutingStatusQuantityM3_Label {
            get {
                return ResourceManager.GetString("Entities.ExpectedProductionReport.Properties.ProductionOrderRowRoutingStatusQuantityM3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ExpectedProductionReport_Properties_StartHour_Label {
            get {
                return ResourceManager.GetString("Entities.ExpectedProductionReport.Properties.StartHour.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_ForceRecalc_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.ForceRecalc.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_FormatChangeOption_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.FormatChangeOption.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_Formula_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.Formula.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_Formulas_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.Formulas.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_FormulaSyntaxError_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.FormulaSyntaxError.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_IsGlued_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.IsGlued.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_Property_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.Property.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_Role_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.Role.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_ShouldBeConversionScored_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.ShouldBeConversionScored.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_ShouldBeCorrugatorScored_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.ShouldBeCorrugatorScored.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Properties_ShouldSupplierRotateSheet_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Properties.ShouldSupplierRotateSheet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Validator_BomShouldBeConversionScored_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Validator.BomShouldBeConversionScored.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBox_Validator_BomShouldBeCorrugatorScored_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBox.Validator.BomShouldBeCorrugatorScored.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxesFluteDefinitionAdjustments_Properties_Adjustment1_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxesFluteDefinitionAdjustments.Properties.Adjustment1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxesFluteDefinitionAdjustments_Properties_Adjustment10_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxesFluteDefinitionAdjustments.Properties.Adjustment10.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxesFluteDefinitionAdjustments_Properties_Adjustment2_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxesFluteDefinitionAdjustments.Properties.Adjustment2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxesFluteDefinitionAdjustments_Properties_Adjustment3_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxesFluteDefinitionAdjustments.Properties.Adjustment3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxesFluteDefinitionAdjustments_Properties_Adjustment4_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxesFluteDefinitionAdjustments.Properties.Adjustment4.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxesFluteDefinitionAdjustments_Properties_Adjustment5_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxesFluteDefinitionAdjustments.Properties.Adjustment5.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxesFluteDefinitionAdjustments_Properties_Adjustment6_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxesFluteDefinitionAdjustments.Properties.Adjustment6.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxesFluteDefinitionAdjustments_Properties_Adjustment7_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxesFluteDefinitionAdjustments.Properties.Adjustment7.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxesFluteDefinitionAdjustments_Properties_Adjustment8_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxesFluteDefinitionAdjustments.Properties.Adjustment8.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxesFluteDefinitionAdjustments_Properties_Adjustment9_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxesFluteDefinitionAdjustments.Properties.Adjustment9.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_Adjustment1_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_Adjustment10_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment10.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_Adjustment2_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_Adjustment3_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_Adjustment4_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment4.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_Adjustment5_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment5.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_Adjustment6_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment6.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_Adjustment7_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment7.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_Adjustment8_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment8.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_Adjustment9_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.Adjustment9.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_ConversionScoresTotal_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.ConversionScoresTotal.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_ConvertingrScores_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.ConvertingrScores.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_CorrugatorEndTime_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.CorrugatorEndTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_CorrugatorProducedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.CorrugatorProducedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_CorrugatorScheduledQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.CorrugatorScheduledQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_CorrugatorScores_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.CorrugatorScores.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FefcoBoxFluteDefinitionAdjustment_Properties_CorrugatorScoresTotal_Label {
            get {
                return ResourceManager.GetString("Entities.FefcoBoxFluteDefinitionAdjustment.Properties.CorrugatorScoresTotal.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_GrossCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.GrossCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_GrossKg_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.GrossKg.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_NetCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.NetCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_NetKg_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.NetKg.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_ProgramNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.ProgramNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_Run_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.Run.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_RunAmortizationCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.RunAmortizationCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_RunFixCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.RunFixCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_RunVariableCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.RunVariableCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_Setup_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.Setup.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_SetupAmortizationCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.SetupAmortizationCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_SetupFixCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.SetupFixCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_SetupVariableCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.SetupVariableCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_TrimCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.TrimCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_TrimKg_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.TrimKg.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_UndefinedCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.UndefinedCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_UndefinedKg_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.UndefinedKg.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_WasteCost_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.WasteCost.Label", resourceCulture);
            }
        }

        internal static string Entities_Final_Properties_WasteKg_Label {
            get {
                return ResourceManager.GetString("Entities.Final.Properties.WasteKg.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FinishedGoodAlarmStockReport_Properties_FilterError_Label {
            get {
                return ResourceManager.GetString("Entities.FinishedGoodAlarmStockReport.Properties.FilterError.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FinishedPalletQualityControl_Properties_NotShipped_Label {
            get {
                return ResourceManager.GetString("Entities.FinishedPalletQualityControl.Properties.NotShipped.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FinishedPalletQualityControl_Properties_OverwritePallets_Label {
            get {
                return ResourceManager.GetString("Entities.FinishedPalletQualityControl.Properties.OverwritePallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FinishedPalletQualityControl_Properties_Shipped_Label {
            get {
                return ResourceManager.GetString("Entities.FinishedPalletQualityControl.Properties.Shipped.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FinishedPalletQualityControl_Properties_ShowDownloaded_Label {
            get {
                return ResourceManager.GetString("Entities.FinishedPalletQualityControl.Properties.ShowDownloaded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FinishedPalletQualityControl_Properties_ShowDownloadedPallets_Label {
            get {
                return ResourceManager.GetString("Entities.FinishedPalletQualityControl.Properties.ShowDownloadedPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FinishedPalletQualityControl_Properties_ShowNotDownloaded_Label {
            get {
                return ResourceManager.GetString("Entities.FinishedPalletQualityControl.Properties.ShowNotDownloaded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FinishedPalletQualityControl_Properties_ShowNotValidated_Label {
            get {
                return ResourceManager.GetString("Entities.FinishedPalletQualityControl.Properties.ShowNotValidated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FinishedPalletQualityControl_Properties_ShowValidated_Label {
            get {
                return ResourceManager.GetString("Entities.FinishedPalletQualityControl.Properties.ShowValidated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FinishedPalletQualityControl_Properties_UpdatePallets_Label {
            get {
                return ResourceManager.GetString("Entities.FinishedPalletQualityControl.Properties.UpdatePallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FiredProductTransaction_PalletNumber_Text {
            get {
                return ResourceManager.GetString("Entities.FiredProductTransaction.PalletNumber.Text", resourceCulture);
            }
        }
        
        internal static string Entities_FiredProductTransaction_SalesOrders_Label {
            get {
                return ResourceManager.GetString("Entities.FiredProductTransaction.SalesOrders.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FiredProductTransaction_WrongSSCC_Label {
            get {
                return ResourceManager.GetString("Entities.FiredProductTransaction.WrongSSCC.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_Dimension1Increase_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.Dimension1Increase.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_Dimension2Increase_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.Dimension2Increase.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_Flute_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.Flute.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_FluteCoefficient_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.FluteCoefficient.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_FluteDefinition_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.FluteDefinition.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_ProductionFluteDefinition_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.ProductionFluteDefinition.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_RequestFluteDefinition_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.RequestFluteDefinition.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_SheetsOrderFinishedGoodProductCategory_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.SheetsOrderFinishedGoodProductCategory.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_SheetsOrderFinishedGoodProductGroup_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.SheetsOrderFinishedGoodProductGroup.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_SheetsPerMeter_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.SheetsPerMeter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_SheetsPerStack_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.SheetsPerStack.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteDefinition_Properties_Thickness_Label {
            get {
                return ResourceManager.GetString("Entities.FluteDefinition.Properties.Thickness.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteRecipeRow_Properties_FluteRecipe_Label {
            get {
                return ResourceManager.GetString("Entities.FluteRecipeRow.Properties.FluteRecipe.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteRecipeRow_Properties_QuantityPerM2_Label {
            get {
                return ResourceManager.GetString("Entities.FluteRecipeRow.Properties.QuantityPerM2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteTransportCost_Properties_CostPerCm2_Label {
            get {
                return ResourceManager.GetString("Entities.FluteTransportCost.Properties.CostPerCm2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteTransportCost_Properties_CostPerKg_Label {
            get {
                return ResourceManager.GetString("Entities.FluteTransportCost.Properties.CostPerKg.Label", resourceCulture);
            }
        }
        
        internal static string Entities_FluteTransportCost_Properties_CostPerM2_Label {
            get {
                return ResourceManager.GetString("Entities.FluteTransportCost.Properties.CostPerM2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_GarbageCollection_Properties_DocumentDate_Label {
            get {
                return ResourceManager.GetString("Entities.GarbageCollection.Properties.DocumentDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_GarbageCollection_Properties_EffectiveDate_Label {
            get {
                return ResourceManager.GetString("Entities.GarbageCollection.Properties.EffectiveDate.Label", resourceCulture);
            }
        }
    }
}
