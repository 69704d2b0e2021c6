namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string EntityTypes_Quality_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Quality.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_QualityCatalog_Label {
            get {
                return ResourceManager.GetString("EntityTypes.QualityCatalog.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_QualityCatalogFluteDefinitionRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.QualityCatalogFluteDefinitionRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_QualityCatalogPaperTypeRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.QualityCatalogPaperTypeRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_QualityCatalogQualityRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.QualityCatalogQualityRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_QualitySuppliers_Label {
            get {
                return ResourceManager.GetString("EntityTypes.QualitySuppliers.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Quote_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Quote.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_QuoteRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.QuoteRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Rate_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Rate.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Rebate_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Rebate.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Region_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Region.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Requirement_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Requirement.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Reservation_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Reservation.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ReservationRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ReservationRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Routing_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Routing.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_RoutingDetail_Label {
            get {
                return ResourceManager.GetString("EntityTypes.RoutingDetail.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_RoutingDetailMaterial_Label {
            get {
                return ResourceManager.GetString("EntityTypes.RoutingDetailMaterial.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_RoutingStatus_Label {
            get {
                return ResourceManager.GetString("EntityTypes.RoutingStatus.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SalesAgent_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SalesAgent.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SalesAgentCommissionAdjustment_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SalesAgentCommissionAdjustment.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SalesCatalogRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SalesCatalogRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SalesCatalogRowLot_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SalesCatalogRowLot.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SalesOrderRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SalesOrderRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ScoreType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ScoreType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SecureField_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SecureField.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SensibleUserMenuItem_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SensibleUserMenuItem.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Session_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Session.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Setting_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Setting.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SettingCategory_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SettingCategory.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SheetsCatalog_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SheetsCatalog.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SheetsCatalogRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SheetsCatalogRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SheetsCatalogRowFormat_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SheetsCatalogRowFormat.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Solution_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Solution.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_StereoDefinition_Label {
            get {
                return ResourceManager.GetString("EntityTypes.StereoDefinition.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_StereoDefinitionInk_Label {
            get {
                return ResourceManager.GetString("EntityTypes.StereoDefinitionInk.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_StereoDefinitionMachine_Label {
            get {
                return ResourceManager.GetString("EntityTypes.StereoDefinitionMachine.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_StrappingType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.StrappingType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SubcontractorWork_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SubcontractorWork.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SubcontractorWorkMachine_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SubcontractorWorkMachine.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Subject_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Subject.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Supplier_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Supplier.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SupplierPlant_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SupplierPlant.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SuppliersStatisticalGroup_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SuppliersStatisticalGroup.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SyncData_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SyncData.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_SystemStatus_Label {
            get {
                return ResourceManager.GetString("EntityTypes.SystemStatus.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Table_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Table.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TableApplicationFunctionality_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TableApplicationFunctionality.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TableField_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TableField.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TableFieldApplicationFunctionality_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TableFieldApplicationFunctionality.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Template_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Template.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ToleranceDefinition_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ToleranceDefinition.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Tool_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Tool.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ToolMachine_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ToolMachine.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TransactionType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TransactionType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TransactionTypeChildrenRule_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TransactionTypeChildrenRule.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TransactionTypePalletRule_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TransactionTypePalletRule.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TransportArea_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TransportArea.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TransportCost_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TransportCost.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TransportCostAdjustment_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TransportCostAdjustment.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TransportCostExtension_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TransportCostExtension.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TransportType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TransportType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TrayAssemblyCost_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TrayAssemblyCost.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Trip_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Trip.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TripRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TripRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_TripRowPallet_Label {
            get {
                return ResourceManager.GetString("EntityTypes.TripRowPallet.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_UserCounter_Label {
            get {
                return ResourceManager.GetString("EntityTypes.UserCounter.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_UserSecureField_Label {
            get {
                return ResourceManager.GetString("EntityTypes.UserSecureField.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_UserSetting_Label {
            get {
                return ResourceManager.GetString("EntityTypes.UserSetting.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_UserTableFieldApplicationFunctionality_Label {
            get {
                return ResourceManager.GetString("EntityTypes.UserTableFieldApplicationFunctionality.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_UserWidgetWidgetGrid_Label {
            get {
                return ResourceManager.GetString("EntityTypes.UserWidgetWidgetGrid.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Vat_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Vat.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_VehicleType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.VehicleType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_VehicleTypeFluteCapacity_Label {
            get {
                return ResourceManager.GetString("EntityTypes.VehicleTypeFluteCapacity.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_WasteQuantity_Label {
            get {
                return ResourceManager.GetString("EntityTypes.WasteQuantity.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_WasteReason_Label {
            get {
                return ResourceManager.GetString("EntityTypes.WasteReason.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Widget_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Widget.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_WidgetGrid_Label {
            get {
                return ResourceManager.GetString("EntityTypes.WidgetGrid.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_WidgetWidgetGrid_Label {
            get {
                return ResourceManager.GetString("EntityTypes.WidgetWidgetGrid.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_WrappingType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.WrappingType.Label", resourceCulture);
            }
        }
        
        internal static string ERP_Core_Properties_Resources_Dialogs_NewVersion_Text {
            get {
                return ResourceManager.GetString("ERP.Core.Properties.Resources.Dialogs.NewVersion.Text", resourceCulture);
            }
        }
        
        internal static string ERP_Core_UserControls_SheetProducts_SheetProductsViewList {
            get {
                return ResourceManager.GetString("ERP.Core.UserControls.SheetProducts.SheetProductsViewList", resourceCulture);
            }
        }
        
        internal static string EstimateBuilder_ShowCurrentCustomerDocs_Label {
            get {
                return ResourceManager.GetString("EstimateBuilder.ShowCurrentCustomerDocs.Label", resourceCulture);
            }
        }
        
        internal static string Estimates_EstimateAdd_Email_Body {
            get {
                return ResourceManager.GetString("Estimates.EstimateAdd.Email.Body", resourceCulture);
            }
        }
        
        internal static string Estimates_EstimateNotesSummary_BomAndCustomer_Text {
            get {
                return ResourceManager.GetString("Estimates.EstimateNotesSummary.BomAndCustomer.Text", resourceCulture);
            }
        }
        
        internal static string Estimates_EstimatesAdd_Email_Subject {
            get {
                return ResourceManager.GetString("Estimates.EstimatesAdd.Email.Subject", resourceCulture);
            }
        }
        
        internal static string Estimates_EstimateView_Title_Label {
            get {
                return ResourceManager.GetString("Estimates.EstimateView.Title.Label", resourceCulture);
            }
        }
        
        internal static string Estimates_MachineRealSpeeds_ProcessedQuantity_Label {
            get {
                return ResourceManager.GetString("Estimates.MachineRealSpeeds.ProcessedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Estimates_MachineRealSpeeds_Title_Label {
            get {
                return ResourceManager.GetString("Estimates.MachineRealSpeeds.Title.Label", resourceCulture);
            }
        }
        
        internal static string EstimatesHub_Histories_AlternativeCurrency_Label {
            get {
                return ResourceManager.GetString("EstimatesHub.Histories.AlternativeCurrency.Label", resourceCulture);
            }
        }
        
        internal static string EstimateStructureDetails_EstimateStructureDetailAdd_Title_Label {
            get {
                return ResourceManager.GetString("EstimateStructureDetails.EstimateStructureDetailAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string EstimateStructureDetails_EstimateStructureDetailEdit_Title_Label {
            get {
                return ResourceManager.GetString("EstimateStructureDetails.EstimateStructureDetailEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string EstimateStructures_EstimateStructureAdd_Title_Label {
            get {
                return ResourceManager.GetString("EstimateStructures.EstimateStructureAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string EstimateStructures_EstimateStructureEdit_Title_Label {
            get {
                return ResourceManager.GetString("EstimateStructures.EstimateStructureEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string FEFCOBoxes_FEFCOBoxAdd_Title_Label {
            get {
                return ResourceManager.GetString("FEFCOBoxes.FEFCOBoxAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string FEFCOBoxes_FEFCOBoxEdit_Title_Label {
            get {
                return ResourceManager.GetString("FEFCOBoxes.FEFCOBoxEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string FEFCOBoxes_FEFCOBoxView_Title_Label {
            get {
                return ResourceManager.GetString("FEFCOBoxes.FEFCOBoxView.Title.Label", resourceCulture);
            }
        }
        
        internal static string FefcoBoxesFluteDefinitionAdjustments_FefcoBoxFluteDefinitionAdjustmentAdd_Title_Label {
            get {
                return ResourceManager.GetString("FefcoBoxesFluteDefinitionAdjustments.FefcoBoxFluteDefinitionAdjustmentAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string FefcoBoxesFluteDefinitionAdjustments_FefcoBoxFluteDefinitionAdjustmentEdit_Title_Label {
            get {
                return ResourceManager.GetString("FefcoBoxesFluteDefinitionAdjustments.FefcoBoxFluteDefinitionAdjustmentEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string FefcoBoxExpressions_FefcoBoxExpressionAdd_Title_Label {
            get {
                return ResourceManager.GetString("FefcoBoxExpressions.FefcoBoxExpressionAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string FefcoBoxExpressions_FefcoBoxExpressionEdit_Title_Label {
            get {
                return ResourceManager.GetString("FefcoBoxExpressions.FefcoBoxExpressionEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string FileDialog_Filters_Images_Text {
            get {
                return ResourceManager.GetString("FileDialog.Filters.Images.Text", resourceCulture);
            }
        }
        
        internal static string Filters_ShowOnlyWithShipment_Label {
            get {
                return ResourceManager.GetString("Filters.ShowOnlyWithShipment.Label", resourceCulture);
            }
        }
        
        internal static string FinishedPalletQualityControl_SnackBar_CopyingToSiblings_Label {
            get {
                return ResourceManager.GetString("FinishedPalletQualityControl.SnackBar.CopyingToSiblings.Label", resourceCulture);
            }
        }
        
        internal static string FinishedPalletQualityControl_SnackBar_Done_Label {
            get {
                return ResourceManager.GetString("FinishedPalletQualityControl.SnackBar.Done.Label", resourceCulture);
            }
        }
        
        internal static string FinishedPalletQualityControl_SnackBar_Errors_Label {
            get {
                return ResourceManager.GetString("FinishedPalletQualityControl.SnackBar.Errors.Label", resourceCulture);
            }
        }
        
        internal static string FinishedPalletQualityControl_ValidateButton_Label {
            get {
                return ResourceManager.GetString("FinishedPalletQualityControl.ValidateButton.Label", resourceCulture);
            }
        }
        
        internal static string Finishings_FinishingAdd_Title_Label {
            get {
                return ResourceManager.GetString("Finishings.FinishingAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Finishings_FinishingEdit_Title_Label {
            get {
                return ResourceManager.GetString("Finishings.FinishingEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Finishings_FinishingView_Title_Label {
            get {
                return ResourceManager.GetString("Finishings.FinishingView.Title.Label", resourceCulture);
            }
        }
        
        internal static string FluteCalendars_FluteCalendarAdd_Title_Label {
            get {
                return ResourceManager.GetString("FluteCalendars.FluteCalendarAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string FluteCalendars_FluteCalendarEdit_Title_Label {
            get {
                return ResourceManager.GetString("FluteCalendars.FluteCalendarEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string FluteDefinitions_FluteDefinitionAdd_Title_Text {
            get {
                return ResourceManager.GetString("FluteDefinitions.FluteDefinitionAdd.Title.Text", resourceCulture);
            }
        }
        
        internal static string FluteDefinitions_FluteDefinitionEdit_Title_Text {
            get {
                return ResourceManager.GetString("FluteDefinitions.FluteDefinitionEdit.Title.Text", resourceCulture);
            }
        }
        
        internal static string FluteDefinitions_MaximumLinearMeters_Label {
            get {
                return ResourceManager.GetString("FluteDefinitions.MaximumLinearMeters.Label", resourceCulture);
            }
        }
        
        internal static string FluteDefinitions_MaximumProductionM2Quantity_Label {
            get {
                return ResourceManager.GetString("FluteDefinitions.MaximumProductionM2Quantity.Label", resourceCulture);
            }
        }
        
        internal static string FluteDefinitions_MinimumLinearMeters_Label {
            get {
                return ResourceManager.GetString("FluteDefinitions.MinimumLinearMeters.Label", resourceCulture);
            }
        }
        
        internal static string FluteDefinitions_MinimumProductionM2Quantity_Label {
            get {
                return ResourceManager.GetString("FluteDefinitions.MinimumProductionM2Quantity.Label", resourceCulture);
            }
        }
        
        internal static string FluteMachineCatalogs_FluteMachineCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("FluteMachineCatalogs.FluteMachineCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string FluteMachineCatalogs_FluteMachineCatalogEdit_Title_Label {
            get {
                return ResourceManager.GetString("FluteMachineCatalogs.FluteMachineCatalogEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string FluteRecipeRows_FluteRecipeRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("FluteRecipeRows.FluteRecipeRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string FluteRecipeRows_FluteRecipeRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("FluteRecipeRows.FluteRecipeRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string FluteRecipes_FluteRecipeAdd_Title_Label {
            get {
                return ResourceManager.GetString("FluteRecipes.FluteRecipeAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string FluteRecipes_FluteRecipeEdit_Title_Label {
            get {
                return ResourceManager.GetString("FluteRecipes.FluteRecipeEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string FluteTransportCosts_FluteTransportCostAdd_Title_Label {
            get {
                return ResourceManager.GetString("FluteTransportCosts.FluteTransportCostAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string FluteTransportCosts_FluteTransportCostEdit_Title_Label {
            get {
                return ResourceManager.GetString("FluteTransportCosts.FluteTransportCostEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string FreshPalletDetail_UnloadAll_Label {
            get {
                return ResourceManager.GetString("FreshPalletDetail.UnloadAll.Label", resourceCulture);
            }
        }
        
        internal static string FreshPallets_FreshPalletDetail_Label {
            get {
                return ResourceManager.GetString("FreshPallets.FreshPalletDetail.Label", resourceCulture);
            }
        }
        
        internal static string FreshPallets_OtherPalletsLocation_Label {
            get {
                return ResourceManager.GetString("FreshPallets.OtherPalletsLocation.Label", resourceCulture);
            }
        }
        
        internal static string GarbageCollection_CreateInboundAndTrip_Label {
            get {
                return ResourceManager.GetString("GarbageCollection.CreateInboundAndTrip.Label", resourceCulture);
            }
        }
        
        internal static string GarbageCollection_EditDate_Label {
            get {
                return ResourceManager.GetString("GarbageCollection.EditDate.Label", resourceCulture);
            }
        }
        
        internal static string GarbageCollection_GarbageCollectionAdd_Title_Label {
            get {
                return ResourceManager.GetString("GarbageCollection.GarbageCollectionAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string GarbageCollection_GarbageCollectionEdit_Title_Label {
            get {
                return ResourceManager.GetString("GarbageCollection.GarbageCollectionEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string GarbageCollectionRow_GarbageCollectionRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("GarbageCollectionRow.GarbageCollectionRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string GarbageCollectionRow_GarbageCollectionRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("GarbageCollectionRow.GarbageCollectionRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string GarbageCollectionRow_GarbageCollectionRows_Label {
            get {
                return ResourceManager.GetString("GarbageCollectionRow.GarbageCollectionRows.Label", resourceCulture);
            }
        }
        
        internal static string GroupType_Destination {
            get {
                return ResourceManager.GetString("GroupType.Destination", resourceCulture);
            }
        }
        
        internal static string GroupType_None {
            get {
                return ResourceManager.GetString("GroupType.None", resourceCulture);
            }
        }
        
        internal static string HasBeenPayedComboItems_Payed_Text {
            get {
                return ResourceManager.GetString("HasBeenPayedComboItems.Payed.Text", resourceCulture);
            }
        }
        
        internal static string HasBeenPayedComboItems_Unpayed_Text {
            get {
                return ResourceManager.GetString("HasBeenPayedComboItems.Unpayed.Text", resourceCulture);
            }
        }
        
        internal static string HourlyMachineCatalogCosts_HourlyMachineCatalogCostAdd_Title_Label {
            get {
                return ResourceManager.GetString("HourlyMachineCatalogCosts.HourlyMachineCatalogCostAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string HourlyMachineCatalogCosts_HourlyMachineCatalogCostEdit_Title_Label {
            get {
                return ResourceManager.GetString("HourlyMachineCatalogCosts.HourlyMachineCatalogCostEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string HourlyMachineFinalCosts_HourlyMachineFinalCostAdd_Title_Label {
            get {
                return ResourceManager.GetString("HourlyMachineFinalCosts.HourlyMachineFinalCostAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string HourlyMachineFinalCosts_HourlyMachineFinalCostEdit_Title_Label {
            get {
                return ResourceManager.GetString("HourlyMachineFinalCosts.HourlyMachineFinalCostEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string HourlyMachineFinalCosts_MultiplyCostAllOverYear_Title_Label {
            get {
                return ResourceManager.GetString("HourlyMachineFinalCosts.MultiplyCostAllOverYear.Title.Label", resourceCulture);
            }
        }
        
        internal static string HourlyMachineFinalCosts_MultiplyCostToolTip_Title_Label {
            get {
                return ResourceManager.GetString("HourlyMachineFinalCosts.MultiplyCostToolTip.Title.Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_Progr1_Label {
            get {
                return ResourceManager.GetString("IFPRESSA.Progr1.Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_Progr10_Label {
            get {
                return ResourceManager.GetString("IFPRESSA_Progr10_Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_Progr2_Label {
            get {
                return ResourceManager.GetString("IFPRESSA_Progr2_Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_Progr3_Label {
            get {
                return ResourceManager.GetString("IFPRESSA_Progr3_Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_Progr4_Label {
            get {
                return ResourceManager.GetString("IFPRESSA_Progr4_Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_Progr5_Label {
            get {
                return ResourceManager.GetString("IFPRESSA_Progr5_Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_Progr6_Label {
            get {
                return ResourceManager.GetString("IFPRESSA_Progr6_Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_Progr7_Label {
            get {
                return ResourceManager.GetString("IFPRESSA_Progr7_Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_Progr8_Label {
            get {
                return ResourceManager.GetString("IFPRESSA_Progr8_Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_Progr9_Label {
            get {
                return ResourceManager.GetString("IFPRESSA_Progr9_Label", resourceCulture);
            }
        }
        
        internal static string IFPRESSA_SelectProgram_Label {
            get {
                return ResourceManager.GetString("IFPRESSA.SelectProgram.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactionRows_InboundProductTransactionRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactionRows.InboundProductTransactionRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactionRows_InboundProductTransactionRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactionRows.InboundProductTransactionRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactionRows_InboundProductTransactionRowView_Title_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactionRows.InboundProductTransactionRowView.Title.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactionRowsReport_PurchaseOrderDocumentDate_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactionRowsReport.PurchaseOrderDocumentDate.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactionRowsReport_PurchaseOrderInvoiceMeasureUnit_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactionRowsReport.PurchaseOrderInvoiceMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactionRowsReport_PurchaseOrderMainMeasureUnit_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactionRowsReport.PurchaseOrderMainMeasureUnit.Label", resourceCulture);
            }
        }
    }
}
