namespace ERP.Core.Properties {
    
    
    internal partial class Resources {
        
        internal static string InboundProductTransactionRowsReport_PurchaseOrderRowInvoiceQuantity_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactionRowsReport.PurchaseOrderRowInvoiceQuantity.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactionRowsReport_PurchaseOrderRowInvoiceValuePerUnit_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactionRowsReport.PurchaseOrderRowInvoiceValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactionRowsReport_PurchaseOrderRowMainQuantity_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactionRowsReport.PurchaseOrderRowMainQuantity.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactionRowsReport_PurchaseOrderRowValuePerUnit_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactionRowsReport.PurchaseOrderRowValuePerUnit.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactions_InboundProductTransactionAdd_Title_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactions.InboundProductTransactionAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactions_InboundProductTransactionEdit_Title_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactions.InboundProductTransactionEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string InboundProductTransactions_InboundProductTransactionView_Title_Label {
            get {
                return ResourceManager.GetString("InboundProductTransactions.InboundProductTransactionView.Title.Label", resourceCulture);
            }
        }
        
        internal static string Incidents_Incident_Text {
            get {
                return ResourceManager.GetString("Incidents.Incident.Text", resourceCulture);
            }
        }
        
        internal static string Incidents_IncidentAdd_Title_Label {
            get {
                return ResourceManager.GetString("Incidents.IncidentAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Incidents_IncidentEdit_Title_Label {
            get {
                return ResourceManager.GetString("Incidents.IncidentEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Incidents_IncidentReason_Text {
            get {
                return ResourceManager.GetString("Incidents.IncidentReason.Text", resourceCulture);
            }
        }
        
        internal static string Incidents_IncidentReasonAdd_Title_Label {
            get {
                return ResourceManager.GetString("Incidents.IncidentReasonAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Incidents_IncidentReasonEdit_Title_Label {
            get {
                return ResourceManager.GetString("Incidents.IncidentReasonEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string InterventionCheckListRows_InterventionCheckListRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("InterventionCheckListRows.InterventionCheckListRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string InterventionCheckListRows_InterventionCheckListRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("InterventionCheckListRows.InterventionCheckListRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string InterventionCheckListRows_InterventionCheckListRowView_Title_Label {
            get {
                return ResourceManager.GetString("InterventionCheckListRows.InterventionCheckListRowView.Title.Label", resourceCulture);
            }
        }
        
        internal static string InterventionRows_InterventionRowAdd_Title_Label {
            get {
                return ResourceManager.GetString("InterventionRows.InterventionRowAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string InterventionRows_InterventionRowEdit_Title_Label {
            get {
                return ResourceManager.GetString("InterventionRows.InterventionRowEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string InterventionRows_InterventionRowView_Title_Label {
            get {
                return ResourceManager.GetString("InterventionRows.InterventionRowView.Title.Label", resourceCulture);
            }
        }
        
        internal static string Interventions_InterventionAdd_Title_Label {
            get {
                return ResourceManager.GetString("Interventions.InterventionAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Interventions_InterventionClose_Title_Label {
            get {
                return ResourceManager.GetString("Interventions.InterventionClose.Title.Label", resourceCulture);
            }
        }
        
        internal static string Interventions_InterventionEdit_Title_Label {
            get {
                return ResourceManager.GetString("Interventions.InterventionEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Interventions_InterventionView_Title_Label {
            get {
                return ResourceManager.GetString("Interventions.InterventionView.Title.Label", resourceCulture);
            }
        }
        
        internal static string InvoiceCheckProductTransactionRowsDynaReport_CatalogPrice_Label {
            get {
                return ResourceManager.GetString("InvoiceCheckProductTransactionRowsDynaReport.CatalogPrice.Label", resourceCulture);
            }
        }
        
        internal static string InvoiceCheckProductTransactionRowsReport_ShowCatalogPrice_Label {
            get {
                return ResourceManager.GetString("InvoiceCheckProductTransactionRowsReport.ShowCatalogPrice.Label", resourceCulture);
            }
        }
        
        internal static string InvoicePaymentChecks_CommissionSum_Text {
            get {
                return ResourceManager.GetString("InvoicePaymentChecks.CommissionSum.Text", resourceCulture);
            }
        }
        
        internal static string InvoicePaymentsCheckReport_SetAllPayed_Text {
            get {
                return ResourceManager.GetString("InvoicePaymentsCheckReport.SetAllPayed.Text", resourceCulture);
            }
        }
        
        internal static string InvoicePaymentsCheckReport_SetAllPayedDialog_Text {
            get {
                return ResourceManager.GetString("InvoicePaymentsCheckReport.SetAllPayedDialog.Text", resourceCulture);
            }
        }
        
        internal static string Invoices_InvoiceAdd_Title_Label {
            get {
                return ResourceManager.GetString("Invoices.InvoiceAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Invoices_InvoiceEdit_Title_Label {
            get {
                return ResourceManager.GetString("Invoices.InvoiceEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Iters_IterAdd_Title_Label {
            get {
                return ResourceManager.GetString("Iters.IterAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Iters_IterEdit_Title_Label {
            get {
                return ResourceManager.GetString("Iters.IterEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string IterTypes_IterTypeAdd_Title_Label {
            get {
                return ResourceManager.GetString("IterTypes.IterTypeAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string IterTypes_IterTypeEdit_Title_Label {
            get {
                return ResourceManager.GetString("IterTypes.IterTypeEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Login_Action_Connect_Button_Label {
            get {
                return ResourceManager.GetString("Login.Action.Connect.Button.Label", resourceCulture);
            }
        }
        
        internal static string Login_Action_Login_Button_Label {
            get {
                return ResourceManager.GetString("Login.Action.Login.Button.Label", resourceCulture);
            }
        }
        
        internal static string Login_Connection_Title_Label {
            get {
                return ResourceManager.GetString("Login.Connection.Title.Label", resourceCulture);
            }
        }
        
        internal static string Login_Login_Title_Label {
            get {
                return ResourceManager.GetString("Login.Login.Title.Label", resourceCulture);
            }
        }
        
        internal static string Login_Password_Label {
            get {
                return ResourceManager.GetString("Login.Password.Label", resourceCulture);
            }
        }
        
        internal static string Login_RememberMe_Label {
            get {
                return ResourceManager.GetString("Login.RememberMe.Label", resourceCulture);
            }
        }
        
        internal static string Login_Username_Label {
            get {
                return ResourceManager.GetString("Login.Username.Label", resourceCulture);
            }
        }
        
        internal static string MachineAdjustments_MachineAdjustmentAdd_Title_Label {
            get {
                return ResourceManager.GetString("MachineAdjustments.MachineAdjustmentAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string MachineAdjustments_MachineAdjustmentEdit_Title_Label {
            get {
                return ResourceManager.GetString("MachineAdjustments.MachineAdjustmentEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string MachineCatalogs_MachineCatalogAdd_Title_Label {
            get {
                return ResourceManager.GetString("MachineCatalogs.MachineCatalogAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string MachineCatalogs_MachineCatalogEdit_Title_Label {
            get {
                return ResourceManager.GetString("MachineCatalogs.MachineCatalogEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string MachineProcessings_MachineProcessingAdd_Title_Label {
            get {
                return ResourceManager.GetString("MachineProcessings.MachineProcessingAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string MachineProcessings_MachineProcessingEdit_Title_Label {
            get {
                return ResourceManager.GetString("MachineProcessings.MachineProcessingEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string MachineReadings_MachineReadingAdd_Title_Label {
            get {
                return ResourceManager.GetString("MachineReadings.MachineReadingAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string MachineReadings_MachineReadingEdit_Title_Label {
            get {
                return ResourceManager.GetString("MachineReadings.MachineReadingEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Machines_MachineAdd_Title_Label {
            get {
                return ResourceManager.GetString("Machines.MachineAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Machines_MachineEdit_Title_Label {
            get {
                return ResourceManager.GetString("Machines.MachineEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Machines_MachinesAvailableFlutes_PapersNumber_Label {
            get {
                return ResourceManager.GetString("Machines.MachinesAvailableFlutes.PapersNumber.Label", resourceCulture);
            }
        }
        
        internal static string Machines_MachinesAvailableFlutes_Title_Label {
            get {
                return ResourceManager.GetString("Machines.MachinesAvailableFlutes.Title.Label", resourceCulture);
            }
        }
        
        internal static string Machines_TabItem_BagsMachineHeights_Label {
            get {
                return ResourceManager.GetString("Machines.TabItem.BagsMachineHeights.Label", resourceCulture);
            }
        }
        
        internal static string MachineSections_MachineSectionAdd_Title_Label {
            get {
                return ResourceManager.GetString("MachineSections.MachineSectionAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string MachineSections_MachineSectionEdit_Title_Label {
            get {
                return ResourceManager.GetString("MachineSections.MachineSectionEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string MachinesMaterials_MachineMaterialAdd_Title_Label {
            get {
                return ResourceManager.GetString("MachinesMaterials.MachineMaterialAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string MachinesMaterials_MachineMaterialEdit_Title_Label {
            get {
                return ResourceManager.GetString("MachinesMaterials.MachineMaterialEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string MaterialPickings_MaterialPickingEdit_Title_Label {
            get {
                return ResourceManager.GetString("MaterialPickings.MaterialPickingEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Materials_MaterialAdd_Title_Label {
            get {
                return ResourceManager.GetString("Materials.MaterialAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Materials_MaterialEdit_Title_Label {
            get {
                return ResourceManager.GetString("Materials.MaterialEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string MeasureUnits_MeasureUnitAdd_Title_Label {
            get {
                return ResourceManager.GetString("MeasureUnits.MeasureUnitAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string MeasureUnits_MeasureUnitEdit_Title_Label {
            get {
                return ResourceManager.GetString("MeasureUnits.MeasureUnitEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_CubicMeter {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.CubicMeter", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Gallon {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Gallon", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Gram {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Gram", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Hour {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Hour", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Kilogram {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Kilogram", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Kilometer {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Kilometer", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Liter {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Liter", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Meter {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Meter", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Pound {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Pound", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Quintal {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Quintal", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_SquareCentimeter {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.SquareCentimeter", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_SquareMeter {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.SquareMeter", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Tonne {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Tonne", resourceCulture);
            }
        }
        
        internal static string MeasureUnitTypeEnum_Unit {
            get {
                return ResourceManager.GetString("MeasureUnitTypeEnum.Unit", resourceCulture);
            }
        }
        
        internal static string MinimumMargins_MinimumMarginAdd_Title_Label {
            get {
                return ResourceManager.GetString("MinimumMargins.MinimumMarginAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string MinimumMargins_MinimumMarginEdit_Title_Label {
            get {
                return ResourceManager.GetString("MinimumMargins.MinimumMarginEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Model_Entity_BomDetail_FefcoBox_Flap {
            get {
                return ResourceManager.GetString("Model.Entity.BomDetail.FefcoBox.Flap", resourceCulture);
            }
        }
        
        internal static string MonthlyValues_MonthlyValue_Month_Label {
            get {
                return ResourceManager.GetString("MonthlyValues.MonthlyValue.Month.Label", resourceCulture);
            }
        }
        
        internal static string MonthlyValues_MonthlyValue_WarningMonthlyUnique_Label {
            get {
                return ResourceManager.GetString("MonthlyValues.MonthlyValue.WarningMonthlyUnique.Label", resourceCulture);
            }
        }
        
        internal static string MonthlyValues_MonthlyValue_Year_Label {
            get {
                return ResourceManager.GetString("MonthlyValues.MonthlyValue.Year.Label", resourceCulture);
            }
        }
        
        internal static string MonthlyValues_MonthlyValue_Years_Label {
            get {
                return ResourceManager.GetString("MonthlyValues.MonthlyValue.Years.Label", resourceCulture);
            }
        }
        
        internal static string MonthlyValues_MonthlyValueAdd_Title_Label {
            get {
                return ResourceManager.GetString("MonthlyValues.MonthlyValueAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string MonthlyValues_MonthlyValueEdit_Title_Label {
            get {
                return ResourceManager.GetString("MonthlyValues.MonthlyValueEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string MonthlyValues_MonthlyValueView_Title_Label {
            get {
                return ResourceManager.GetString("MonthlyValues.MonthlyValueView.Title.Label", resourceCulture);
            }
        }
        
        internal static string MultiBom_AssemblyType_Properties_label {
            get {
                return ResourceManager.GetString("MultiBom.AssemblyType.Properties.label", resourceCulture);
            }
        }
        
        internal static string MultiBomAssemblyTypeEnum_AlwaysAssembled {
            get {
                return ResourceManager.GetString("MultiBomAssemblyTypeEnum.AlwaysAssembled", resourceCulture);
            }
        }
        
        internal static string MultiBomAssemblyTypeEnum_AlwaysNotAssembled {
            get {
                return ResourceManager.GetString("MultiBomAssemblyTypeEnum.AlwaysNotAssembled", resourceCulture);
            }
        }
        
        internal static string MultiBomAssemblyTypeEnum_AskForAssemblyType {
            get {
                return ResourceManager.GetString("MultiBomAssemblyTypeEnum.AskForAssemblyType", resourceCulture);
            }
        }
        
        internal static string MultiBoms_MultiBomAdd_Title_Label {
            get {
                return ResourceManager.GetString("MultiBoms.MultiBomAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string MultiBoms_MultiBomEdit_Title_Label {
            get {
                return ResourceManager.GetString("MultiBoms.MultiBomEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string MultiBoms_MultiBomView_Title_Label {
            get {
                return ResourceManager.GetString("MultiBoms.MultiBomView.Title.Label", resourceCulture);
            }
        }
        
        internal static string NewBomsReport_BomTypes_Label {
            get {
                return ResourceManager.GetString("NewBomsReport.BomTypes.Label", resourceCulture);
            }
        }
        
        internal static string NewBomsReport_FirstOrderInfosDate_Label {
            get {
                return ResourceManager.GetString("NewBomsReport.FirstOrderInfosDate.Label", resourceCulture);
            }
        }
        
        internal static string NewBomsReport_FirstOrderInfosOrderFullName_Label {
            get {
                return ResourceManager.GetString("NewBomsReport.FirstOrderInfosOrderFullName.Label", resourceCulture);
            }
        }
        
        internal static string NewBomsReport_FirstOrderInfosProductionDate_Label {
            get {
                return ResourceManager.GetString("NewBomsReport.FirstOrderInfosProductionDate.Label", resourceCulture);
            }
        }
        
        internal static string NewBomsReport_RollCutBomType_Text {
            get {
                return ResourceManager.GetString("NewBomsReport.RollCutBomType.Text", resourceCulture);
            }
        }
        
        internal static string Notes_NoteAdd_Title_Label {
            get {
                return ResourceManager.GetString("Notes.NoteAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Notes_NoteEdit_Title_Label {
            get {
                return ResourceManager.GetString("Notes.NoteEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Notes_NoteView_Title_Label {
            get {
                return ResourceManager.GetString("Notes.NoteView.Title.Label", resourceCulture);
            }
        }
        
        internal static string NoteUsages_NoteUsageAdd_Title_Label {
            get {
                return ResourceManager.GetString("NoteUsages.NoteUsageAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string NoteUsages_NoteUsageEdit_Title_Label {
            get {
                return ResourceManager.GetString("NoteUsages.NoteUsageEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string NotificationList_LoadMoreItems_Label {
            get {
                return ResourceManager.GetString("NotificationList.LoadMoreItems.Label", resourceCulture);
            }
        }
        
        internal static string NotificationList_ShowOnlyRead_Label {
            get {
                return ResourceManager.GetString("NotificationList.ShowOnlyRead.Label", resourceCulture);
            }
        }
        
        internal static string NotificationList_ShowOnlyUnread_Label {
            get {
                return ResourceManager.GetString("NotificationList.ShowOnlyUnread.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_ActualCorrugatorLeadTime_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.ActualCorrugatorLeadTime.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_ActualCorrugatorProductionOrderDate_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.ActualCorrugatorProductionOrderDate.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_ActualDeliveryDate_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.ActualDeliveryDate.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_ActualLeadTime_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.ActualLeadTime.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_ActualProductionOrderDate_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.ActualProductionOrderDate.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_CommercialDelay_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.CommercialDelay.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_ExpectedLeadTime_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.ExpectedLeadTime.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_ExternalInFull_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.ExternalInFull.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_ExternalOnTime_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.ExternalOnTime.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_InitialDeliveryDate_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.InitialDeliveryDate.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_InitialProductionOrderDate_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.InitialProductionOrderDate.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_InternalCorrugatorInFull_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.InternalCorrugatorInFull.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_InternalCorrugatorOnTime_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.InternalCorrugatorOnTime.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_InternalInFull_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.InternalInFull.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_InternalOnTime_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.InternalOnTime.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_LogisticalDelay_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.LogisticalDelay.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PalletCreationDate_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PalletCreationDate.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PalletDays_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PalletDays.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PalletNumber_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PalletNumber.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PalletProductionToConfirmationLeadTime_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PalletProductionToConfirmationLeadTime.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PalletsDaysInStock_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PalletsDaysInStock.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PalletShippingDate_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PalletShippingDate.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PlannedCorrugatorLeadTime_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PlannedCorrugatorLeadTime.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PlannedCorrugatorOrderQuantity_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PlannedCorrugatorOrderQuantity.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PlannedCorrugatorProductionOrderDate_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PlannedCorrugatorProductionOrderDate.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PlannedDeliveryDate_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PlannedDeliveryDate.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PlannedDeliveryQuantity_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PlannedDeliveryQuantity.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PlannedLeadTime_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PlannedLeadTime.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_PlannedProductionOrderDate_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.PlannedProductionOrderDate.Label", resourceCulture);
            }
        }
        
        internal static string OnTimeInFullReport_Properties_ProducedCorrugatorOrderQuantity_Label {
            get {
                return ResourceManager.GetString("OnTimeInFullReport.Properties.ProducedCorrugatorOrderQuantity.Label", resourceCulture);
            }
        }
        
        internal static string OrderLeadTime_EditProductionMachineRouting_Text {
            get {
                return ResourceManager.GetString("OrderLeadTime.EditProductionMachineRouting.Text", resourceCulture);
            }
        }
        
        internal static string OrderLeadTime_FoundCompatibleProductionMachineRouting_Text {
            get {
                return ResourceManager.GetString("OrderLeadTime.FoundCompatibleProductionMachineRouting.Text", resourceCulture);
            }
        }
        
        internal static string OrderLeadTime_RoutingChanged_Text {
            get {
                return ResourceManager.GetString("OrderLeadTime.RoutingChanged.Text", resourceCulture);
            }
        }
        
        internal static string OrderRecap_AvailableBilledStock_LoadAndUnload_Label {
            get {
                return ResourceManager.GetString("OrderRecap.AvailableBilledStock.LoadAndUnload.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_CombinationsTotalNumber_Label {
            get {
                return ResourceManager.GetString("OrderRecap.CombinationsTotalNumber.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_OrderRecap_Title_Label {
            get {
                return ResourceManager.GetString("OrderRecap.OrderRecap.Title.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_PassiveInvoice_PassiveInvoice_Label {
            get {
                return ResourceManager.GetString("OrderRecap.PassiveInvoice.PassiveInvoice.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_ProductTransactions_ProductTransactions_Label {
            get {
                return ResourceManager.GetString("OrderRecap.ProductTransactions.ProductTransactions.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_ProductTransactions_SubcontractorLoadTransactions_Label {
            get {
                return ResourceManager.GetString("OrderRecap.ProductTransactions.SubcontractorLoadTransactions.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_ProductTransactions_SubcontractorUnloadTransactions_Label {
            get {
                return ResourceManager.GetString("OrderRecap.ProductTransactions.SubcontractorUnloadTransactions.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_PurchaseOrders_PurchaseOrders_Label {
            get {
                return ResourceManager.GetString("OrderRecap.PurchaseOrders.PurchaseOrders.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_PurchaseOrders_SubcontractorPurchase_Label {
            get {
                return ResourceManager.GetString("OrderRecap.PurchaseOrders.SubcontractorPurchase.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_Requirements_AcceptedRequirements_Label {
            get {
                return ResourceManager.GetString("OrderRecap.Requirements.AcceptedRequirements.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_Requirements_RawMaterialRequirements_Label {
            get {
                return ResourceManager.GetString("OrderRecap.Requirements.RawMaterialRequirements.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_Requirements_RejectedRequirements_Label {
            get {
                return ResourceManager.GetString("OrderRecap.Requirements.RejectedRequirements.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_Reservations_ClosedReservations_Label {
            get {
                return ResourceManager.GetString("OrderRecap.Reservations.ClosedReservations.Label", resourceCulture);
            }
        }
        
        internal static string OrderRecap_Reservations_RawMaterialReservations_Label {
            get {
                return ResourceManager.GetString("OrderRecap.Reservations.RawMaterialReservations.Label", resourceCulture);
            }
        }
    }
}
