namespace ERP.Core.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {

        internal static string Crystals_SubContractorProductTransactionRowsDetailedReport_Description {
            get {
                return ResourceManager.GetString("Crystals.SubContractorProductTransactionRowsDetailedReport.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_SubContractorProductTransactionRowsReport_Description {
            get {
                return ResourceManager.GetString("Crystals.SubContractorProductTransactionRowsReport.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_SubcontractorStocksCrystal_Description {
            get {
                return ResourceManager.GetString("Crystals.SubcontractorStocksCrystal.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_TemplateChoice_Title {
            get {
                return ResourceManager.GetString("Crystals.TemplateChoice.Title", resourceCulture);
            }
        }
        
        internal static string Crystals_TotalPaperPerSupplierHeightPaperTypeReport_Description {
            get {
                return ResourceManager.GetString("Crystals.TotalPaperPerSupplierHeightPaperTypeReport.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_TotalPaperPerSupplierReport_Description {
            get {
                return ResourceManager.GetString("Crystals.TotalPaperPerSupplierReport.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_TotalPaperPerSupplierWithoutDocumentReport_Description {
            get {
                return ResourceManager.GetString("Crystals.TotalPaperPerSupplierWithoutDocumentReport.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_TripsRecapReportCrystal_Label {
            get {
                return ResourceManager.GetString("Crystals.TripsRecapReportCrystal.Label", resourceCulture);
            }
        }
        
        internal static string Crystals_TripsReport_Label {
            get {
                return ResourceManager.GetString("Crystals.TripsReport.Label", resourceCulture);
            }
        }
        
        internal static string Crystals_TripsWithExtraCostDetailCrystal_Text {
            get {
                return ResourceManager.GetString("Crystals.TripsWithExtraCostDetailCrystal.Text", resourceCulture);
            }
        }
        
        internal static string Crystals_TurnoverProductTransactionRowsCustomerRankingsCrystal_Description {
            get {
                return ResourceManager.GetString("Crystals.TurnoverProductTransactionRowsCustomerRankingsCrystal.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_TurnoverProductTransactionRowsGroupByCustomerReport_Description {
            get {
                return ResourceManager.GetString("Crystals.TurnoverProductTransactionRowsGroupByCustomerReport.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_TurnoverProductTransactionRowsRecapCrystal_Description {
            get {
                return ResourceManager.GetString("Crystals.TurnoverProductTransactionRowsRecapCrystal.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_TurnoverProductTransactionRowsReport_Description {
            get {
                return ResourceManager.GetString("Crystals.TurnoverProductTransactionRowsReport.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_ValueProductionOrderRowsReport_Description {
            get {
                return ResourceManager.GetString("Crystals.ValueProductionOrderRowsReport.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_ValueProductTransactionRowsReport_Description {
            get {
                return ResourceManager.GetString("Crystals.ValueProductTransactionRowsReport.Description", resourceCulture);
            }
        }
        
        internal static string Crystals_ValueSalesOrderRowsReport_Description {
            get {
                return ResourceManager.GetString("Crystals.ValueSalesOrderRowsReport.Description", resourceCulture);
            }
        }
        
        internal static string Currencies_CurrencyAdd_Title_Label {
            get {
                return ResourceManager.GetString("Currencies.CurrencyAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Currencies_CurrencyEdit_Title_Label {
            get {
                return ResourceManager.GetString("Currencies.CurrencyEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string CustomerConaiCeilings_CustomerConaiCeilingAdd_Title_Label {
            get {
                return ResourceManager.GetString("CustomerConaiCeilings.CustomerConaiCeilingAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string CustomerConaiCeilings_CustomerConaiCeilingEdit_Title_Label {
            get {
                return ResourceManager.GetString("CustomerConaiCeilings.CustomerConaiCeilingEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string CustomerMarkUps_CustomerMarkUpAdd_Title_Label {
            get {
                return ResourceManager.GetString("CustomerMarkUps.CustomerMarkUpAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string CustomerMarkUps_CustomerMarkUpEdit_Title_Label {
            get {
                return ResourceManager.GetString("CustomerMarkUps.CustomerMarkUpEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string CustomerMinimumMargins_CustomerMinimumMarginAdd_Title_Label {
            get {
                return ResourceManager.GetString("CustomerMinimumMargins.CustomerMinimumMarginAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string CustomerMinimumMargins_CustomerMinimumMarginEdit_Title_Label {
            get {
                return ResourceManager.GetString("CustomerMinimumMargins.CustomerMinimumMarginEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Customers_CustomerAdd_Title_Label {
            get {
                return ResourceManager.GetString("Customers.CustomerAdd.Title.Label", resourceCulture);
            }
        }

        internal static string Customers_CustomerConvert_Title_Label {
            get {
                return ResourceManager.GetString("Customers.CustomerConvert.Title.Label", resourceCulture);
            }
        }
        
        internal static string Customers_CustomerEdit_Title_Label {
            get {
                return ResourceManager.GetString("Customers.CustomerEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Customers_CustomerProspectAdd_Title_Label {
            get {
                return ResourceManager.GetString("Customers.CustomerProspectAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Customers_CustomerProspectEdit_Title_Label {
            get {
                return ResourceManager.GetString("Customers.CustomerProspectEdit.Title.Label", resourceCulture);
            }
        }

        internal static string Customers_CustomerView_Title_Label {
            get {
                return ResourceManager.GetString("Customers.CustomerView.Title.Label", resourceCulture);
            }
        }
        
        internal static string Customers_Properties_AdjustmentValue_Label {
            get {
                return ResourceManager.GetString("Customers.Properties.AdjustmentValue.Label", resourceCulture);
            }
        }
        
        internal static string Customers_Properties_CustomerPercentageAdjustments_Label {
            get {
                return ResourceManager.GetString("Customers.Properties.CustomerPercentageAdjustments.Label", resourceCulture);
            }
        }
        
        internal static string Customers_Properties_PercentageAdjustment_Label {
            get {
                return ResourceManager.GetString("Customers.Properties.PercentageAdjustment.Label", resourceCulture);
            }
        }
        
        internal static string Customers_Properties_PercentageAdjustmentAdd_Label {
            get {
                return ResourceManager.GetString("Customers.Properties.PercentageAdjustmentAdd.Label", resourceCulture);
            }
        }
        
        internal static string Customers_Properties_PercentageAdjustmentEdit_Label {
            get {
                return ResourceManager.GetString("Customers.Properties.PercentageAdjustmentEdit.Label", resourceCulture);
            }
        }
        
        internal static string Customers_Validators_AtLeastOneAddressBook_Label {
            get {
                return ResourceManager.GetString("Customers.Validators.AtLeastOneAddressBook.Label", resourceCulture);
            }
        }

        internal static string Customers_Validators_AtLeastOneDestination_Label {
            get {
                return ResourceManager.GetString("Customers.Validators.AtLeastOneDestination.Label", resourceCulture);
            }
        }

        internal static string Customers_Validators_NoDuplicatedFiscalCode_Label {
            get {
                return ResourceManager.GetString("Customers.Validators.NoDuplicatedFiscalCode.Label", resourceCulture);
            }
        }

        internal static string Customers_WarningValidators_FiscalCodeVatNumber_Label {
            get {
                return ResourceManager.GetString("Customers.WarningValidators.FiscalCodeVatNumber.Label", resourceCulture);
            }
        }
        
        internal static string Customers_WarningValidators_NoDestinationFound_Label {
            get {
                return ResourceManager.GetString("Customers.WarningValidators.NoDestinationFound.Label", resourceCulture);
            }
        }
        
        internal static string CustomersDestinations_CustomerDestinationView_Title_Text {
            get {
                return ResourceManager.GetString("CustomersDestinations.CustomerDestinationView.Title.Text", resourceCulture);
            }
        }
        
        internal static string CustomersStatisticalGroups_CustomersStatisticalGroupAdd_Title_Text {
            get {
                return ResourceManager.GetString("CustomersStatisticalGroups.CustomersStatisticalGroupAdd.Title.Text", resourceCulture);
            }
        }

        internal static string CustomersStatisticalGroups_CustomersStatisticalGroupEdit_Title_Text {
            get {
                return ResourceManager.GetString("CustomersStatisticalGroups.CustomersStatisticalGroupEdit.Title.Text", resourceCulture);
            }
        }

        internal static string CustomersStatisticalGroups_ShowGroupsWithoutChildrens_Text {
            get {
                return ResourceManager.GetString("CustomersStatisticalGroups.ShowGroupsWithoutChildrens.Text", resourceCulture);
            }
        }

        internal static string CustomerStatuses_CustomerStatusAdd_Title_Label {
            get {
                return ResourceManager.GetString("CustomerStatuses.CustomerStatusAdd.Title.Label", resourceCulture);
            }
        }

        internal static string CustomerStatuses_CustomerStatusEdit_Title_Label {
            get {
                return ResourceManager.GetString("CustomerStatuses.CustomerStatusEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string d {
            get {
                return ResourceManager.GetString("d", resourceCulture);
            }
        }
        
        internal static string DataGrid_Settings_CustomName {
            get {
                return ResourceManager.GetString("DataGrid.Settings.CustomName", resourceCulture);
            }
        }
        
        internal static string DataGrid_Settings_Translated {
            get {
                return ResourceManager.GetString("DataGrid.Settings.Translated", resourceCulture);
            }
        }
        
        internal static string DaysOfTheWeek_Friday {
            get {
                return ResourceManager.GetString("DaysOfTheWeek.Friday", resourceCulture);
            }
        }

        internal static string DaysOfTheWeek_Monday {
            get {
                return ResourceManager.GetString("DaysOfTheWeek.Monday", resourceCulture);
            }
        }

        internal static string DaysOfTheWeek_Saturday {
            get {
                return ResourceManager.GetString("DaysOfTheWeek.Saturday", resourceCulture);
            }
        }

        internal static string DaysOfTheWeek_Sunday {
            get {
                return ResourceManager.GetString("DaysOfTheWeek.Sunday", resourceCulture);
            }
        }

        internal static string DaysOfTheWeek_Thursday {
            get {
                return ResourceManager.GetString("DaysOfTheWeek.Thursday", resourceCulture);
            }
        }

        internal static string DaysOfTheWeek_Tuesday {
            get {
                return ResourceManager.GetString("DaysOfTheWeek.Tuesday", resourceCulture);
            }
        }

        internal static string DaysOfTheWeek_Wednesday {
            get {
                return ResourceManager.GetString("DaysOfTheWeek.Wednesday", resourceCulture);
            }
        }
        
        internal static string Deadlines_DeadlineAdd_Saved_Label {
            get {
                return ResourceManager.GetString("Deadlines.DeadlineAdd.Saved.Label", resourceCulture);
            }
        }

        internal static string Deadlines_DeadlineAdd_Saving_Label {
            get {
                return ResourceManager.GetString("Deadlines.DeadlineAdd.Saving.Label", resourceCulture);
            }
        }

        internal static string Deadlines_DeadlineAdd_Title_Label {
            get {
                return ResourceManager.GetString("Deadlines.DeadlineAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Deadlines_DeadlineEdit_Title_Label {
            get {
                return ResourceManager.GetString("Deadlines.DeadlineEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Deadlines_DeadlineEditTitle_Label {
            get {
                return ResourceManager.GetString("Deadlines.DeadlineEditTitle.Label", resourceCulture);
            }
        }
        
        internal static string Deadlines_WarningValidators_IsCustomerDefault_Label {
            get {
                return ResourceManager.GetString("Deadlines.WarningValidators.IsCustomerDefault.Label", resourceCulture);
            }
        }
        
        internal static string Deadlines_WarningValidators_IsSupplierDefault_Label {
            get {
                return ResourceManager.GetString("Deadlines.WarningValidators.IsSupplierDefault.Label", resourceCulture);
            }
        }
        
        internal static string Declarations_DeclarationAdd_Title_Label {
            get {
                return ResourceManager.GetString("Declarations.DeclarationAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Declarations_DeclarationEdit_Title_Label {
            get {
                return ResourceManager.GetString("Declarations.DeclarationEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string DeclarationsReport_BomWeightKgReal_Label {
            get {
                return ResourceManager.GetString("DeclarationsReport.BomWeightKgReal.Label", resourceCulture);
            }
        }
        
        internal static string DeclarationsReport_LoadPz_Label {
            get {
                return ResourceManager.GetString("DeclarationsReport.LoadPz.Label", resourceCulture);
            }
        }
        
        internal static string DeclarationsReport_UnLoadPz_Label {
            get {
                return ResourceManager.GetString("DeclarationsReport.UnLoadPz.Label", resourceCulture);
            }
        }
        
        internal static string Default_Actions_ActionsClose_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.ActionsClose.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_ActionsOpen_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.ActionsOpen.Button.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_AddToExportList_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.AddToExportList.Button.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_Back_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Back.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_BomRecap_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.BomRecap.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_BuildPermissions_Text {
            get {
                return ResourceManager.GetString("Default.Actions.BuildPermissions.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_BulkEdit_Text {
            get {
                return ResourceManager.GetString("Default.Actions.BulkEdit.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_Cancel_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Cancel.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_CancelOperation_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.CancelOperation.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Clear_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Clear.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Close_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Close.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_CollapseSubMenu_Text {
            get {
                return ResourceManager.GetString("Default.Actions.CollapseSubMenu.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_Copy_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Copy.Button.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_CopyPermissions_Text {
            get {
                return ResourceManager.GetString("Default.Actions.CopyPermissions.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_CreateOrder_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.CreateOrder.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_CreateRows_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.CreateRows.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_CrystalOptions_Text {
            get {
                return ResourceManager.GetString("Default.Actions.CrystalOptions.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_CustomerNotes_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.CustomerNotes.Button.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_Edit_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Edit.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_EditImage_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.EditImage.Button.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_ExpandSubMenu_Text {
            get {
                return ResourceManager.GetString("Default.Actions.ExpandSubMenu.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_Export_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Export.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Export_ChooseType_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Export.ChooseType.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Export_Confirm_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Export.Confirm.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Export_SalesAgentAdjustment_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Export.SalesAgentAdjustment.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_ExportAll_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.ExportAll.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_ExportAllFields_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.ExportAllFields.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_ExportPageRange_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.ExportPageRange.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Filters_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Filters.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_FindLabel_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.FindLabel.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_From_Text {
            get {
                return ResourceManager.GetString("Default.Actions.From.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_HandleUdc_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.HandleUdc.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_HideAdvancedFilters_Text {
            get {
                return ResourceManager.GetString("Default.Actions.HideAdvancedFilters.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_HideHandleUdc_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.HideHandleUdc.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_ImportCustomerDestination_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.ImportCustomerDestination.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_No_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.No.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_OpenNotes_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.OpenNotes.Button.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_Paste_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Paste.Button.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_Remove_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Remove.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_RemoveAll_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.RemoveAll.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_ReportIsReady_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.ReportIsReady.Button.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_Save_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Save.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Save_ModifyTripCosts_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Save.ModifyTripCosts.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_SaveAndClone_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.SaveAndClone.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_SaveAndClose_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.SaveAndClose.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_SaveAndClosePurchaseOrderRow_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.SaveAndClosePurchaseOrderRow.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_SaveAndNew_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.SaveAndNew.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_SaveAndOpen_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.SaveAndOpen.Button.Text", resourceCulture);
            }
        }

        internal static string Default_Actions_SaveFilterableFields_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.SaveFilterableFields.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Send_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Send.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_ShowAdvancedFilters_Text {
            get {
                return ResourceManager.GetString("Default.Actions.ShowAdvancedFilters.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Support_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Support.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_TestEmail_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.TestEmail.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Title_Label {
            get {
                return ResourceManager.GetString("Default.Actions.Title.Label", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Undock_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Undock.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_UpdateDemo_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.UpdateDemo.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Warning_Confirm_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Warning.Confirm.Text", resourceCulture);
            }
        }
        
        internal static string Default_Actions_Yes_Button_Text {
            get {
                return ResourceManager.GetString("Default.Actions.Yes.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_BasePathPicker_Actions_SelectPath_Button_Text {
            get {
                return ResourceManager.GetString("Default.BasePathPicker.Actions.SelectPath.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_BaseSearchList_Actions_OpenSearchList_Button_Text {
            get {
                return ResourceManager.GetString("Default.BaseSearchList.Actions.OpenSearchList.Button.Text", resourceCulture);
            }
        }

        internal static string Default_BaseSearchList_Actions_OpenTable_Button_Text {
            get {
                return ResourceManager.GetString("Default.BaseSearchList.Actions.OpenTable.Button.Text", resourceCulture);
            }
        }
        
        internal static string Default_BaseSearchList_PlaceHolder_SearchListSearch_Text {
            get {
                return ResourceManager.GetString("Default.BaseSearchList.PlaceHolder.SearchListSearch.Text", resourceCulture);
            }
        }
        
        internal static string Default_DynaSearchList_PlaceHolder_SearchListSearch_Text {
            get {
                return ResourceManager.GetString("Default.DynaSearchList.PlaceHolder.SearchListSearch.Text", resourceCulture);
            }
        }

        internal static string Default_Messages_AlreadyConvertedCustomer_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.AlreadyConvertedCustomer.Snackbar", resourceCulture);
            }
        }

        internal static string Default_Messages_Available_Label {
            get {
                return ResourceManager.GetString("Default.Messages.Available.Label", resourceCulture);
            }
        }

        internal static string Default_Messages_CancelAdd_Label {
            get {
                return ResourceManager.GetString("Default.Messages.CancelAdd.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_ChooseSystemStatus_Label {
            get {
                return ResourceManager.GetString("Default.Messages.ChooseSystemStatus.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_CollectingAdditionalData_Label {
            get {
                return ResourceManager.GetString("Default.Messages.CollectingAdditionalData.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_CustomerConverted_Label {
            get {
                return ResourceManager.GetString("Default.Messages.CustomerConverted.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_DeleteError_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.DeleteError.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_DeleteLinkedTripRowsOrCancel_Label {
            get {
                return ResourceManager.GetString("Default.Messages.DeleteLinkedTripRowsOrCancel.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_DeleteTripRow_Label {
            get {
                return ResourceManager.GetString("Default.Messages.DeleteTripRow.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_DeleteTripRows_Label {
            get {
                return ResourceManager.GetString("Default.Messages.DeleteTripRows.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_DialogHostError_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.DialogHostError.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_Duplicate_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.Duplicate.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_ExportCancelled_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.ExportCancelled.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_FileExists_Label {
            get {
                return ResourceManager.GetString("Default.Messages.FileExists.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_FileGenerated_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.FileGenerated.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_Filter_ClearFilterAction {
            get {
                return ResourceManager.GetString("Default.Messages.Filter.ClearFilterAction", resourceCulture);
            }
        }
        
        internal static string Default_Messages_Filter_Filter {
            get {
                return ResourceManager.GetString("Default.Messages.Filter.Filter", resourceCulture);
            }
        }
        
        internal static string Default_Messages_Filter_FilterAction {
            get {
                return ResourceManager.GetString("Default.Messages.Filter.FilterAction", resourceCulture);
            }
        }
        
        internal static string Default_Messages_FilterUnavailable_Filter {
            get {
                return ResourceManager.GetString("Default.Messages.FilterUnavailable.Filter", resourceCulture);
            }
        }
        
        internal static string Default_Messages_GeneratingConsumptions_Text {
            get {
                return ResourceManager.GetString("Default.Messages.GeneratingConsumptions.Text", resourceCulture);
            }
        }
        
        internal static string Default_Messages_GeneratingFile_Label {
            get {
                return ResourceManager.GetString("Default.Messages.GeneratingFile.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_InventoryStarted_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.InventoryStarted.Snackbar", resourceCulture);
            }
        }

        internal static string Default_Messages_Locked_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.Locked.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_MailSenderBuilderError_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.MailSenderBuilderError.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_Missing_Label {
            get {
                return ResourceManager.GetString("Default.Messages.Missing.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_NoteIsRequired_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.NoteIsRequired.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_ProductOrToolHasOrders_Label {
            get {
                return ResourceManager.GetString("Default.Messages.ProductOrToolHasOrders.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_ProductTransactionsCreated_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.ProductTransactionsCreated.Snackbar", resourceCulture);
            }
        }
        
        internal static string Default_Messages_Save_Label {
            get {
                return ResourceManager.GetString("Default.Messages.Save.Label", resourceCulture);
            }
        }
        
        internal static string Default_Messages_SaveError_MissingDepositId {
            get {
                return ResourceManager.GetString("Default_Messages_SaveError_MissingDepositId", resourceCulture);
            }
        }

        internal static string Default_Messages_SaveError_MissingSalesOrderRowAdvanceInvoiceTransactionTypeId {
            get {
                return ResourceManager.GetString("Default_Messages_SaveError_MissingSalesOrderRowAdvanceInvoiceTransactionTypeId", resourceCulture);
            }
        }
        
        internal static string Default_Messages_SaveError_MissingThirdPartyTreatmentTransactionTypeId {
            get {
                return ResourceManager.GetString("Default_Messages_SaveError_MissingThirdPartyTreatmentTransactionTypeId", resourceCulture);
            }
        }
        
        internal static string Default_Messages_SaveError_Snackbar {
            get {
                return ResourceManager.GetString("Default.Messages.SaveError.Snackbar", resourceCulture);
            }
        }
    }
}
