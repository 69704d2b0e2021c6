namespace ERP.Core.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Print all documents.
        /// </summary>
        internal static string Entities_TripPickings_Properties_PrintAllDocument {
            get {
                return ResourceManager.GetString("Entities.TripPickings.Properties.PrintAllDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print and send all documents.
        /// </summary>
        internal static string Entities_TripPickings_Properties_PrintAndSendAllDocument {
            get {
                return ResourceManager.GetString("Entities.TripPickings.Properties.PrintAndSendAllDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print document.
        /// </summary>
        internal static string Entities_TripPickings_Properties_PrintDocument {
            get {
                return ResourceManager.GetString("Entities.TripPickings.Properties.PrintDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove empty rows.
        /// </summary>
        internal static string Entities_TripPickings_Properties_RemoveEmptyRows {
            get {
                return ResourceManager.GetString("Entities.TripPickings.Properties.RemoveEmptyRows", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send document.
        /// </summary>
        internal static string Entities_TripPickings_Properties_SendDocument {
            get {
                return ResourceManager.GetString("Entities.TripPickings.Properties.SendDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View all product transactions.
        /// </summary>
        internal static string Entities_TripPickings_Properties_ViewProductTransaction {
            get {
                return ResourceManager.GetString("Entities.TripPickings.Properties.ViewProductTransaction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stocks on multiple deposits.
        /// </summary>
        internal static string Entities_TripPlannings_Warnings_StocksOnMultipleDeposits_Label {
            get {
                return ResourceManager.GetString("Entities.TripPlannings.Warnings.StocksOnMultipleDeposits.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This customer can only add rows from WMS.
        /// </summary>
        internal static string Entities_TripRow_Properties_CanAddRowsFromWMS_Label {
            get {
                return ResourceManager.GetString("Entities.TripRow.Properties.CanAddRowsFromWMS.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one pallet has been deleted.
        /// </summary>
        internal static string Entities_TripRow_Properties_DeletedPalletsAlert_Label {
            get {
                return ResourceManager.GetString("Entities.TripRow.Properties.DeletedPalletsAlert.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edited.
        /// </summary>
        internal static string Entities_TripRow_Properties_Edited_Label {
            get {
                return ResourceManager.GetString("Entities.TripRow.Properties.Edited.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t have all the EPAL pallets entered.
        /// </summary>
        internal static string Entities_TripRow_Properties_NoPalletsAlert_Label {
            get {
                return ResourceManager.GetString("Entities.TripRow.Properties.NoPalletsAlert.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to UDC planned.
        /// </summary>
        internal static string Entities_TripRow_Properties_PlannedUdcNumber_Label {
            get {
                return ResourceManager.GetString("Entities.TripRow.Properties.PlannedUdcNumber.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Truckload/Container Value m3.
        /// </summary>
        internal static string Entities_TripRow_Properties_TruckloadM3_Label {
            get {
                return ResourceManager.GetString("Entities.TripRow.Properties.TruckloadM3.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not all pallets have been unloaded.
        /// </summary>
        internal static string Entities_TripRow_Properties_UnloadedPalletsAlert_Label {
            get {
                return ResourceManager.GetString("Entities.TripRow.Properties.UnloadedPalletsAlert.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found difference between shipping quantity and production.
        /// </summary>
        internal static string Entities_TripRowAdaptQuantityToProduction_Properties_FoundDifferenceBetweenShippingQuantityAndProduction_Label {
            get {
                return ResourceManager.GetString("Entities.TripRowAdaptQuantityToProduction.Properties.FoundDifferenceBetweenShippingQu" +
                        "antityAndProduction.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copied SSCC.
        /// </summary>
        internal static string Entities_TripRowPallet_Properties_CopiedSscc_Label {
            get {
                return ResourceManager.GetString("Entities.TripRowPallet.Properties.CopiedSscc.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy SSCC.
        /// </summary>
        internal static string Entities_TripRowPallet_Properties_CopySscc_Label {
            get {
                return ResourceManager.GetString("Entities.TripRowPallet.Properties.CopySscc.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Must ship all pallets.
        /// </summary>
        internal static string Entities_TripRows_Properties_MustShipAllPallets_Label {
            get {
                return ResourceManager.GetString("Entities.TripRows.Properties.MustShipAllPallets.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customers.
        /// </summary>
        internal static string Entities_Trips_Customers_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Customers.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customers&apos; code.
        /// </summary>
        internal static string Entities_Trips_CustomersCode_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.CustomersCode.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents numbers.
        /// </summary>
        internal static string Entities_Trips_DocumentsNumbers_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.DocumentsNumbers.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application seal.
        /// </summary>
        internal static string Entities_Trips_Properties_ApplicationSealIdentifier_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.ApplicationSealIdentifier.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Break seal.
        /// </summary>
        internal static string Entities_Trips_Properties_BreakSealIdentifier_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.BreakSealIdentifier.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate transport costs.
        /// </summary>
        internal static string Entities_Trips_Properties_CalculateTransportCost_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.CalculateTransportCost.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate invoice document.
        /// </summary>
        internal static string Entities_Trips_Properties_GenerateInvoiceDocument_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.GenerateInvoiceDocument.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only trips with issue date..
        /// </summary>
        internal static string Entities_Trips_Properties_OnlyTripsWithIssueDate_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.OnlyTripsWithIssueDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only trips without customer issue date..
        /// </summary>
        internal static string Entities_Trips_Properties_OnlyTripsWithoutCustomerIssueDate_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.OnlyTripsWithoutCustomerIssueDate.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open invoice document.
        /// </summary>
        internal static string Entities_Trips_Properties_OpenInvoiceDocument_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.OpenInvoiceDocument.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to External seal identifier.
        /// </summary>
        internal static string Entities_Trips_Properties_SealIdentifier_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.SealIdentifier.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Should auto create outbound.
        /// </summary>
        internal static string Entities_Trips_Properties_ShouldAutoCreateOutbound_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.ShouldAutoCreateOutbound.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seals.
        /// </summary>
        internal static string Entities_Trips_Properties_TripSeals_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.TripSeals.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add new seal.
        /// </summary>
        internal static string Entities_Trips_Properties_TripSealsAdd_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.TripSealsAdd.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit seal.
        /// </summary>
        internal static string Entities_Trips_Properties_TripSealsEdit_Label {
            get {
                return ResourceManager.GetString("Entities.Trips.Properties.TripSealsEdit.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Complete.
        /// </summary>
        internal static string Entities_UnloadedPaperRoll_Properties_UnloadType_Label {
            get {
                return ResourceManager.GetString("Entities.UnloadedPaperRoll.Properties.UnloadType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This user can assign periods.
        /// </summary>
        internal static string Entities_User_Assign_Label {
            get {
                return ResourceManager.GetString("Entities.User.Assign.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assign customer.
        /// </summary>
        internal static string Entities_User_AssignCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.User.AssignCustomer.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Authentication entity.
        /// </summary>
        internal static string Entities_User_Properties_AuthenticationEntity_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.AuthenticationEntity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assigned computer.
        /// </summary>
        internal static string Entities_User_Properties_ComputerFullName_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.ComputerFullName.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created on.
        /// </summary>
        internal static string Entities_User_Properties_CreatedOn_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.CreatedOn.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Department.
        /// </summary>
        internal static string Entities_User_Properties_Department_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.Department.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is online.
        /// </summary>
        internal static string Entities_User_Properties_IsOnline_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.IsOnline.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Persistent.
        /// </summary>
        internal static string Entities_User_Properties_IsPersistent_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.IsPersistent.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Files.
        /// </summary>
        internal static string Entities_User_Properties_LoadSignature_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.LoadSignature.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max cost id.
        /// </summary>
        internal static string Entities_User_Properties_MaxCostId_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.MaxCostId.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min cost id.
        /// </summary>
        internal static string Entities_User_Properties_MinCostId_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.MinCostId.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sessions.
        /// </summary>
        internal static string Entities_User_Properties_Sessions_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.Sessions.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show online only users.
        /// </summary>
        internal static string Entities_User_Properties_ShowOnlineOnly_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.ShowOnlineOnly.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Silent cost id.
        /// </summary>
        internal static string Entities_User_Properties_SilentCostId_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.SilentCostId.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System specifications.
        /// </summary>
        internal static string Entities_User_Properties_SystemSpecifications_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.SystemSpecifications.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows username.
        /// </summary>
        internal static string Entities_User_Properties_WindowsUsername_Label {
            get {
                return ResourceManager.GetString("Entities.User.Properties.WindowsUsername.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available companies.
        /// </summary>
        internal static string Entities_Users_Properties_AvailableCompanies_Label {
            get {
                return ResourceManager.GetString("Entities.Users.Properties.AvailableCompanies.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm password.
        /// </summary>
        internal static string Entities_Users_Properties_ConfirmPassword_Label {
            get {
                return ResourceManager.GetString("Entities.Users.Properties.ConfirmPassword.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Associate to existing employee.
        /// </summary>
        internal static string Entities_Users_Properties_ExistingEmployee_Label {
            get {
                return ResourceManager.GetString("Entities.Users.Properties.ExistingEmployee.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Password.
        /// </summary>
        internal static string Entities_Users_Properties_Password_Label {
            get {
                return ResourceManager.GetString("Entities.Users.Properties.Password.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Should reset password.
        /// </summary>
        internal static string Entities_Users_Properties_ShouldResetPassword_Label {
            get {
                return ResourceManager.GetString("Entities.Users.Properties.ShouldResetPassword.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Username.
        /// </summary>
        internal static string Entities_Users_Properties_Username_Label {
            get {
                return ResourceManager.GetString("Entities.Users.Properties.Username.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Avaiable fields.
        /// </summary>
        internal static string Entities_UsersTableFieldApplicationFunctionalities_Properties_AvailableFields_Label {
            get {
                return ResourceManager.GetString("Entities.UsersTableFieldApplicationFunctionalities.Properties.AvailableFields.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fields currently used.
        /// </summary>
        internal static string Entities_UsersTableFieldApplicationFunctionalities_Properties_FieldsCurrentlyUsed_Label {
            get {
                return ResourceManager.GetString("Entities.UsersTableFieldApplicationFunctionalities.Properties.FieldsCurrentlyUsed.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort index.
        /// </summary>
        internal static string Entities_UsersTableFieldApplicationFunctionalities_Properties_SortIndex_Label {
            get {
                return ResourceManager.GetString("Entities.UsersTableFieldApplicationFunctionalities.Properties.SortIndex.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table field application fun...tionality.
        /// </summary>
        internal static string Entities_UsersTableFieldApplicationFunctionalities_Properties_TableFieldApplicationFunctionality_Label {
            get {
                return ResourceManager.GetString("Entities.UsersTableFieldApplicationFunctionalities.Properties.TableFieldApplicationFunc" +
                        "tionality.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        internal static string Entities_UsersTableFieldApplicationFunctionalities_Properties_User_Label {
            get {
                return ResourceManager.GetString("Entities.UsersTableFieldApplicationFunctionalities.Properties.User.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        internal static string Entities_UsersTableFieldApplicationFunctionalities_Properties_Width_Label {
            get {
                return ResourceManager.GetString("Entities.UsersTableFieldApplicationFunctionalities.Properties.Width.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code.
        /// </summary>
        internal static string Entities_Vat_Properties_Code_Label {
            get {
                return ResourceManager.GetString("Entities.Vat.Properties.Code.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Truckload/Container Value m3.
        /// </summary>
        internal static string Entities_VehicleTpe_Properties_AvailableM3_Label {
            get {
                return ResourceManager.GetString("Entities.VehicleTpe.Properties.AvailableM3.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Truckload volume m3.
        /// </summary>
        internal static string Entities_VehicleTpe_Properties_TheoreticalAvailableM3_Label {
            get {
                return ResourceManager.GetString("Entities.VehicleTpe.Properties.TheoreticalAvailableM3.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product transaction row.
        /// </summary>
        internal static string Entities_WasteQuantity_Properties_ProductTransactionRow_Label {
            get {
                return ResourceManager.GetString("Entities.WasteQuantity.Properties.ProductTransactionRow.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waste reason.
        /// </summary>
        internal static string Entities_WasteReasonQuantity_Properties_WasteReason_Label {
            get {
                return ResourceManager.GetString("Entities.WasteReasonQuantity.Properties.WasteReason.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Return to the normal flow.
        /// </summary>
        internal static string Entities_WasteReasons_Properties_NotConsumed_Label {
            get {
                return ResourceManager.GetString("Entities.WasteReasons.Properties.NotConsumed.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place on mixed pallet.
        /// </summary>
        internal static string Entities_Wastes_Properties_CreateProductTransactionRow_Label {
            get {
                return ResourceManager.GetString("Entities.Wastes.Properties.CreateProductTransactionRow.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cases.
        /// </summary>
        internal static string Entities_Widget_LogisticWidget_Cases_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.LogisticWidget.Cases.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sold PF.
        /// </summary>
        internal static string Entities_Widget_Properties_AmountVA_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.AmountVA.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sold PF as MQ.
        /// </summary>
        internal static string Entities_Widget_Properties_AmountVAMQ_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.AmountVAMQ.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sold PF as Perc.
        /// </summary>
        internal static string Entities_Widget_Properties_AmountVAPerc_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.AmountVAPerc.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sold PF as percentage.
        /// </summary>
        internal static string Entities_Widget_Properties_AmountVAPercText_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.AmountVAPercText.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sold units.
        /// </summary>
        internal static string Entities_Widget_Properties_AmountVAUnit_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.AmountVAUnit.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cases.
        /// </summary>
        internal static string Entities_Widget_Properties_Cases_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.Cases.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cases per customer.
        /// </summary>
        internal static string Entities_Widget_Properties_CasesPerCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.CasesPerCustomer.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closed P.O.
        /// </summary>
        internal static string Entities_Widget_Properties_ClosedPurchaseOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.ClosedPurchaseOrders.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customers with orders.
        /// </summary>
        internal static string Entities_Widget_Properties_CustomersWithOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.CustomersWithOrders.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delayed orders.
        /// </summary>
        internal static string Entities_Widget_Properties_DelayedOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.DelayedOrders.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delayed P.O.
        /// </summary>
        internal static string Entities_Widget_Properties_DelayedPurchaseOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.DelayedPurchaseOrders.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destinations.
        /// </summary>
        internal static string Entities_Widget_Properties_Destinations_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.Destinations.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PF pallets.
        /// </summary>
        internal static string Entities_Widget_Properties_FinishedGoodPallets_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.FinishedGoodPallets.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kg (PF).
        /// </summary>
        internal static string Entities_Widget_Properties_Kg_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.Kg.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logistic.
        /// </summary>
        internal static string Entities_Widget_Properties_Logistic_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.Logistic.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to m2 (PF).
        /// </summary>
        internal static string Entities_Widget_Properties_M2_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.M2.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to m2 (PF) per customer.
        /// </summary>
        internal static string Entities_Widget_Properties_M2PerCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.M2PerCustomer.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to m3 (PF).
        /// </summary>
        internal static string Entities_Widget_Properties_M3_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.M3.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Negative value.
        /// </summary>
        internal static string Entities_Widget_Properties_NegativeValue_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.NegativeValue.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Net m2.
        /// </summary>
        internal static string Entities_Widget_Properties_NetM2_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.NetM2.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of documents today.
        /// </summary>
        internal static string Entities_Widget_Properties_NumberDocumentsToday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.NumberDocumentsToday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of documents yesterday.
        /// </summary>
        internal static string Entities_Widget_Properties_NumberDocumentsYesterday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.NumberDocumentsYesterday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opened P.O.
        /// </summary>
        internal static string Entities_Widget_Properties_OpenedPurchaseOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.OpenedPurchaseOrders.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ordered.
        /// </summary>
        internal static string Entities_Widget_Properties_Ordered_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.Ordered.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Order m3.
        /// </summary>
        internal static string Entities_Widget_Properties_OrderM3_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.OrderM3.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orders added last 7 days.
        /// </summary>
        internal static string Entities_Widget_Properties_OrdersAddedLast7Days_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.OrdersAddedLast7Days.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orders added today.
        /// </summary>
        internal static string Entities_Widget_Properties_OrdersAddedToday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.OrdersAddedToday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orders to deliver.
        /// </summary>
        internal static string Entities_Widget_Properties_OrdersToDeliver_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.OrdersToDeliver.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orders value today.
        /// </summary>
        internal static string Entities_Widget_Properties_OrdersValueToday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.OrdersValueToday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Others.
        /// </summary>
        internal static string Entities_Widget_Properties_Others_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.Others.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PF pallets entered today.
        /// </summary>
        internal static string Entities_Widget_Properties_PalletsBoard_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.PalletsBoard.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pallets producted today.
        /// </summary>
        internal static string Entities_Widget_Properties_PalletsProductedToday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.PalletsProductedToday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pallets producted yesterday.
        /// </summary>
        internal static string Entities_Widget_Properties_PalletsProductedYesterday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.PalletsProductedYesterday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pallets shipped today.
        /// </summary>
        internal static string Entities_Widget_Properties_PalletsShippedToday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.PalletsShippedToday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pallets shipped yesterday.
        /// </summary>
        internal static string Entities_Widget_Properties_PalletsShippedYesterday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.PalletsShippedYesterday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paper roll pallets entered today.
        /// </summary>
        internal static string Entities_Widget_Properties_PaperRoll_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.PaperRoll.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to m3 (WIP).
        /// </summary>
        internal static string Entities_Widget_Properties_ProducedM3_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.ProducedM3.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work in process pallets in stock.
        /// </summary>
        internal static string Entities_Widget_Properties_ProductTransactionsBoard_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.ProductTransactionsBoard.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchased.
        /// </summary>
        internal static string Entities_Widget_Properties_Purchased_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.Purchased.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchased per product category.
        /// </summary>
        internal static string Entities_Widget_Properties_PurchasedPerProductCategory_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.PurchasedPerProductCategory.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchased per supplier.
        /// </summary>
        internal static string Entities_Widget_Properties_PurchasedPerSupplier_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.PurchasedPerSupplier.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Purchase orders.
        /// </summary>
        internal static string Entities_Widget_Properties_PurchaseOrdersBoard_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.PurchaseOrdersBoard.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pz
        ///.
        /// </summary>
        internal static string Entities_Widget_Properties_Pz_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.Pz.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raw materials P.O.
        /// </summary>
        internal static string Entities_Widget_Properties_RawMaterialPurchaseOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.RawMaterialPurchaseOrders.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raw material pallets in stock.
        /// </summary>
        internal static string Entities_Widget_Properties_RowMaterialPallets_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.RowMaterialPallets.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raw material pallets consumed today.
        /// </summary>
        internal static string Entities_Widget_Properties_RowMaterialPalletsConsummatedToday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.RowMaterialPalletsConsummatedToday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raw material pallets consumed yesterday.
        /// </summary>
        internal static string Entities_Widget_Properties_RowMaterialPalletsConsummatedYesterday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.RowMaterialPalletsConsummatedYesterday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raw material pallets entered today.
        /// </summary>
        internal static string Entities_Widget_Properties_RowMaterialPalletsEnteredToday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.RowMaterialPalletsEnteredToday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Raw material pallets entered yesterday.
        /// </summary>
        internal static string Entities_Widget_Properties_RowMaterialPalletsEnteredYesterday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.RowMaterialPalletsEnteredYesterday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales orders.
        /// </summary>
        internal static string Entities_Widget_Properties_SalesOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.SalesOrders.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sales orders by day.
        /// </summary>
        internal static string Entities_Widget_Properties_SalesOrdersPerCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.SalesOrdersPerCustomer.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orders per product family.
        /// </summary>
        internal static string Entities_Widget_Properties_SalesOrdersPerProductCategory_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.SalesOrdersPerProductCategory.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sold.
        /// </summary>
        internal static string Entities_Widget_Properties_Sold_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.Sold.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sold by day.
        /// </summary>
        internal static string Entities_Widget_Properties_SoldByDay_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.SoldByDay.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sold per customer.
        /// </summary>
        internal static string Entities_Widget_Properties_SoldPerCustomer_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.SoldPerCustomer.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sold per product family.
        /// </summary>
        internal static string Entities_Widget_Properties_SoldPerProductCategory_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.SoldPerProductCategory.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value can&apos;t be higher than 100%.
        /// </summary>
        internal static string Entities_Widget_Properties_SoldPieErrorMessage_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.SoldPieErrorMessage.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total m2.
        /// </summary>
        internal static string Entities_Widget_Properties_TotalMQ_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.TotalMQ.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turnover.
        /// </summary>
        internal static string Entities_Widget_Properties_Turnover_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.Turnover.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turnover today.
        /// </summary>
        internal static string Entities_Widget_Properties_TurnoverToday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.TurnoverToday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Today turnover.
        /// </summary>
        internal static string Entities_Widget_Properties_TurnoverTodayOther_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.TurnoverTodayOther.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turnover yesterday.
        /// </summary>
        internal static string Entities_Widget_Properties_TurnoverYesterday_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.TurnoverYesterday.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yesterday turnover.
        /// </summary>
        internal static string Entities_Widget_Properties_TurnoverYesterdayOther_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.TurnoverYesterdayOther.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orders.
        /// </summary>
        internal static string Entities_Widget_Properties_YesterdayValueOrders_Label {
            get {
                return ResourceManager.GetString("Entities.Widget.Properties.YesterdayValueOrders.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Action type.
        /// </summary>
        internal static string Entities_WMSReport_Properties_ActionType_Label {
            get {
                return ResourceManager.GetString("Entities.WMSReport.Properties.ActionType.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Work types.
        /// </summary>
        internal static string Entities_WorkTypes_Properties_WorkTypes_Label {
            get {
                return ResourceManager.GetString("Entities.WorkTypes.Properties.WorkTypes.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Combinação.
        /// </summary>
        internal static string Entitites_Combination_Label {
            get {
                return ResourceManager.GetString("Entitites.Combination.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Combinações.
        /// </summary>
        internal static string Entitites_Combinations_Label {
            get {
                return ResourceManager.GetString("Entitites.Combinations.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Counter with this combination existing, please create another one!.
        /// </summary>
        internal static string Entitites_Counter_Properties_SameCombinationExisting_Label {
            get {
                return ResourceManager.GetString("Entitites.Counter.Properties.SameCombinationExisting.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Code.
        /// </summary>
        internal static string Entitites_Producs_Properties_ProductCode_Label {
            get {
                return ResourceManager.GetString("Entitites.Producs.Properties.ProductCode.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ordered bigger than catalog order quantity.
        /// </summary>
        internal static string Entity_CatalogRows_OrderQuantityRefered_Label {
            get {
                return ResourceManager.GetString("Entity.CatalogRows.OrderQuantityRefered.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unsuitable.
        /// </summary>
        internal static string Entity_ProductTransactionRow_Properties_Unsuitable_Label {
            get {
                return ResourceManager.GetString("Entity.ProductTransactionRow.Properties.Unsuitable.Label", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Activity.
        /// </summary>
        internal static string EntityTypes_Activity_Label {
            get {
                return ResourceManager.GetString("EntityTypes.Activity.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity choice.
        /// </summary>
        internal static string EntityTypes_ActivityChoice_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ActivityChoice.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity hierarchy.
        /// </summary>
        internal static string EntityTypes_ActivityHierarchy_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ActivityHierarchy.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity status.
        /// </summary>
        internal static string EntityTypes_ActivityStatus_Label {
            get {
                return ResourceManager.GetString("EntityTypes.ActivityStatus.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional field.
        /// </summary>
        internal static string EntityTypes_AdditionalField_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AdditionalField.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional field definition.
        /// </summary>
        internal static string EntityTypes_AdditionalFieldDefinition_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AdditionalFieldDefinition.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address.
        /// </summary>
        internal static string EntityTypes_AddressBook_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AddressBook.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address details.
        /// </summary>
        internal static string EntityTypes_AddressBookDetail_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AddressBookDetail.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Addresses.
        /// </summary>
        internal static string EntityTypes_AddressBooks_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AddressBooks.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alarm stocks.
        /// </summary>
        internal static string EntityTypes_AlarmStocks_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AlarmStocks.Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternative Stereos Definitions.
        /// </summary>
        internal static string EntityTypes_AlternativeStereoDefinitions_Label {
            get {
                return ResourceManager.GetString("EntityTypes.AlternativeStereoDefinitions.Label", resourceCulture);
            }
        }
    }
}
