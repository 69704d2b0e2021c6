namespace ERP.Core.Properties {
    internal partial class Resources {
        
        internal static string Default_Messages_SaveNew_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.SaveNew.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_SaveSuccess_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.SaveSuccess.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_Saving_Label {
            get {
                return ResourceManager.GetString("Default.Messages.Saving.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_Separator_Label {
            get {
                return ResourceManager.GetString("Default.Messages.Separator.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_Unavailable_Label {
            get {
                return ResourceManager.GetString("Default.Messages.Unavailable.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_Warning_Label {
            get {
                return ResourceManager.GetString("Default.Messages.Warning.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_WarningContinue_Label {
            get {
                return ResourceManager.GetString("Default.Messages.WarningContinue.Label", resourceCulture);
            }
        }
        
        internal static string Default_Notifications_ErrorSaving_Text {
            get {
                return ResourceManager.GetString("Default.Notifications.ErrorSaving.Text", resourceCulture);
            }
        }
        
        internal static string Default_Permission_CanAdd_Label {
            get {
                return ResourceManager.GetString("Default.Permission.CanAdd.Label", resourceCulture);
            }
        }
        
        internal static string Default_Permission_CanDelete_Label {
            get {
                return ResourceManager.GetString("Default.Permission.CanDelete.Label", resourceCulture);
            }
        }
        
        internal static string Default_Permission_CanDuplicate_Label {
            get {
                return ResourceManager.GetString("Default.Permission.CanDuplicate.Label", resourceCulture);
            }
        }
        
        internal static string Default_Permission_CanEdit_Label {
            get {
                return ResourceManager.GetString("Default.Permission.CanEdit.Label", resourceCulture);
            }
        }
        
        internal static string Default_Permission_CanSeeList_Label {
            get {
                return ResourceManager.GetString("Default.Permission.CanSeeList.Label", resourceCulture);
            }
        }
        
        internal static string Default_Permission_CanView_Label {
            get {
                return ResourceManager.GetString("Default.Permission.CanView.Label", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Active_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Active.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Add_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Add.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_AdditionalFields_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.AdditionalFields.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Attachments_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Attachments.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_AutoGenLocationsPerMachines_Label {
            get {
                return ResourceManager.GetString("Default.Tooltips.AutoGenLocationsPerMachines.Label", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_BeInCharge_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.BeInCharge.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_BulkAdd_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.BulkAdd.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_CashRegisterHasBeenReferred_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.CashRegisterHasBeenReferred.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Close_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Close.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_CompleteHeader_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.CompleteHeader.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_CreateInvoice_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.CreateInvoice.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_CreateTransformation_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.CreateTransformation.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_CreateWarehouseRegister_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.CreateWarehouseRegister.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Delete_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Delete.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_DeleteDisabled_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.DeleteDisabled.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Difference_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Difference.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Diffrent_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Diffrent.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Duplicate_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Duplicate.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Edit_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Edit.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Exit_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Exit.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Export_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Export.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_History_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.History.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_IsActive_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.IsActive.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_LaterMovementsFound_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.LaterMovementsFound.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Notes_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Notes.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Ok_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Ok.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_OrderTransfers_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.OrderTransfers.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Pause_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Pause.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Play_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Play.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Print_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Print.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_PrintSection_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.PrintSection.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_PurchaseOrderHasBeenReferred_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.PurchaseOrderHasBeenReferred.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_PurchaseOrderRowHasBeenReferred_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.PurchaseOrderRowHasBeenReferred.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Readings_Label {
            get {
                return ResourceManager.GetString("Default.Tooltips.Readings.Label", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_RemoveInCharge_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.RemoveInCharge.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Send_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Send.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_ShowAdvance_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.ShowAdvance.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_ShowClosed_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.ShowClosed.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_ShowDiffrent_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.ShowDiffrent.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_ShowEquals_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.ShowEquals.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_ShowPending_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.ShowPending.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_ToHandle_Label {
            get {
                return ResourceManager.GetString("Default.Tooltips.ToHandle.Label", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Unloads_Label {
            get {
                return ResourceManager.GetString("Default.Tooltips.Unloads.Label", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_Unlock_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.Unlock.Text", resourceCulture);
            }
        }
        
        internal static string Default_Tooltips_View_Text {
            get {
                return ResourceManager.GetString("Default.Tooltips.View.Text", resourceCulture);
            }
        }
        
        internal static string DeliveryModes_DeliveryModeAdd_Title_Label {
            get {
                return ResourceManager.GetString("DeliveryModes.DeliveryModeAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string DeliveryModes_DeliveryModeEdit_Title_Label {
            get {
                return ResourceManager.GetString("DeliveryModes.DeliveryModeEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Departments_DepartmentAdd_Saved_Label {
            get {
                return ResourceManager.GetString("Departments.DepartmentAdd.Saved.Label", resourceCulture);
            }
        }
        
        internal static string Departments_DepartmentAdd_Saving_Label {
            get {
                return ResourceManager.GetString("Departments.DepartmentAdd.Saving.Label", resourceCulture);
            }
        }
        
        internal static string Departments_DepartmentAdd_Title_Text {
            get {
                return ResourceManager.GetString("Departments.DepartmentAdd.Title.Text", resourceCulture);
            }
        }
        
        internal static string Departments_DepartmentEdit_Title_Text {
            get {
                return ResourceManager.GetString("Departments.DepartmentEdit.Title.Text", resourceCulture);
            }
        }
        
        internal static string Departments_DepartmentView_Title_Text {
            get {
                return ResourceManager.GetString("Departments.DepartmentView.Title.Text", resourceCulture);
            }
        }
        
        internal static string DepositLocations_DepositLocation_WMSUnloadTransactionType_Label {
            get {
                return ResourceManager.GetString("DepositLocations.DepositLocation.WMSUnloadTransactionType.Label", resourceCulture);
            }
        }
        
        internal static string DepositLocations_DepositLocationAdd_Title_Text {
            get {
                return ResourceManager.GetString("DepositLocations.DepositLocationAdd.Title.Text", resourceCulture);
            }
        }
        
        internal static string DepositLocations_DepositLocationEdit_Title_Text {
            get {
                return ResourceManager.GetString("DepositLocations.DepositLocationEdit.Title.Text", resourceCulture);
            }
        }
        
        internal static string Deposits_DepositAdd_Title_Label {
            get {
                return ResourceManager.GetString("Deposits.DepositAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Deposits_DepositEdit_Title_Label {
            get {
                return ResourceManager.GetString("Deposits.DepositEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string DepositsMovementsRegisterReport_PrintDate_Label {
            get {
                return ResourceManager.GetString("DepositsMovementsRegisterReport.PrintDate.Label", resourceCulture);
            }
        }
        
        internal static string Destinations_DestinationAdd_Title_Label {
            get {
                return ResourceManager.GetString("Destinations.DestinationAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Destinations_DestinationCode_Title_Label {
            get {
                return ResourceManager.GetString("Destinations.DestinationCode.Title.Label", resourceCulture);
            }
        }
        
        internal static string Destinations_DestinationEdit_Title_Label {
            get {
                return ResourceManager.GetString("Destinations.DestinationEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Dialog_PaperTypeCatalogMassiveAdd_EmptyPrices_Label {
            get {
                return ResourceManager.GetString("Dialog.PaperTypeCatalogMassiveAdd.EmptyPrices.Label", resourceCulture);
            }
        }
        
        internal static string Dialogs_AreYouSure_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.AreYouSure.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_AssemblyMultiBomDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.AssemblyMultiBomDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_BlockedCustomerAddDelivery_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.BlockedCustomerAddDelivery.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_CaseOrderAdd_LockMessage_Text {
            get {
                return ResourceManager.GetString("Dialogs.CaseOrderAdd.LockMessage.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_CaseOrderAdd_OverwriteDeliveries {
            get {
                return ResourceManager.GetString("Dialogs.CaseOrderAdd.OverwriteDeliveries", resourceCulture);
            }
        }
        
        internal static string Dialogs_CasesOrderAdd_OrderNotSaved_Text {
            get {
                return ResourceManager.GetString("Dialogs.CasesOrderAdd.OrderNotSaved.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmationOrder_ShouldPrintPrice_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmationOrder.ShouldPrintPrice.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmCancelDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmCancelDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmCloseEditedDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmCloseEditedDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmCloseProdSalesRows_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmCloseProdSalesRows.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmCreationAdvanceInvoiceDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmCreationAdvanceInvoiceDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmCreationReservationDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmCreationReservationDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmCreationReservationsFromRequirementsWithNoStockDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmCreationReservationsFromRequirementsWithNoStockDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmCreationTrasformationDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmCreationTrasformationDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmDeletionDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmDeletionDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmDuplicateDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmDuplicateDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmDuplicateSelectedCostsDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmDuplicateSelectedCostsDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmEscClose_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmEscClose.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmFilterDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmFilterDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmFinishedGoodOrdersTransfersDialog_DifferentProduct_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmFinishedGoodOrdersTransfersDialog.DifferentProduct.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmFinishedGoodOrdersTransfersDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmFinishedGoodOrdersTransfersDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmPrintLabelsDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmPrintLabelsDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmPrintLabelsDialogWithSelect_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmPrintLabelsDialogWithSelect.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmRedoValuesDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmRedoValuesDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmReloadColumnsDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmReloadColumnsDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmSavePrototype_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmSavePrototype.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmTransferInheritPriceDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmTransferInheritPriceDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmUnlockAllDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmUnlockAllDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_ConfirmUnlockDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.ConfirmUnlockDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_CreateOrder_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.CreateOrder.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_DemoAlertDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.DemoAlertDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_DestinationClosedAddDelivery_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.DestinationClosedAddDelivery.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_GoodAfternoon_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.GoodAfternoon.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_GoodEvening_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.GoodEvening.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_GoodMorning_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.GoodMorning.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_GoodNight_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.GoodNight.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_OrderRowsWrongBomStatus_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.OrderRowsWrongBomStatus.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_FENLELIOModifiedDocumentDialog_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.FENLELIOModifiedDocumentDialog.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_SelectPrintingMode_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.SelectPrintingMode.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_SheetsOrderAdd_EditMessage_Text {
            get {
                return ResourceManager.GetString("Dialogs.SheetsOrderAdd.EditMessage.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_SheetsOrderEdit_EditMessage_Text {
            get {
                return ResourceManager.GetString("Dialogs.SheetsOrderEdit.EditMessage.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_SheetsOrderEdit_NewPlanning_Text {
            get {
                return ResourceManager.GetString("Dialogs.SheetsOrderEdit.NewPlanning.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_SingleOrMassiveEdit_MultipleModify_Text {
            get {
                return ResourceManager.GetString("Dialogs.SingleOrMassiveEdit.MultipleModify.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_SingleOrMassiveEdit_SingleModify_Text {
            get {
                return ResourceManager.GetString("Dialogs.SingleOrMassiveEdit.SingleModify.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_SingleOrMassiveEdit_Title_Text {
            get {
                return ResourceManager.GetString("Dialogs.SingleOrMassiveEdit.Title.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_TransferFrom_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.TransferFrom.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_UnloadAllMultiBomComponentsStocks_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.UnloadAllMultiBomComponentsStocks.Message.Text", resourceCulture);
            }
        }
        
        internal static string Dialogs_UnloadAllPallets_Message_Text {
            get {
                return ResourceManager.GetString("Dialogs.UnloadAllPallets.Message.Text", resourceCulture);
            }
        }
        
        internal static string DistanceTransportCosts_DistanceTransportCostAdd_Title_Label {
            get {
                return ResourceManager.GetString("DistanceTransportCosts.DistanceTransportCostAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string DistanceTransportCosts_DistanceTransportCostEdit_Title_Label {
            get {
                return ResourceManager.GetString("DistanceTransportCosts.DistanceTransportCostEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Documents_DocumentsPrint_Title_Label {
            get {
                return ResourceManager.GetString("Documents.DocumentsPrint.Title.Label", resourceCulture);
            }
        }
        
        internal static string Drivers_DriverAdd_Title_Label {
            get {
                return ResourceManager.GetString("Drivers.DriverAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Drivers_DriverEdit_Title_Label {
            get {
                return ResourceManager.GetString("Drivers.DriverEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Drivers_DriverView_Title_Label {
            get {
                return ResourceManager.GetString("Drivers.DriverView.Title.Label", resourceCulture);
            }
        }
        
        internal static string DynamicPrefixBuilder_SmallYear_Label {
            get {
                return ResourceManager.GetString("DynamicPrefixBuilder.SmallYear.Label", resourceCulture);
            }
        }
        
        internal static string DynaOrdOrder_CannotCreateAttachment_Text {
            get {
                return ResourceManager.GetString("DynaOrdOrder.CannotCreateAttachment.Text", resourceCulture);
            }
        }
        
        internal static string DynaOrdOrders_DocumentNotFound_Text {
            get {
                return ResourceManager.GetString("DynaOrdOrders.DocumentNotFound.Text", resourceCulture);
            }
        }
        
        internal static string DynaOrdOrders_MongoNotFound_Text {
            get {
                return ResourceManager.GetString("DynaOrdOrders.MongoNotFound.Text", resourceCulture);
            }
        }
        
        internal static string EditableList_EditableAction_SelectWindowsUser_Label {
            get {
                return ResourceManager.GetString("EditableList.EditableAction.SelectWindowsUser.Label", resourceCulture);
            }
        }
        
        internal static string Emails_EmailSend_Error_Label {
            get {
                return ResourceManager.GetString("Emails.EmailSend.Error.Label", resourceCulture);
            }
        }
        
        internal static string Emails_EmailSend_Invalid_Label {
            get {
                return ResourceManager.GetString("Emails.EmailSend.Invalid.Label", resourceCulture);
            }
        }
        
        internal static string Emails_EmailSend_InvalidCcn_Label {
            get {
                return ResourceManager.GetString("Emails.EmailSend.InvalidCcn.Label", resourceCulture);
            }
        }
        
        internal static string Emails_EmailSend_MaxNumberOfRecipients_Label {
            get {
                return ResourceManager.GetString("Emails.EmailSend.MaxNumberOfRecipients.Label", resourceCulture);
            }
        }
        
        internal static string Emails_EmailSend_MaxNumberOfRecipientsInfo_Label {
            get {
                return ResourceManager.GetString("Emails.EmailSend.MaxNumberOfRecipientsInfo.Label", resourceCulture);
            }
        }
        
        internal static string Emails_EmailSend_MissingEmailRecipient_Label {
            get {
                return ResourceManager.GetString("Emails.EmailSend.MissingEmailRecipient.Label", resourceCulture);
            }
        }
        
        internal static string Emails_EmailSend_Success_Label {
            get {
                return ResourceManager.GetString("Emails.EmailSend.Success.Label", resourceCulture);
            }
        }
        
        internal static string Emails_EmailSend_Title_Label {
            get {
                return ResourceManager.GetString("Emails.EmailSend.Title.Label", resourceCulture);
            }
        }
        
        internal static string Employees_EmployeeAdd_Title_Label {
            get {
                return ResourceManager.GetString("Employees.EmployeeAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Employees_EmployeeEdit_Title_Label {
            get {
                return ResourceManager.GetString("Employees.EmployeeEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string EmployeesCostCenters_EmployeesCostCenterAdd_Title_Label {
            get {
                return ResourceManager.GetString("EmployeesCostCenters.EmployeesCostCenterAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string EmployeesCostCenters_EmployeesCostCenterEdit_Title_Label {
            get {
                return ResourceManager.GetString("EmployeesCostCenters.EmployeesCostCenterEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string EmployeesDepartments_EmployeeDepartmentAdd_Title_Label {
            get {
                return ResourceManager.GetString("EmployeesDepartments.EmployeeDepartmentAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string EmployeesDepartments_EmployeeDepartmentEdit_Title_Label {
            get {
                return ResourceManager.GetString("EmployeesDepartments.EmployeeDepartmentEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string EmployeesDeposits_EmployeeDepositAdd_Title_Label {
            get {
                return ResourceManager.GetString("EmployeesDeposits.EmployeeDepositAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string EmployeesDeposits_EmployeeDepositEdit_Title_Label {
            get {
                return ResourceManager.GetString("EmployeesDeposits.EmployeeDepositEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Activity_Properties_ActivityStatus_Label {
            get {
                return ResourceManager.GetString("Entities.Activity.Properties.ActivityStatus.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Activity_Properties_Condition_Label {
            get {
                return ResourceManager.GetString("Entities.Activity.Properties.Condition.Label", resourceCulture);
            }
        }
        
        internal static string Entities_Activity_Properties_EstimatedDuration_Label {
            get {
                return ResourceManager.GetString("Entities.Activity.Properties.EstimatedDuration.Label", resourceCulture);
            }
        }
        
        internal static string Entities_AdditionalFieldDefinitions_Properties_AdditionalFieldDefinitionFieldType_Text {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.AdditionalFieldDefinitionFieldType.Text", resourceCulture);
            }
        }
        
        internal static string Entities_AdditionalFieldDefinitions_Properties_AdditionalFieldDefinitionFieldTypeLength_Text {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.AdditionalFieldDefinitionFieldTypeLength.Text", resourceCulture);
            }
        }
        
        internal static string Entities_AdditionalFieldDefinitions_Properties_AdditionalFieldDefinitionFieldTypePrecision_Text {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.AdditionalFieldDefinitionFieldTypePrecision.Text", resourceCulture);
            }
        }
        
        internal static string Entities_AdditionalFieldDefinitions_Properties_DefaultValue_Label {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.DefaultValue.Label", resourceCulture);
            }
        }
        
        internal static string Entities_AdditionalFieldDefinitions_Properties_DrCorrName_Label {
            get {
                return ResourceManager.GetString("Entities.AdditionalFieldDefinitions.Properties.DrCorrName.Label", resourceCulture);
            }
        }
    }
}
