namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string Entities_Product_Properties_ConversionRate_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ConversionRate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_CustomerReference_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.CustomerReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_Declaration_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.Declaration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_DeclarationType_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.DeclarationType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_DenyCodeEditWhenUsed_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.DenyCodeEditWhenUsed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_Description_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.Description.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_Description2_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.Description2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_Description3_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.Description3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ExternalCode_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ExternalCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_Family_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.Family.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_FatherQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.FatherQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_FinishedGoodPurchaseCost_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.FinishedGoodPurchaseCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_Grammage_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.Grammage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_LastPalletQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.LastPalletQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_LinkedProductDescription_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.LinkedProductDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_LinkedProductDescription2_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.LinkedProductDescription2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_LinkedProductDescription3_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.LinkedProductDescription3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_LocationCode_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.LocationCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_LocationDescription_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.LocationDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_MainMeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.MainMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_MinimumStock_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.MinimumStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_NetPurchaseCost_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.NetPurchaseCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_NetPurchaseSubcontractorWorkCost_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.NetPurchaseSubcontractorWorkCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_OptimalProductionQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.OptimalProductionQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_PalletQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.PalletQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_PalletType_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.PalletType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_PalletTypeCode_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.PalletTypeCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_PalletTypeDescription_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.PalletTypeDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_Product_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.Product.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ProductCategory_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ProductCategory.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ProductCategoryCode_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ProductCategoryCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ProductDescription_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ProductDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ProductDescription2_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ProductDescription2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ProductDescription3_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ProductDescription3.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ProductGroup_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ProductGroup.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ProductGroupCode_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ProductGroupCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_PurchaseCost_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.PurchaseCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_Quality_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.Quality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_RecyclingCode_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.RecyclingCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ReOrderQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ReOrderQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_SecondaryMeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.SecondaryMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ShortAlternativeMeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ShortAlternativeMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ShortInvoiceMeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ShortInvoiceMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ShortMainMeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ShortMainMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ShortSecondaryMeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ShortSecondaryMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_ShouldNotifyOrderInsertion_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.ShouldNotifyOrderInsertion.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_StandardPrice_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.StandardPrice.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_StandardPriceA_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.StandardPriceA.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_StandardPriceB_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.StandardPriceB.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_StandardPriceC_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.StandardPriceC.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_StandardPriceD_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.StandardPriceD.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_Status_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.Status.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_StereoDefinition_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.StereoDefinition.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_StereoDefinition_SelectType_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.StereoDefinition.SelectType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_StereoInkGrams_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.StereoInkGrams.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_StereoPrintArea_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.StereoPrintArea.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_Supplier_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.Supplier.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_SupplierReference_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.SupplierReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_SupplingDays_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.SupplingDays.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Product_Properties_TotalSubcontractorWorkCost_Label {
            get {
                return ResourceManager.GetString("Entities.Product.Properties.TotalSubcontractorWorkCost.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductCategory_Properties_CustomsTariffCode_Label {
            get {
                return ResourceManager.GetString("Entities.ProductCategory.Properties.CustomsTariffCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductCategory_Properties_FixCostM2_Label {
            get {
                return ResourceManager.GetString("Entities.ProductCategory.Properties.FixCostM2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductCategory_Properties_FixCostUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductCategory.Properties.FixCostUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductCategory_Properties_IsThirdParty_Label {
            get {
                return ResourceManager.GetString("Entities.ProductCategory.Properties.IsThirdParty.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductCategory_Properties_PurchaseCounterpart_Label {
            get {
                return ResourceManager.GetString("Entities.ProductCategory.Properties.PurchaseCounterpart.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductCategory_Properties_SaleCounterpart_Label {
            get {
                return ResourceManager.GetString("Entities.ProductCategory.Properties.SaleCounterpart.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductCategory_Properties_ThirdPartyCounterpart_Label {
            get {
                return ResourceManager.GetString("Entities.ProductCategory.Properties.ThirdPartyCounterpart.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductCustomerReference_ProductCode_Label {
            get {
                return ResourceManager.GetString("Entities.ProductCustomerReference.ProductCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductEdit_ManageCatalogs_Label {
            get {
                return ResourceManager.GetString("Entities.ProductEdit.ManageCatalogs.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_BlockZeroQuantityOnProductTransactions_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.BlockZeroQuantityOnProductTransactions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_EnableOrderStatusUnloads_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.EnableOrderStatusUnloads.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_AlternativeMeasureUnit_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.AlternativeMeasureUnit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_CharacterizedDryWastePercent_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.CharacterizedDryWastePercent.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_DecimalsNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.DecimalsNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_ExcludeFromInventory_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.ExcludeFromInventory.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_ExpirationTime_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.ExpirationTime.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_IsCQNeeded_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.IsCQNeeded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_IsExternalLabelPrinting_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.IsExternalLabelPrinting.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_IsLabelRequired_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.IsLabelRequired.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_IsSupplierLotNeeded_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.IsSupplierLotNeeded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_IsUdcHandled_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.IsUdcHandled.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_Material_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.Material.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_OriginalDryWastePercent_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.OriginalDryWastePercent.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_PriceDecimalsNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.PriceDecimalsNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_ProductGroupsValueTypes_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.ProductGroupsValueTypes.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_ProductType_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.ProductType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_RequirementManagement_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.RequirementManagement.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_ReturnedDryWastePercent_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.ReturnedDryWastePercent.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductGroup_Properties_Treatment_Label {
            get {
                return ResourceManager.GetString("Entities.ProductGroup.Properties.Treatment.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionManager_Properties_OnlyClosedProductionOrderRows_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionManager.Properties.OnlyClosedProductionOrderRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionManager_Properties_OnlyClosedSalesOrderRows_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionManager.Properties.OnlyClosedSalesOrderRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionManager_Properties_OnlyOpenRows_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionManager.Properties.OnlyOpenRows.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrder_Properties_LastProduction_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrder.Properties.LastProduction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrder_Properties_LastProductionDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrder.Properties.LastProductionDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_ExpectedProduction_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.ExpectedProduction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_ExpectedProductionDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.ExpectedProductionDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_ProductionDateFrom_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.ProductionDateFrom.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_ProductionDateTo_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.ProductionDateTo.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ActualQuality_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ActualQuality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ActualSheetQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ActualSheetQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ArrivedFromSubcontractor_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ArrivedFromSubcontractor.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_BomAttachments_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.BomAttachments.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_CloseMessage_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.CloseMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_CreatedOrder_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.CreatedOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_CustomerReference_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.CustomerReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_DecreaseProductionDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.DecreaseProductionDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_DepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.DepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_DepositsStockM2_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.DepositsStockM2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ExternalDepositStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ExternalDepositStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ExternalDepositStockMQ_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ExternalDepositStockMQ.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ExternalProducedAmount_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ExternalProducedAmount.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ExternalProducedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ExternalProducedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_GhostProduction_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.GhostProduction.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_IncreaseProductionDate_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.IncreaseProductionDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_InternalDepositStock_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.InternalDepositStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_InternalDepositStockMQ_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.InternalDepositStockMQ.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_JobFullName_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.JobFullName.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_JobReservationProduct_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.JobReservationProduct.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_JobReservationProductCode_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.JobReservationProductCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_JobReservationProductDescription_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.JobReservationProductDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_JobReservationQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.JobReservationQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_MaximumOverrun_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.MaximumOverrun.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_MaxLinearMetersExceeded_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.MaxLinearMetersExceeded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_MinimumOverrun_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.MinimumOverrun.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_MinLinearMetersNotExceeded_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.MinLinearMetersNotExceeded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OnStockQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OnStockQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OnStockValue_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OnStockValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OnStockValueDecreased_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OnStockValueDecreased.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OpenMessage_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OpenMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OptimalSheetQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OptimalSheetQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OrderAvailabilityControl_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OrderAvailabilityControl.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OrderDocumentNumber_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OrderDocumentNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OrderedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OrderedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OrderedQuantityGrammage_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OrderedQuantityGrammage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OrderedSheets_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OrderedSheets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_OrderOutput_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.OrderOutput.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_Output_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.Output.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_PalletsCountPrevision_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.PalletsCountPrevision.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_Price_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.Price.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProdMat_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProdMat.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProducedPallets_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProducedPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProducedQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProducedQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProducedSheets_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProducedSheets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProducedSheetsM2_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProducedSheetsM2.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_Product_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.Product.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ProductionOrderRow_Properties_ProductDimensions_Label {
            get {
                return ResourceManager.GetString("Entities.ProductionOrderRow.Properties.ProductDimensions.Label", resourceCulture);
            }
        }
    }
}
