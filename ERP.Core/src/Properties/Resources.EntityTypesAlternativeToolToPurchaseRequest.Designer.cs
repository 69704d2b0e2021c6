namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string EntityTypes_AlternativeTool_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AlternativeTool.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_AniloxTypesMachines_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AniloxTypesMachines.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Appearance_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Appearance.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Appearances_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Appearances.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ApplicationFunctionality_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ApplicationFunctionality.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ApplicationFunctionalityAction_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ApplicationFunctionalityAction.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Arrival_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Arrival.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Arrivals_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Arrivals.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Attachment_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Attachment.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_AttachmentType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AttachmentType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_AvailableHeight_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AvailableHeight.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_BagsMachineHeight_Label {
            get {
                return ResourceManager.GetString("EntityTypes.BagsMachineHeight.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Bank_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Bank.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Bom_BomAlternativeCycle_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Bom.BomAlternativeCycle.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Bom_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Bom.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_BomComponent_Label {
            get {
                return ResourceManager.GetString("EntityTypes.BomComponent.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_BomDetail_Label {
            get {
                return ResourceManager.GetString("EntityTypes.BomDetail.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_BomRouting_Label {
            get {
                return ResourceManager.GetString("EntityTypes.BomRouting.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_BomRoutingMaterial_Label {
            get {
                return ResourceManager.GetString("EntityTypes.BomRoutingMaterial.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_BomScoreType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.BomScoreType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_BomStatus_Label {
            get {
                return ResourceManager.GetString("EntityTypes.BomStatus.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Brand_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Brand.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CarriageType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CarriageType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Carrier_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Carrier.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CarrierDriver_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CarrierDriver.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Certification_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Certification.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CertificationRule_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CertificationRule.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Charge_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Charge.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CheckList_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CheckList.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CheckListRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CheckListRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_City_Label {
            get {
                return ResourceManager.GetString("EntityTypes.City.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ClosingCode_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ClosingCode.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ColorRecipe_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ColorRecipe.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ComboBox_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ComboBox.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ComboBoxItem_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ComboBoxItem.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ComboBoxItemTranslation_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ComboBoxItemTranslation.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Commercial_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Commercial.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ConaiCodification_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ConaiCodification.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ConaiCodificationPrice_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ConaiCodificationPrice.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Contract_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Contract.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ContractRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ContractRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CorrugatedSheetWaste_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CorrugatedSheetWaste.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Cost_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Cost.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CostCenter_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CostCenter.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Counter_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Counter.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Country_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Country.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CronJob_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CronJob.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Culture_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Culture.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Currency_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Currency.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Customer_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Customer.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CustomerConaiCeiling_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CustomerConaiCeiling.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CustomerDestination_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CustomerDestination.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_CustomersStatisticalGroup_Label {
            get {
                return ResourceManager.GetString("EntityTypes.CustomersStatisticalGroup.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_DatabaseOperation_Label {
            get {
                return ResourceManager.GetString("EntityTypes.DatabaseOperation.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Deadline_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Deadline.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_DeadlineRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.DeadlineRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Declaration_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Declaration.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Delivery_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Delivery.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_DeliveryMode_Label {
            get {
                return ResourceManager.GetString("EntityTypes.DeliveryMode.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Department_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Department.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Deposit_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Deposit.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_DepositLocation_Label {
            get {
                return ResourceManager.GetString("EntityTypes.DepositLocation.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_DepositMachinesLocation_Label {
            get {
                return ResourceManager.GetString("EntityTypes.DepositMachinesLocation.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Deposits_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Deposits.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Destination_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Destination.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_DestinationTimetable_Label {
            get {
                return ResourceManager.GetString("EntityTypes.DestinationTimetable.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_DistanceTransportCost_Label {
            get {
                return ResourceManager.GetString("EntityTypes.DistanceTransportCost.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Driver_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Driver.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_DuplicationTracking_Label {
            get {
                return ResourceManager.GetString("EntityTypes.DuplicationTracking.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_DynaSync_Label {
            get {
                return ResourceManager.GetString("EntityTypes.DynaSync.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Estimate_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Estimate.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_EstimateDetail_Label {
            get {
                return ResourceManager.GetString("EntityTypes.EstimateDetail.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_EstimateStructure_Label {
            get {
                return ResourceManager.GetString("EntityTypes.EstimateStructure.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_EstimateStructureDetail_Label {
            get {
                return ResourceManager.GetString("EntityTypes.EstimateStructureDetail.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ExchangeRate_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ExchangeRate.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FefcoBox_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FefcoBox.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FefcoBoxExpression_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FefcoBoxExpression.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FefcoBoxFluteDefinitionAdjustment_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FefcoBoxFluteDefinitionAdjustment.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Final_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Final.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FinalDetail_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FinalDetail.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Finishing_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Finishing.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FluteDefinition_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FluteDefinition.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FluteMachineCatalog_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FluteMachineCatalog.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FluteMachineCatalogCost_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FluteMachineCatalogCost.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FluteRecipe_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FluteRecipe.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FluteRecipeRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FluteRecipeRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FluteTransportCost_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FluteTransportCost.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_FluteTransportCostDistance_Label {
            get {
                return ResourceManager.GetString("EntityTypes.FluteTransportCostDistance.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_HourlyMachineCatalogCost_Label {
            get {
                return ResourceManager.GetString("EntityTypes.HourlyMachineCatalogCost.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_HourlyMachineFinalCost_Label {
            get {
                return ResourceManager.GetString("EntityTypes.HourlyMachineFinalCost.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Intervention_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Intervention.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_InterventionCheckList_Label {
            get {
                return ResourceManager.GetString("EntityTypes.InterventionCheckList.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_InterventionCheckListRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.InterventionCheckListRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_InterventionRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.InterventionRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Iter_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Iter.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_IterField_Label {
            get {
                return ResourceManager.GetString("EntityTypes.IterField.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_IterFieldDefinition_Label {
            get {
                return ResourceManager.GetString("EntityTypes.IterFieldDefinition.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_IterType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.IterType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Lock_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Lock.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Log_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Log.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_LotMachineWaste_Label {
            get {
                return ResourceManager.GetString("EntityTypes.LotMachineWaste.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Machine_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Machine.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MachineAdjustment_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MachineAdjustment.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MachineCatalog_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MachineCatalog.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MachineMaterial_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MachineMaterial.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MachineProcessing_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MachineProcessing.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MachineProcessingsAndSizes_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MachineProcessingsAndSizes.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MachineProcessingsCodes_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MachineProcessingsCodes.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MachineReading_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MachineReading.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MachineSection_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MachineSection.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Material_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Material.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MeasureUnit_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Menu_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Menu.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MenuItem_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MenuItem.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MenuItemTableApplicationFunctionality_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MenuItemTableApplicationFunctionality.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MenuType_Blue_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MenuType.Blue.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MenuType_Grey_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MenuType.Grey.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MenuType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MenuType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MinimumMargin_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MinimumMargin.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Mission_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Mission.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MonthlyValue_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MonthlyValue.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MultiBom_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MultiBom.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_MultiBomComponent_Label {
            get {
                return ResourceManager.GetString("EntityTypes.MultiBomComponent.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Note_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Note.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_NoteUsage_Label {
            get {
                return ResourceManager.GetString("EntityTypes.NoteUsage.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_NoteUsageLinkingRule_Label {
            get {
                return ResourceManager.GetString("EntityTypes.NoteUsageLinkingRule.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Order_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Order.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Pallet_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Pallet.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PalletMovement_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PalletMovement.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PalletType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PalletType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PalletTypeDetail_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PalletTypeDetail.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PaperAdditionalCost_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PaperAdditionalCost.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PaperTechnicalData_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PaperTechnicalData.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PaperType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PaperType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PaperTypeCatalog_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PaperTypeCatalog.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PaperTypeProductRange_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PaperTypeProductRange.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PaymentMethod_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PaymentMethod.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PdfTemplate_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PdfTemplate.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Permission_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Permission.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Plant_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Plant.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Problem_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Problem.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Product_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Product.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductCategory_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductCategory.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductCustomerReference_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductCustomerReference.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductGroup_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductGroup.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductGroupProductCategory_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductGroupProductCategory.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductionOrderRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductionOrderRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductionOrderRowRouting_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductionOrderRowRouting.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductionOrderRowRoutingCombinationStatus_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductionOrderRowRoutingCombinationStatus.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductionOrderRowRoutingMaterial_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductionOrderRowRoutingMaterial.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductionOrderRowRoutingStatus_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductionOrderRowRoutingStatus.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductionToleranceRule_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductionToleranceRule.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductSheetDetail_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductSheetDetail.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductSheetDetailScoreType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductSheetDetailScoreType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductStatus_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductStatus.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductSupplierReference_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductSupplierReference.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductTechnicalData_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductTechnicalData.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductTransaction_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductTransaction.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductTransactionRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductTransactionRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProductTransactionRowPallet_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProductTransactionRowPallet.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Project_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Project.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProjectResult_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProjectResult.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProjectRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProjectRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProjectRowActualDuration_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProjectRowActualDuration.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProjectRowChoice_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProjectRowChoice.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProjectRowHierarchy_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProjectRowHierarchy.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_ProjectStatus_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ProjectStatus.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_Province_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Province.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseCatalog_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseCatalog.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseCatalogRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseCatalogRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseContract_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseContract.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseContractRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseContractRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseOrder_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseOrder.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseOrderReason_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseOrderReason.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseOrderReasonTransactionType_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseOrderReasonTransactionType.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseOrderRow_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseOrderRow.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseOrderRowReminder_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseOrderRowReminder.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseQuality_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseQuality.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseQuote_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseQuote.Label", resourceCulture);
            }
        }
        
        internal static string EntityTypes_PurchaseRequest_Label {
            get {
                return ResourceManager.GetString("EntityTypes.PurchaseRequest.Label", resourceCulture);
            }
        }
    }
}
