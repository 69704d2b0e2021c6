namespace ERP.Core.Properties {
    internal partial class Resources {

        internal static string Views_MainWindow_Menu_Items_ReservationRowsReport {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ReservationRowsReport", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Reservations_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Reservations.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ReturnedPallets_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ReturnedPallets.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ReturnReasons_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ReturnReasons.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ReturnsManager_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ReturnsManager.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Roles_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Roles.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_RollCutOrderAdd_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.RollCutOrderAdd.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_RollCutProduction_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.RollCutProduction.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_RoutingDetails_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.RoutingDetails.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Routings_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Routings.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_RowMaterialUsages_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.RowMaterialUsages.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Sales_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Sales.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesAgentCommissionAdjustments_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesAgentCommissionAdjustments.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesAgents_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesAgents.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesCatalogRowLots_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesCatalogRowLots.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesCatalogRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesCatalogRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesCatalogRowsRecalc_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesCatalogRowsRecalc.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesDepartment_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesDepartment.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesOrderRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesOrderRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesOrderRowsAdvanceInvoices_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesOrderRowsAdvanceInvoices.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesOrderRowsEstimatesReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesOrderRowsEstimatesReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesOrderRowsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesOrderRowsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SalesOrders_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SalesOrders.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ScoreTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ScoreTypes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SemiFinishedProductionOrderRowsStocks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SemiFinishedProductionOrderRowsStocks.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SensibleUserMenuItems_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SensibleUserMenuItems.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Series_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Series.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Settings_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Settings.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SheetProducts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SheetProducts.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SheetsCatalogRowFormats_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SheetsCatalogRowFormats.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SheetsCatalogRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SheetsCatalogRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SheetsCatalogs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SheetsCatalogs.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SheetsCatalogsRecalc_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SheetsCatalogsRecalc.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SheetsLightEstimate_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SheetsLightEstimate.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SheetsOrderAdd_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SheetsOrderAdd.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ShippedPerProductionQualityReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ShippedPerProductionQualityReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ShippedReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ShippedReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Shippeds_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Shippeds.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ShippedsGrammage_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ShippedsGrammage.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ShippingToleranceRuleRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ShippingToleranceRuleRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ShippingToleranceRules_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ShippingToleranceRules.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Solutions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Solutions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_StatisticalGroups_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.StatisticalGroups.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Statistics_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Statistics.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_StereoAndToolsUsagesReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.StereoAndToolsUsagesReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_StereoDefinitionCatalogs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.StereoDefinitionCatalogs.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_StereoDefinitionComponentCatalogs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.StereoDefinitionComponentCatalogs.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_StereoDefinitionInks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.StereoDefinitionInks.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_StereoDefinitionPreAssemblyCatalog_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.StereoDefinitionPreAssemblyCatalog.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_StereoDefinitions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.StereoDefinitions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_StereoDefinitionsAndToolsManagement_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.StereoDefinitionsAndToolsManagement.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_StereoDefinitionsAndToolsManagementReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.StereoDefinitionsAndToolsManagementReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_StrappingTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.StrappingTypes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SubContractorDepositsMovementsRegisterReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SubContractorDepositsMovementsRegisterReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SubcontractorProductTransactionRowsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SubcontractorProductTransactionRowsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SubContractorStatusReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SubContractorStatusReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SubcontractorWorkCatalogs_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SubcontractorWorkCatalogs.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SubcontractorWorkMachines_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SubcontractorWorkMachines.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SubcontractorWorks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SubcontractorWorks.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Suppliers_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Suppliers.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SuppliersPlants_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SuppliersPlants.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SuppliersStatisticalGroups_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SuppliersStatisticalGroups.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SuppliersSubcontractorProductTransactionRowsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SuppliersSubcontractorProductTransactionRowsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SuppliersSubcontractors_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SuppliersSubcontractors.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SuspendedInboundsHandler_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SuspendedInboundsHandler.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_System_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.System.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_SystemStatus_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.SystemStatus.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TableFieldsApplicationFunctionalities_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TableFieldsApplicationFunctionalities.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Tables_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Tables.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TechnicalDataDefinition_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TechnicalDataDefinition.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ToleranceDefinitions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ToleranceDefinitions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ToolFamilies_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ToolFamilies.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_ToolFinder_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.ToolFinder.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Tools_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Tools.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TransactionTypeChildrenRules_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TransactionTypeChildrenRules.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TransactionTypePalletRules_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TransactionTypePalletRules.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TransactionTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TransactionTypes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TransferProductTransactions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TransferProductTransactions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TransformationProductTransactions_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TransformationProductTransactions.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TransportAreas_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TransportAreas.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TransportCostAdjustments_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TransportCostAdjustments.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TransportCosts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TransportCosts.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TransportCostsMenu_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TransportCostsMenu.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TransportTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TransportTypes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TrayAssemblyAutoConsumption_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TrayAssemblyAutoConsumption.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TrayAssemblyBulkSenderReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TrayAssemblyBulkSenderReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TrayAssemblyCosts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TrayAssemblyCosts.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TrayAssemblyDistanceTransportCosts_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TrayAssemblyDistanceTransportCosts.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TrayAssemblyReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TrayAssemblyReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TrendAnalysisReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TrendAnalysisReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TripPickings_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TripPickings.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TripProductTransactionRowChecks_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TripProductTransactionRowChecks.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TripRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TripRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Trips_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Trips.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TripsDeliveries_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TripsDeliveries.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TripsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TripsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TripWeightMeasurements_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TripWeightMeasurements.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_TurnoverProductTransactionRowsReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.TurnoverProductTransactionRowsReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_UnloadedPalletProductTransactionRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.UnloadedPalletProductTransactionRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Users_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Users.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_UsersCounters_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.UsersCounters.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_UserSecureFields_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.UserSecureFields.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_UsersTableFieldApplicationFunctionalities_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.UsersTableFieldApplicationFunctionalities.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Utilities_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Utilities.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Vats_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Vats.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_VehicleTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.VehicleTypes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_WarehouseProductTransactionRows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.WarehouseProductTransactionRows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_WasteQuantities_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.WasteQuantities.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_WasteReasons_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.WasteReasons.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_WMSReport_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.WMSReport.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_Workflows_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.Workflows.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Menu_Items_WrappingTypes_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Menu.Items.WrappingTypes.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Properties_Account_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Properties.Account.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Properties_Close_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Properties.Close.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Properties_Logout_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Properties.Logout.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Properties_Maximize_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Properties.Maximize.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Properties_Minimize_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Properties.Minimize.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Properties_NewWindow_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Properties.NewWindow.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Properties_Restore_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Properties.Restore.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Properties_SwitchDatabase_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Properties.SwitchDatabase.Text", resourceCulture);
            }
        }
        
        internal static string Views_MainWindow_Properties_ThisWindow_Text {
            get {
                return ResourceManager.GetString("Views.MainWindow.Properties.ThisWindow.Text", resourceCulture);
            }
        }
        
        internal static string ViewSimilarRequirements_CurrentRequirement_Text {
            get {
                return ResourceManager.GetString("ViewSimilarRequirements.CurrentRequirement.Text", resourceCulture);
            }
        }
        
        internal static string ViewSimilarRequirements_SimilarRequirements_Text {
            get {
                return ResourceManager.GetString("ViewSimilarRequirements.SimilarRequirements.Text", resourceCulture);
            }
        }
        
        internal static string WarningValidator_ValidationRules_Custom_LicensePlate_Text {
            get {
                return ResourceManager.GetString("WarningValidator.ValidationRules.Custom.LicensePlate.Text", resourceCulture);
            }
        }
        
        internal static string WasteReasons_WasteReasonAdd_Title_Label {
            get {
                return ResourceManager.GetString("WasteReasons.WasteReasonAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string WasteReasons_WasteReasonEdit_Title_Label {
            get {
                return ResourceManager.GetString("WasteReasons.WasteReasonEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string WasteReasonType_CorrugatorWaste {
            get {
                return ResourceManager.GetString("WasteReasonType.CorrugatorWaste", resourceCulture);
            }
        }
        
        internal static string WasteReasonType_ProductionWaste {
            get {
                return ResourceManager.GetString("WasteReasonType.ProductionWaste", resourceCulture);
            }
        }
        
        internal static string WasteReasonType_SetupWaste {
            get {
                return ResourceManager.GetString("WasteReasonType.SetupWaste", resourceCulture);
            }
        }
        
        internal static string WasteReasonType_SubContractor {
            get {
                return ResourceManager.GetString("WasteReasonType.SubContractor", resourceCulture);
            }
        }
        
        internal static string WasteReasonType_Unknown {
            get {
                return ResourceManager.GetString("WasteReasonType.Unknown", resourceCulture);
            }
        }
        
        internal static string WasteReasonType_WasteBefore {
            get {
                return ResourceManager.GetString("WasteReasonType.WasteBefore", resourceCulture);
            }
        }
        
        internal static string Webord_SendToWebord_Label {
            get {
                return ResourceManager.GetString("Webord.SendToWebord.Label", resourceCulture);
            }
        }
        
        internal static string Widgets_AvailableWidgets_Title_Label {
            get {
                return ResourceManager.GetString("Widgets.AvailableWidgets.Title.Label", resourceCulture);
            }
        }
        
        internal static string WMSAutoDocHelper_Errors_MissingCarrier_Text {
            get {
                return ResourceManager.GetString("WMSAutoDocHelper.Errors.MissingCarrier.Text", resourceCulture);
            }
        }
        
        internal static string WMSAutoDocHelper_Errors_MissingParams_Text {
            get {
                return ResourceManager.GetString("WMSAutoDocHelper.Errors.MissingParams.Text", resourceCulture);
            }
        }
        
        internal static string WMSAutoDocHelper_Errors_MissingTransactionType_Text {
            get {
                return ResourceManager.GetString("WMSAutoDocHelper.Errors.MissingTransactionType.Text", resourceCulture);
            }
        }
        
        internal static string WMSInventory_Actions_Failed {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.Failed", resourceCulture);
            }
        }
        
        internal static string WMSInventory_Actions_FailedSplit {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.FailedSplit", resourceCulture);
            }
        }

        internal static string WMSInventory_Actions_Ignored {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.Ignored", resourceCulture);
            }
        }

        internal static string WMSInventory_Actions_LocationChanged {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.LocationChanged", resourceCulture);
            }
        }

        internal static string WMSInventory_Actions_Ok {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.Ok", resourceCulture);
            }
        }

        internal static string WMSInventory_Actions_Restored {
            get {
                return ResourceManager.GetString("WMSInventory.Actions.Restored", resourceCulture);
            }
        }
    }
}
