namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string Entities_RequirementsFilter_OnlyRawMaterial_Label {
            get {
                return ResourceManager.GetString("Entities.RequirementsFilter.OnlyRawMaterial.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReservationRow_Properties_Reservation_Label {
            get {
                return ResourceManager.GetString("Entities.ReservationRow.Properties.Reservation.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReservationRow_Properties_StockAlternativeQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ReservationRow.Properties.StockAlternativeQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReservationRow_Properties_StockMainQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.ReservationRow.Properties.StockMainQuantity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_Closing_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.Closing.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_CreatedDocument_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.CreatedDocument.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_CreatedTransfer_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.CreatedTransfer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_CreateTransfer_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.CreateTransfer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_CreditNoteReason_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.CreditNoteReason.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_CreditNoteRequest_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.CreditNoteRequest.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_DeletedDocument_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.DeletedDocument.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_DestroyingNotOkPallets_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.DestroyingNotOkPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_DownloadingPallets_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.DownloadingPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_Ended_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.Ended.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_GeneratingDocuments_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.GeneratingDocuments.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_Informations_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.Informations.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_NotUdcHandled_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.NotUdcHandled.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_PrintingLabels_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.PrintingLabels.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_PrintingLabelsEnd_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.PrintingLabelsEnd.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_PrintingLabelsFail_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.PrintingLabelsFail.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_PrintLabels_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.PrintLabels.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_RegenerateLabels_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.RegenerateLabels.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_RequestedCreditNote_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.RequestedCreditNote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_RequestingCreditNote_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.RequestingCreditNote.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_ToDiscard_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.ToDiscard.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_ToKeep_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.ToKeep.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_TransferingOkPallets_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.TransferingOkPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_TransferingPallets_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.TransferingPallets.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnManager_Properties_UpdatedDocument_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnManager.Properties.UpdatedDocument.Label", resourceCulture);
            }
        }
        
        internal static string Entities_ReturnReasons_Properties_ReturnReason_Label {
            get {
                return ResourceManager.GetString("Entities.ReturnReasons.Properties.ReturnReason.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Role_Properties_LoginType_Label {
            get {
                return ResourceManager.GetString("Entities.Role.Properties.LoginType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Roles_Properties_RoleName_Label {
            get {
                return ResourceManager.GetString("Entities.Roles.Properties.RoleName.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Routing_Properties_BomsPrefix_Label {
            get {
                return ResourceManager.GetString("Entities.Routing.Properties.BomsPrefix.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_CancelUnload_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.CancelUnload.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_ConsumptionClosed_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.ConsumptionClosed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_DifferentDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.DifferentDeposit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_Filter_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.Filter.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_HasLaterMovements_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.HasLaterMovements.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_InsertSscc_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.InsertSscc.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_InsertSsccToSplit_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.InsertSsccToSplit.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_InsertSsccToUnload_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.InsertSsccToUnload.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_InvalidSscc_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.InvalidSscc.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_MutlipleSsccFound_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.MutlipleSsccFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_PalletDeleted_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.PalletDeleted.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_PalletUnloaded_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.PalletUnloaded.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_PartialUnload {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.PartialUnload", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_PlannedDate_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.PlannedDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_SelectProductTransactionRow_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.SelectProductTransactionRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_SplitCancelled_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.SplitCancelled.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_SplitSscc_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.SplitSscc.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_SsccFound_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.SsccFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_SsccNotFound_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.SsccNotFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_UnloadSscc_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.UnloadSscc.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_WrongProduct_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.WrongProduct.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsage_Properties_WrongProductionOrderRow_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsage.Properties.WrongProductionOrderRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_RowMaterialUsages_Properties_ShortExternalReferences_Label {
            get {
                return ResourceManager.GetString("Entities.RowMaterialUsages.Properties.ShortExternalReferences.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Rules_Properties_Role_Label {
            get {
                return ResourceManager.GetString("Entities.Rules.Properties.Role.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesAgent_Properties_Code_Label {
            get {
                return ResourceManager.GetString("Entities.SalesAgent.Properties.Code.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesAgent_Properties_Description_Label {
            get {
                return ResourceManager.GetString("Entities.SalesAgent.Properties.Description.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesAgent_Properties_EffectiveDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesAgent.Properties.EffectiveDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesAgent_Properties_ExpirationDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesAgent.Properties.ExpirationDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesAgent_Properties_SalesAgentCommissionRule_Label {
            get {
                return ResourceManager.GetString("Entities.SalesAgent.Properties.SalesAgentCommissionRule.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesAgent_Properties_SalesAgentCommissionRuleOverride_Label {
            get {
                return ResourceManager.GetString("Entities.SalesAgent.Properties.SalesAgentCommissionRuleOverride.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesAgent_Properties_SalesAgentCommissionRuleSum_Label {
            get {
                return ResourceManager.GetString("Entities.SalesAgent.Properties.SalesAgentCommissionRuleSum.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesAgentComissionAdjustment_Properties_AddAdjustment_Label {
            get {
                return ResourceManager.GetString("Entities.SalesAgentComissionAdjustment.Properties.AddAdjustment.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesAgentCommissionAdjustment_Properties_Adjustments_Label {
            get {
                return ResourceManager.GetString("Entities.SalesAgentCommissionAdjustment.Properties.Adjustments.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalog_Properties_EffectiveDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalog.Properties.EffectiveDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalog_Properties_ExpirationDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalog.Properties.ExpirationDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalog_Properties_FilterByCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalog.Properties.FilterByCustomer.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalog_Properties_ImportedData_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalog.Properties.ImportedData.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalog_Properties_ShowActives_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalog.Properties.ShowActives.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalog_Properties_ShowExpired_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalog.Properties.ShowExpired.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalog_Properties_ShowFuturePrices_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalog.Properties.ShowFuturePrices.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalog_Properties_ShowGeneric_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalog.Properties.ShowGeneric.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalog_Properties_ShowOutOfScale_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalog.Properties.ShowOutOfScale.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Properties_CreateSalesCatalogRow_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.CreateSalesCatalogRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Properties_NotRenewed_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.NotRenewed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Properties_Renewed_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.Renewed.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Properties_SalesCatalog_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.SalesCatalog.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Properties_SalesCatalogCreated_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.SalesCatalogCreated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Properties_SalesCatalogNotCreated_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.SalesCatalogNotCreated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Properties_SalesCatalogNotUpdated_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.SalesCatalogNotUpdated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Properties_SalesCatalogUpdated_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.SalesCatalogUpdated.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Properties_ShowWithoutRenewal_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.ShowWithoutRenewal.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Properties_ShowWithRenewal_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Properties.ShowWithRenewal.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRow_Validators_AlreadyExistSalesCatalog_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRow.Validators.AlreadyExistSalesCatalog.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRowLot_Properties_M2Price_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRowLot.Properties.M2Price.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRowLot_Properties_SalesCatalogRow_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRowLot.Properties.SalesCatalogRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_ExportWindow_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.ExportWindow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_Import_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.Import.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_ImportErrors_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.ImportErrors.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_ImportWindow_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.ImportWindow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_LoadSalesCatalogRowsFromUnderlyingList_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.LoadSalesCatalogRowsFromUnderlyingList.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_MissingPriceInImport_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.MissingPriceInImport.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_MissingProducts_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.MissingProducts.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_MissingProductsInImport_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.MissingProductsInImport.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_MissingQuantityOnMultipleRowsSalesCatalogImport_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.MissingQuantityOnMultipleRowsSalesCatalogImport.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_NotInJalvoVik_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.NotInJalvoVik.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRows_SuccessfulImport_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRows.SuccessfulImport.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesCatalogRowUpdates_Label {
            get {
                return ResourceManager.GetString("Entities.SalesCatalogRowUpdates.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_AddDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.AddDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_Contract_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.Contract.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_ContractDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.ContractDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_ContractFound_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.ContractFound.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_ContractFoundMessage_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.ContractFoundMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_ContractRowExpirationDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.ContractRowExpirationDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_ContractRowNumber_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.ContractRowNumber.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_CustomerProductionOrder_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.CustomerProductionOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_CustomerReference_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.CustomerReference.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_CustomerReferenceDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.CustomerReferenceDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_CustomerReferenceRow_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.CustomerReferenceRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_DeliveryMode_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.DeliveryMode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_DeliveryModeCode_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.DeliveryModeCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_DeliveryModeDescription_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.DeliveryModeDescription.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_FirstDeliveryMode_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.FirstDeliveryMode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_ProductionOrder_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.ProductionOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_ProductionOrderRow_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.ProductionOrderRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_SellOrderRow_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.SellOrderRow.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrder_Properties_UpdateShippingDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrder.Properties.UpdateShippingDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_AdvanceInvoiceOnOrder_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.AdvanceInvoiceOnOrder.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_AdvanceInvoicePercentage_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.AdvanceInvoicePercentage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_CloseMessage_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.CloseMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_DeliveryConditions_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.DeliveryConditions.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_DestinationCity_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.DestinationCity.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_DestinationCode_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.DestinationCode.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_DestinationName1_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.DestinationName1.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_Discounts_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.Discounts.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_ExternalDepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.ExternalDepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_FinalPrice_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.FinalPrice.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_FirstNotReferencedShippingAddress_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.FirstNotReferencedShippingAddress.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_FirstNotReferencedShippingDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.FirstNotReferencedShippingDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_FirstOutboundDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.FirstOutboundDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_FirstShippingDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.FirstShippingDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_InternalDepositsStock_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.InternalDepositsStock.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_InvoiceType_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.InvoiceType.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_LastOutboundDate_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.LastOutboundDate.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_LongPrice_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.LongPrice.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_Marginality_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.Marginality.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_MarginalityValue_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.MarginalityValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_OpenMessage_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.OpenMessage.Label", resourceCulture);
            }
        }
        
        internal static string Entities_SalesOrderRow_Properties_Price_Label {
            get {
                return ResourceManager.GetString("Entities.SalesOrderRow.Properties.Price.Label", resourceCulture);
            }
        }
    }
}
