namespace ERP.Core.Properties {
    
    
    internal partial class Resources {
        
        internal static string Views_MainWindow_Menu_Items_CartonRequirements_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CartonRequirements.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CasesEstimate_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CasesEstimate.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CasesLightEstimate_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CasesLightEstimate.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CashRegisters_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CashRegisters.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CertificationReport {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CertificationReport", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CertificationRules_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CertificationRules.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Certifications_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Certifications.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Charges_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Charges.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ChargesManagementProductTransactionRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ChargesManagementProductTransactionRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ChargesReport {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ChargesReport", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CheckLists_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CheckLists.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Cities_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Cities.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Cleaner_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Cleaner.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ClosingCodes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ClosingCodes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ColorRecipeInkMaker_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ColorRecipeInkMaker.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Commercials_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Commercials.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ConaiCodificationPrices_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ConaiCodificationPrices.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CONAICodifications_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CONAICodifications.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ConfirmedPalletsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ConfirmedPalletsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ConsignmentStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ConsignmentStocks.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ConsumePurchaseRequests_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ConsumePurchaseRequests.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Containers_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Containers.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ContractRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ContractRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Contracts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Contracts.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ContractsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ContractsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CorrugatedSheetPurchaseOrderRowsDetailedReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CorrugatedSheetPurchaseOrderRowsDetailedReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CorrugatedSheetPurchaseOrderRowsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CorrugatedSheetPurchaseOrderRowsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CorrugatedSheetTransfer_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CorrugatedSheetTransfer.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CorrugatedSheetWastes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CorrugatedSheetWastes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CostCenterBudgets_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CostCenterBudgets.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CostCenters_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CostCenters.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Counters_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Counters.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Countries_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Countries.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CreditNoteReasons_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CreditNoteReasons.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CreditNoteRequestsManager_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CreditNoteRequestsManager.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CronJobs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CronJobs.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Currencies_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Currencies.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CustomerConsignmentStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CustomerConsignmentStocks.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CustomerMarkUps_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CustomerMarkUps.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CustomerMinimumMargins_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CustomerMinimumMargins.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CustomerRisksReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CustomerRisksReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Customers_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Customers.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CustomersProspect_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CustomersProspect.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CustomersStatisticalGroups_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CustomersStatisticalGroups.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_CustomerStatus_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.CustomerStatus.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DailyProductionReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DailyProductionReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DailyProductionReportPerPallet_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DailyProductionReportPerPallet.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Dashboard_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Dashboard.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DatabaseTableFields_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DatabaseTableFields.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DatabaseTables_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DatabaseTables.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DeadlineRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DeadlineRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Deadlines_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Deadlines.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Declarations_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Declarations.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DeclarationsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DeclarationsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DeleteSalesCatalogRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DeleteSalesCatalogRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Deliveries_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Deliveries.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DeliveriesReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DeliveriesReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DeliveryModes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DeliveryModes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Departments_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Departments.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DepositLocations_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DepositLocations.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Deposits_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Deposits.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DepositsList_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DepositsList.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DepositsMovementsRegisterReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DepositsMovementsRegisterReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Destination_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Destination.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DisalignedProducts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DisalignedProducts.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Distances_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Distances.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DistanceTransportCosts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DistanceTransportCosts.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_DistanceTransportCostsRecalc_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.DistanceTransportCostsRecalc.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Drivers_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Drivers.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Employees_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Employees.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_EmployeesDepartments_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.EmployeesDepartments.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_EmployeesDeposits_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.EmployeesDeposits.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_EstimateDetails_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.EstimateDetails.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Estimates_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Estimates.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_EstimateStructureDetails_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.EstimateStructureDetails.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_EstimateStructures_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.EstimateStructures.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ExpectedProductionReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ExpectedProductionReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FEFCOBoxes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FEFCOBoxes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FefcoBoxesFluteDefinitionAdjustments_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FefcoBoxesFluteDefinitionAdjustments.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FefcoBoxExpressions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FefcoBoxExpressions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FinalsViewer_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FinalsViewer.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FinishedGoodAlarmStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FinishedGoodAlarmStocks.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FinishedGoodOrderTransfers_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FinishedGoodOrderTransfers.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FinishedPalletQualityControl_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FinishedPalletQualityControl.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Finishings_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Finishings.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FiredProductTransactions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FiredProductTransactions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FiscalMovementsRegisterReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FiscalMovementsRegisterReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FiscalRegister_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FiscalRegister.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FluteCalendars_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FluteCalendars.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FluteDefinitions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FluteDefinitions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FluteMachineCatalogs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FluteMachineCatalogs.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FluteRecipeRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FluteRecipeRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FluteRecipes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FluteRecipes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FluteTransportCosts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FluteTransportCosts.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_FreshPallets_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.FreshPallets.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_GarbageCollection_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.GarbageCollection.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Geographic_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Geographic.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_GhostProductionManager_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.GhostProductionManager.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_HourlyMachineCatalogCosts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.HourlyMachineCatalogCosts.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_HourlyMachineFinalCosts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.HourlyMachineFinalCosts.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_InboundProdTransactions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.InboundProdTransactions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_InboundProductTransactionRowsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.InboundProductTransactionRowsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_InboundProductTransactions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.InboundProductTransactions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Inbounds_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Inbounds.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_IncidentReasons_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.IncidentReasons.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Incidents_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Incidents.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_InterventionCheckLists_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.InterventionCheckLists.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Interventions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Interventions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Inventories_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Inventories.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_InventoryValuation_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.InventoryValuation.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_InvoiceCheckProductTransactionRowLorvotec_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.InvoiceCheckProductTransactionRowLorvotec.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_InvoiceCheckProductTransactionRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.InvoiceCheckProductTransactionRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_InvoicePaymentsCheckReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.InvoicePaymentsCheckReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Invoices_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Invoices.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Iters_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Iters.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_IterTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.IterTypes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_LeadTimeCalendar_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.LeadTimeCalendar.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Letters_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Letters.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Locks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Locks.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Logs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Logs.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_LotMachineWastes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.LotMachineWastes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MachineAdjustments_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MachineAdjustments.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MachineCatalogs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MachineCatalogs.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MachineReadings_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MachineReadings.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Machines_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Machines.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MachineSections_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MachineSections.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MachinesMaterials_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MachinesMaterials.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Maintenance_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Maintenance.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MaterialPickings_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MaterialPickings.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Materials_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Materials.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MeasureUnits_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MeasureUnits.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MinimumMargins_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MinimumMargins.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MissingCartonReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MissingCartonReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MonthlyValues_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MonthlyValues.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MultiBomAssembler_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MultiBomAssembler.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_MultiBoms_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.MultiBoms.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_NewBomsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.NewBomsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Notes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Notes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_NoteUsages_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.NoteUsages.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_NoUdcInventory_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.NoUdcInventory.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_OnTimeInFullReport {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OnTimeInFullReport", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_OrderAdd_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.OrderAdd.Text", resourceCulture);
            }
        }
    }
}
