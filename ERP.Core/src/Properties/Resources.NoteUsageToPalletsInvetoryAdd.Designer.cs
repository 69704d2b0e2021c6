namespace ERP.Core.Properties {
    
    
    internal partial class Resources {

        internal static string Entities_NoteUsage_Properties_CommentType_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.CommentType.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_IsLog_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.IsLog.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_IsPrintable_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.IsPrintable.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_ShouldShowPopup_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.ShouldShowPopup.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_ShowInConversionScheduling_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.ShowInConversionScheduling.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_ShowInConversionTerminal_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.ShowInConversionTerminal.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_ShowInCorrugatorScheduling_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.ShowInCorrugatorScheduling.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_ShowInCorrugatorTerminal_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.ShowInCorrugatorTerminal.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_ShowInMaterialPreparation_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.ShowInMaterialPreparation.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_ShowInShippingScheduling_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.ShowInShippingScheduling.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_ShowInShopFloorTerminal_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.ShowInShopFloorTerminal.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsage_Properties_ShowOnPalletLabel_Label {
            get {
                return ResourceManager.GetString("Entities.NoteUsage.Properties.ShowOnPalletLabel.Label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsageLinkingRule_Properties_NotificationType_label {
            get {
                return ResourceManager.GetString("Entities.NoteUsageLinkingRule.Properties.NotificationType.label", resourceCulture);
            }
        }

        internal static string Entities_NoteUsageLinkingRule_Properties_ShouldNotify_label {
            get {
                return ResourceManager.GetString("Entities.NoteUsageLinkingRule.Properties.ShouldNotify.label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_Articles_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.Articles.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ChooseProduct_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ChooseProduct.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ConfirmNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ConfirmNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ConfirmPrintDateTime_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ConfirmPrintDateTime.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ContractRow_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ContractRow.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_CustomerOrderReference_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.CustomerOrderReference.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_CustomerReference_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.CustomerReference.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_CustomerReferenceDate_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.CustomerReferenceDate.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_CustomerReferences_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.CustomerReferences.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_DocumentNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.DocumentNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_FirstProduct_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.FirstProduct.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_FirstProductCode_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.FirstProductCode.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_Header_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.Header.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_HeaderCustomerReference_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.HeaderCustomerReference.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_JobDate_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.JobDate.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_JobNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.JobNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ManufacturingRouting_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ManufacturingRouting.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_OnlyConfirmationNotPrinted_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.OnlyConfirmationNotPrinted.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_OnlyShow_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.OnlyShow.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_OrderCustomerRowReference_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.OrderCustomerRowReference.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_OrderDetails_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.OrderDetails.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_OrderRow_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.OrderRow.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_Payment_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.Payment.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_PlanningDate_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.PlanningDate.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ProductCustomerReference_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ProductCustomerReference.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ProductCustomerReferenceFenlelio_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ProductCustomerReferenceFenlelio.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ProductionDate_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ProductionDate.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_Qt_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.Qt.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_Sheet_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.Sheet.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_SheetLenght_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.SheetLenght.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_SheetWidth_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.SheetWidth.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ShippingArrangement_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ShippingArrangement.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_Show_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.Show.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ShowBagOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ShowBagOrders.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ShowBoxOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ShowBoxOrders.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ShowRollCutOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ShowRollCutOrders.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_ShowSheetsOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.ShowSheetsOrders.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Properties_Support_Label {
            get {
                return ResourceManager.GetString("Entities.Order.Properties.Support.Label", resourceCulture);
            }
        }

        internal static string Entities_Order_Warnings_MinimumStock {
            get {
                return ResourceManager.GetString("Entities.Order.Warnings.MinimumStock", resourceCulture);
            }
        }

        internal static string Entities_Order_Warnings_OverBomMinimumQuantity_Text {
            get {
                return ResourceManager.GetString("Entities.Order.Warnings.OverBomMinimumQuantity.Text", resourceCulture);
            }
        }

        internal static string Entities_OrderConfirmation_Properties_EmittedConfirmationFoundAlert_Label {
            get {
                return ResourceManager.GetString("Entities.OrderConfirmation.Properties.EmittedConfirmationFoundAlert.Label", resourceCulture);
            }
        }

        internal static string Entities_OrderRows_Filter_ShowOnlyInQualityStock_Label {
            get {
                return ResourceManager.GetString("Entities.OrderRows.Filter.ShowOnlyInQualityStock.Label", resourceCulture);
            }
        }

        internal static string Entities_OrderRows_Filter_ShowOnlyInStock_Label {
            get {
                return ResourceManager.GetString("Entities.OrderRows.Filter.ShowOnlyInStock.Label", resourceCulture);
            }
        }

        internal static string Entities_OrderRows_Properties_RawMaterialStock_Label {
            get {
                return ResourceManager.GetString("Entities.OrderRows.Properties.RawMaterialStock.Label", resourceCulture);
            }
        }

        internal static string Entities_OrderRows_Properties_SemiFinishedPiecesStock_Label {
            get {
                return ResourceManager.GetString("Entities.OrderRows.Properties.SemiFinishedPiecesStock.Label", resourceCulture);
            }
        }

        internal static string Entities_OrderRows_Properties_SemiFinishedSheetsStock_Label {
            get {
                return ResourceManager.GetString("Entities.OrderRows.Properties.SemiFinishedSheetsStock.Label", resourceCulture);
            }
        }

        internal static string Entities_OrderRowsFilter_ProductionOrderRowRoutingsMode_Label {
            get {
                return ResourceManager.GetString("Entities.OrderRowsFilter.ProductionOrderRowRoutingsMode.Label", resourceCulture);
            }
        }

        internal static string Entities_OrderRowsViewList_Properties_EstimatedTransportCost_Label {
            get {
                return ResourceManager.GetString("Entities.OrderRowsViewList.Properties.EstimatedTransportCost.Label", resourceCulture);
            }
        }

        internal static string Entities_OrderRowView_Properties_ShippedToCustomerDeposit_Label {
            get {
                return ResourceManager.GetString("Entities.OrderRowView.Properties.ShippedToCustomerDeposit.Label", resourceCulture);
            }
        }

        internal static string Entities_Orders_CreatedBy_Label {
            get {
                return ResourceManager.GetString("Entities.Orders.CreatedBy.Label", resourceCulture);
            }
        }

        internal static string Entities_Orders_Properties_ShowOnlyShouldNotSync_Label {
            get {
                return ResourceManager.GetString("Entities.Orders.Properties.ShowOnlyShouldNotSync.Label", resourceCulture);
            }
        }

        internal static string Entities_Orders_Properties_ShowOnlyShouldSync_Label {
            get {
                return ResourceManager.GetString("Entities.Orders.Properties.ShowOnlyShouldSync.Label", resourceCulture);
            }
        }

        internal static string Entities_Orders_UpdatePrice_Label {
            get {
                return ResourceManager.GetString("Entities.Orders.UpdatePrice.Label", resourceCulture);
            }
        }

        internal static string Entities_OrdersFilter_OnlyBoxes_Label {
            get {
                return ResourceManager.GetString("Entities.OrdersFilter.OnlyBoxes.Label", resourceCulture);
            }
        }

        internal static string Entities_OrdersFilter_OnlySheets_Label {
            get {
                return ResourceManager.GetString("Entities.OrdersFilter.OnlySheets.Label", resourceCulture);
            }
        }

        internal static string Entities_OrdersFilter_SheetWidthMinMax_Label {
            get {
                return ResourceManager.GetString("Entities.OrdersFilter.SheetWidthMinMax.Label", resourceCulture);
            }
        }

        internal static string Entities_OrdersRequests_Properties_RequestDate {
            get {
                return ResourceManager.GetString("Entities.OrdersRequests.Properties.RequestDate", resourceCulture);
            }
        }

        internal static string Entities_OrdersRequests_Properties_RequestedBy {
            get {
                return ResourceManager.GetString("Entities.OrdersRequests.Properties.RequestedBy", resourceCulture);
            }
        }

        internal static string Entities_OutboundProductTransaction_Properties_DestinationCity_Label {
            get {
                return ResourceManager.GetString("Entities.OutboundProductTransaction.Properties.DestinationCity.Label", resourceCulture);
            }
        }

        internal static string Entities_OutboundProductTransactionRow_Properties_ShouldReopenPurchaseOrderRow {
            get {
                return ResourceManager.GetString("Entities.OutboundProductTransactionRow.Properties.ShouldReopenPurchaseOrderRow", resourceCulture);
            }
        }

        internal static string Entities_OutboundProductTransactionStateManagement_Properties_UpdateData_Label {
            get {
                return ResourceManager.GetString("Entities.OutboundProductTransactionStateManagement.Properties.UpdateData.Label", resourceCulture);
            }
        }

        internal static string Entities_OutboundProductTransactionStateManagement_Properties_UpdateDataAndUpload_Label {
            get {
                return ResourceManager.GetString("Entities.OutboundProductTransactionStateManagement.Properties.UpdateDataAndUpload.Label", resourceCulture);
            }
        }

        internal static string Entities_OutboundProductTransactionStatusManagement_Properties_ChangeStatus_Label {
            get {
                return ResourceManager.GetString("Entities.OutboundProductTransactionStatusManagement.Properties.ChangeStatus.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_ChildrenNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.ChildrenNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_ConfirmationDateTime_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.ConfirmationDateTime.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_DepositCode_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.DepositCode.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_DepositLocation_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.DepositLocation.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_FatherPallet_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.FatherPallet.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_FatherSscc_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.FatherSscc.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_FromSupplier_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.FromSupplier.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_HolderCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.HolderCustomer.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_HolderSupplier_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.HolderSupplier.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_InboundDocumentDate_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.InboundDocumentDate.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_InboundDocumentNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.InboundDocumentNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_InboundHolderCode_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.InboundHolderCode.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_InboundHolderName_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.InboundHolderName.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_InboundProductTransaction_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.InboundProductTransaction.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_InboundProductTransactionRow_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.InboundProductTransactionRow.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_InStock_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.InStock.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_InStockFrom_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.InStockFrom.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_InStockOn_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.InStockOn.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_InStockSince_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.InStockSince.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_Lm_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.Lm.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_NotInStock_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.NotInStock.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_OriginalQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.OriginalQuantity.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_OutboundDocumentDate_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.OutboundDocumentDate.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_OutboundDocumentNumber_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.OutboundDocumentNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_OutboundHolderCode_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.OutboundHolderCode.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_OutboundHolderName_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.OutboundHolderName.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_OutboundProductTransaction_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.OutboundProductTransaction.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_Printed_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.Printed.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_PrintRequested_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.PrintRequested.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_Product_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.Product.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_ProductDepositLocation_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.ProductDepositLocation.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_ProductionCustomerName_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.ProductionCustomerName.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_ProductionDateTime_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.ProductionDateTime.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_QualityControl_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.QualityControl.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_Quantity_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.Quantity.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_QuarantineGroup_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.QuarantineGroup.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_QuarantineType_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.QuarantineType.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_RelatedProductCodes_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.RelatedProductCodes.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_ShowFromCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.ShowFromCustomer.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_ShowFromSupplier_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.ShowFromSupplier.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_ShowNotSuspended_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.ShowNotSuspended.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_ShowSuspended_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.ShowSuspended.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_Sscc_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.Sscc.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_State_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.State.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_ToInvoiceQuantity_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.ToInvoiceQuantity.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_Unload_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.Unload.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_Unloaded_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.Unloaded.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallet_Properties_UnloadedDays_Label {
            get {
                return ResourceManager.GetString("Entities.Pallet.Properties.UnloadedDays.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletizationRules_Properties_LinesNumber_Label {
            get {
                return ResourceManager.GetString("Entities.PalletizationRules.Properties.LinesNumber.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletizationRules_Properties_RelationValue_Label {
            get {
                return ResourceManager.GetString("Entities.PalletizationRules.Properties.RelationValue.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletizationRules_Properties_SheetsPerStack_Label {
            get {
                return ResourceManager.GetString("Entities.PalletizationRules.Properties.SheetsPerStack.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletMovement_Properties_QuantityToThrowAway_Label {
            get {
                return ResourceManager.GetString("Entities.PalletMovement.Properties.QuantityToThrowAway.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletMovement_TransactionTypeWithoutRules_Label {
            get {
                return ResourceManager.GetString("Entities.PalletMovement.TransactionTypeWithoutRules.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletMovements_MissingDestination_Label {
            get {
                return ResourceManager.GetString("Entities.PalletMovements.MissingDestination.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletMovements_OpenPalletMovement_Label {
            get {
                return ResourceManager.GetString("Entities.PalletMovements.OpenPalletMovement.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletMovements_ProductTransactionNotFound_Label {
            get {
                return ResourceManager.GetString("Entities.PalletMovements.ProductTransactionNotFound.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletMovements_Properties_DocumentAlreadyExisting_Label {
            get {
                return ResourceManager.GetString("Entities.PalletMovements.Properties.DocumentAlreadyExisting.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletMovementsReport_Properties_GroupByCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.PalletMovementsReport.Properties.GroupByCustomer.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletMovementsReport_Properties_GroupBySubject_Label {
            get {
                return ResourceManager.GetString("Entities.PalletMovementsReport.Properties.GroupBySubject.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletMovementsReport_Properties_MinBalance_Label {
            get {
                return ResourceManager.GetString("Entities.PalletMovementsReport.Properties.MinBalance.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletMovementsReport_Properties_Remind_Label {
            get {
                return ResourceManager.GetString("Entities.PalletMovementsReport.Properties.Remind.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletPurchases_Properties_NoValidTransactionTypes_Label {
            get {
                return ResourceManager.GetString("Entities.PalletPurchases.Properties.NoValidTransactionTypes.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallets_Barcode_Label {
            get {
                return ResourceManager.GetString("Entities.Pallets.Barcode.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallets_Properties_UnloadDate_Label {
            get {
                return ResourceManager.GetString("Entities.Pallets.Properties.UnloadDate.Label", resourceCulture);
            }
        }

        internal static string Entities_Pallets_TripWithoutOutbound_Label {
            get {
                return ResourceManager.GetString("Entities.Pallets.TripWithoutOutbound.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletSchema_Properties_Disposition_Label {
            get {
                return ResourceManager.GetString("Entities.PalletSchema.Properties.Disposition.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletSchema_Properties_Layers1_Label {
            get {
                return ResourceManager.GetString("Entities.PalletSchema.Properties.Layers1.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletSchema_Properties_Layers2_Label {
            get {
                return ResourceManager.GetString("Entities.PalletSchema.Properties.Layers2.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletSchema_Properties_LayersPerPallet_Label {
            get {
                return ResourceManager.GetString("Entities.PalletSchema.Properties.LayersPerPallet.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletSchema_Properties_Orientation_Label {
            get {
                return ResourceManager.GetString("Entities.PalletSchema.Properties.Orientation.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletSchema_Properties_Overlap_Label {
            get {
                return ResourceManager.GetString("Entities.PalletSchema.Properties.Overlap.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletSchema_Properties_Overlayable_Label {
            get {
                return ResourceManager.GetString("Entities.PalletSchema.Properties.Overlayable.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletSchema_Properties_Thickness_Label {
            get {
                return ResourceManager.GetString("Entities.PalletSchema.Properties.Thickness.Label", resourceCulture);
            }
        }

        internal static string Entities_PalletsInvetoryAdd_Properties_AddLevel_Label {
            get {
                return ResourceManager.GetString("Entities.PalletsInvetoryAdd.Properties.AddLevel.Label", resourceCulture);
            }
        }
    }
}
