namespace ERP.Core.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        internal static string Entities_ProductionOrderRow_Properties_ProductFullName_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductFullName.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductionConditions_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductionConditions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductionDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductionDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductionDocumentNumbers_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductionDocumentNumbers.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductionEnd_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductionEnd.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductionOrderRowRoutingsMode_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductionOrderRowRoutingsMode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductionQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductionQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductionStart_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductionStart.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductionStartDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductionStartDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductionStartFrom_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductionStartFrom.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductionStartTo_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductionStartTo.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductsFound_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductsFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_PurchaseInvoicePrice_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.PurchaseInvoicePrice.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_PurchasePrice_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.PurchasePrice.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_QualityDepositStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.QualityDepositStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_QualityDepositStockMQ_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.QualityDepositStockMQ.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_QualityFullName_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.QualityFullName.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_Quantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.Quantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_RawMaterialPurchaseOrders_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.RawMaterialPurchaseOrders.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ReceivedRawMaterial_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ReceivedRawMaterial.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ReloadRow_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ReloadRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_RequirementQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.RequirementQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_Returned_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.Returned.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ReturnedFromCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ReturnedFromCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ReturnedNotWorked_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ReturnedNotWorked.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_SalesPrice_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.SalesPrice.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_SaveRow_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.SaveRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_SheetsAmount_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.SheetsAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_SheetSize_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.SheetSize.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ShippedToCustomerDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ShippedToCustomerDeposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ShippedToDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ShippedToDeposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ShippedToSubcontractor_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ShippedToSubcontractor.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ShippingQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ShippingQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ShouldSyncDelay_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ShouldSyncDelay.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ShouldSyncFalse_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ShouldSyncFalse.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ShouldSyncTrue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ShouldSyncTrue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ShowOnlyClosed_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ShowOnlyClosed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ShowOnlyOpen_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ShowOnlyOpen.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_StocksReportExternalDepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.StocksReportExternalDepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_StocksReportInternalDepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.StocksReportInternalDepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_StocksReportProducedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.StocksReportProducedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_StocksReportQualityDepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.StocksReportQualityDepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_StocksReportShippingQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.StocksReportShippingQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_StocksReportSubContractorDepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.StocksReportSubContractorDepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_SubContractorDepositStockMQ_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.SubContractorDepositStockMQ.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_SubcontractorLoadQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.SubcontractorLoadQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_SubcontractorUnloadQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.SubcontractorUnloadQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_Waste_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.Waste.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowProductsPicker_Properties_BomProducts_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowProductsPicker.Properties.BomProducts.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowProductsPicker_Properties_ExternalMaterials_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowProductsPicker.Properties.ExternalMaterials.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowProductsPicker_Properties_OtherBomProducts_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowProductsPicker.Properties.OtherBomProducts.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowProductsPicker_Title_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowProductsPicker.Title.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowReport_Properties_Overproduced_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowReport.Properties.Overproduced.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowReport_Properties_ShowOnlyOverproduced_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowReport.Properties.ShowOnlyOverproduced.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRouting_Properties_SheetsPerStack_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRouting.Properties.SheetsPerStack.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRouting_Properties_StacksPerPallet_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRouting.Properties.StacksPerPallet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_BundlesPerLayer_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.BundlesPerLayer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_IsPalletStrapped_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.IsPalletStrapped.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_IsPalletWrapped_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.IsPalletWrapped.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_LayersPerPallet_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.LayersPerPallet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_NumberIn_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.NumberIn.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_NumberOut_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.NumberOut.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_Palletization_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.Palletization.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_PalletTypeId_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.PalletTypeId.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_ProductGroupIn_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.ProductGroupIn.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_ProductGroupOut_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.ProductGroupOut.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_ProductionOrderRowRoutingColors_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.ProductionOrderRowRoutingColors.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_ProductionOrderRowRoutingMaterials_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.ProductionOrderRowRoutingMaterials.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_QuantityPerPallet_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.QuantityPerPallet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_QuantyPerBundle_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.QuantyPerBundle.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_UdcPerPallet_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.UdcPerPallet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutings_Properties_VerticalBundlesPerPallet_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutings.Properties.VerticalBundlesPerPallet.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_GoodQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.GoodQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_NetRunTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.NetRunTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_NetSetUpTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.NetSetUpTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ProducedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ProducedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ProducedQuantityKG_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ProducedQuantityKG.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ProducedQuantityMQ_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ProducedQuantityMQ.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ProductionDataEndTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ProductionDataEndTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ProductionDuration_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ProductionDuration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ProductionTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ProductionTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_RouteValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.RouteValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_RunTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.RunTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_RunWasteQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.RunWasteQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ScheduledDuration_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ScheduledDuration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ScheduledQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ScheduledQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ScheduledTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ScheduledTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ScheduleStatus_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ScheduleStatus.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_Sequence_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.Sequence.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_SetUpTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.SetUpTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_SetUpWasteQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.SetUpWasteQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_StartRunTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.StartRunTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_StartSetUpTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.StartSetUpTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatus_Properties_ToProduceQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatus.Properties.ToProduceQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRowRoutingStatusReport_Properties_ChildProductionOrderEndTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatusReport.Properties.ChildProductionOrderEndTime.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowRoutingStatusReport_Properties_ChildProductionOrderQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatusReport.Properties.ChildProductionOrderQuantity.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowRoutingStatusReport_Properties_ChildProductionOrderStartTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatusReport.Properties.ChildProductionOrderStartTime.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowRoutingStatusReport_Properties_ChildProductionOrderTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatusReport.Properties.ChildProductionOrderTime.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowRoutingStatusReport_Properties_ProductionOrderEndTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatusReport.Properties.ProductionOrderEndTime.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowRoutingStatusReport_Properties_ProductionOrderQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatusReport.Properties.ProductionOrderQuantity.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowRoutingStatusReport_Properties_ProductionOrderStartTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatusReport.Properties.ProductionOrderStartTime.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowRoutingStatusReport_Properties_ProductionOrderTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatusReport.Properties.ProductionOrderTime.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowRoutingStatusReport_Properties_SchedulingOrderDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowRoutingStatusReport.Properties.SchedulingOrderDate.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRows_Properties_BlockedByPlanning_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRows.Properties.BlockedByPlanning.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRows_Properties_IsStockOrder_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRows.Properties.IsStockOrder.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsAdvancedStocksReport_Properties_ShouldSeeOnlyJobsOnStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsAdvancedStocksReport.Properties.ShouldSeeOnlyJobsOnStock.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute1Code_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute1Code.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute1Cost_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute1Cost.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute1GrossKg_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute1GrossKg.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute1NetKg_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute1NetKg.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute2Code_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute2Code.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute2Cost_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute2Cost.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute2GrossKg_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute2GrossKg.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute2NetKg_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute2NetKg.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute3Code_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute3Code.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute3Cost_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute3Cost.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute3GrossKg_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute3GrossKg.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFlute3NetKg_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFlute3NetKg.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrFluteDefinitionCode_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrFluteDefinitionCode.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrInnerliner1Code_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrInnerliner1Code.Label", resourceCulture);
            }
        }
        internal static string Entities_ProductionOrderRowsPaperFinalReport_Properties_DrCorrInnerliner1Cost_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRowsPaperFinalReport.Properties.DrCorrInnerliner1Cost.Label", resourceCulture);
            }
        }
    }
}
