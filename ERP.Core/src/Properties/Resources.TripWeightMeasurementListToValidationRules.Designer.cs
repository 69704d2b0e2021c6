namespace ERP.Core.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {
        
        internal static string TripWeightMeasurementList_Properties_RealWeightDelta_Label {
            get {
                return ResourceManager.GetString("TripWeightMeasurementList.Properties.RealWeightDelta.Label", resourceCulture);
            }
        }
        
        internal static string TripWeightMeasurementList_Properties_TheoricWeightDelta_Label {
            get {
                return ResourceManager.GetString("TripWeightMeasurementList.Properties.TheoricWeightDelta.Label", resourceCulture);
            }
        }
        
        internal static string TripWeightMeasurements_DriverPhoneNumber_Text {
            get {
                return ResourceManager.GetString("TripWeightMeasurements.DriverPhoneNumber.Text", resourceCulture);
            }
        }
        
        internal static string TripWeightMeasurements_GoodsNetWeight_Label {
            get {
                return ResourceManager.GetString("TripWeightMeasurements.GoodsNetWeight.Label", resourceCulture);
            }
        }
        
        internal static string TripWeightMeasurements_GoodsNetWeightDelta_Label {
            get {
                return ResourceManager.GetString("TripWeightMeasurements.GoodsNetWeightDelta.Label", resourceCulture);
            }
        }
        
        internal static string TripWeightMeasurements_ScheduledWeightKg_Label {
            get {
                return ResourceManager.GetString("TripWeightMeasurements.ScheduledWeightKg.Label", resourceCulture);
            }
        }
        
        internal static string TripWeightMeasurements_ShowNotWeightedTrips_Text {
            get {
                return ResourceManager.GetString("TripWeightMeasurements.ShowNotWeightedTrips.Text", resourceCulture);
            }
        }
        
        internal static string TripWeightMeasurements_ShowWeightedTrips_Text {
            get {
                return ResourceManager.GetString("TripWeightMeasurements.ShowWeightedTrips.Text", resourceCulture);
            }
        }
        
        internal static string TripWeightMeasurements_TareWeight_Label {
            get {
                return ResourceManager.GetString("TripWeightMeasurements.TareWeight.Label", resourceCulture);
            }
        }
        
        internal static string TurnoverProductTransactionRowsRepor_MustSelectDocumentDates_Label {
            get {
                return ResourceManager.GetString("TurnoverProductTransactionRowsRepor.MustSelectDocumentDates.Label", resourceCulture);
            }
        }
        
        internal static string TurnoverProductTransactionRowsRepor_MustSelectInvoceDates_Label {
            get {
                return ResourceManager.GetString("TurnoverProductTransactionRowsRepor.MustSelectInvoceDates.Label", resourceCulture);
            }
        }
        
        internal static string TurnoverProductTransactionRowsReport_Invoiced_Label {
            get {
                return ResourceManager.GetString("TurnoverProductTransactionRowsReport.Invoiced.Label", resourceCulture);
            }
        }
        
        internal static string TurnoverProductTransactionRowsReport_InvoicePaymentAmount_Label {
            get {
                return ResourceManager.GetString("TurnoverProductTransactionRowsReport.InvoicePaymentAmount.Label", resourceCulture);
            }
        }
        
        internal static string TurnoverProductTransactionRowsReport_InvoicePaymentDateFrom_Label {
            get {
                return ResourceManager.GetString("TurnoverProductTransactionRowsReport.InvoicePaymentDateFrom.Label", resourceCulture);
            }
        }
        
        internal static string TurnoverProductTransactionRowsReport_InvoicePaymentDateTo_Label {
            get {
                return ResourceManager.GetString("TurnoverProductTransactionRowsReport.InvoicePaymentDateTo.Label", resourceCulture);
            }
        }
        
        internal static string TurnoverProductTransactionRowsReport_NotInvoiced_Label {
            get {
                return ResourceManager.GetString("TurnoverProductTransactionRowsReport.NotInvoiced.Label", resourceCulture);
            }
        }
        
        internal static string TurnoverProductTransactionRowsReport_PercCONAI_Text {
            get {
                return ResourceManager.GetString("TurnoverProductTransactionRowsReport.PercCONAI.Text", resourceCulture);
            }
        }
        
        internal static string TurnoverProductTransactionRowsReport_ProductTransactionInvoiceDate_Label {
            get {
                return ResourceManager.GetString("TurnoverProductTransactionRowsReport.ProductTransactionInvoiceDate.Label", resourceCulture);
            }
        }
        
        internal static string TurnoverProductTransactionRowsReport_ProductTransactionInvoiceNumber_Label {
            get {
                return ResourceManager.GetString("TurnoverProductTransactionRowsReport.ProductTransactionInvoiceNumber.Label", resourceCulture);
            }
        }
        
        internal static string UnloadedPaperRollsReport_InUsername_Label {
            get {
                return ResourceManager.GetString("UnloadedPaperRollsReport.InUsername.Label", resourceCulture);
            }
        }
        
        internal static string UnloadedPaperRollsReport_OutUsername_Label {
            get {
                return ResourceManager.GetString("UnloadedPaperRollsReport.OutUsername.Label", resourceCulture);
            }
        }
        
        internal static string UnloadTypes_All {
            get {
                return ResourceManager.GetString("UnloadTypes.All", resourceCulture);
            }
        }
        
        internal static string UnloadTypes_Consumed {
            get {
                return ResourceManager.GetString("UnloadTypes.Consumed", resourceCulture);
            }
        }
        
        internal static string UnloadTypes_Sold {
            get {
                return ResourceManager.GetString("UnloadTypes.Sold", resourceCulture);
            }
        }
        
        internal static string UserAdd_SelectDatabaseForUserPermissionSettings_Text {
            get {
                return ResourceManager.GetString("UserAdd.SelectDatabaseForUserPermissionSettings.Text", resourceCulture);
            }
        }
        
        internal static string Users_ResetPassword_Title_Label {
            get {
                return ResourceManager.GetString("Users.ResetPassword.Title.Label", resourceCulture);
            }
        }
        
        internal static string Users_UserAdd_Title_Label {
            get {
                return ResourceManager.GetString("Users.UserAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string Users_UserEdit_Title_Label {
            get {
                return ResourceManager.GetString("Users.UserEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string Users_UserView_Title_Label {
            get {
                return ResourceManager.GetString("Users.UserView.Title.Label", resourceCulture);
            }
        }
        
        internal static string UsersCounters_UserCounterAdd_Title_Label {
            get {
                return ResourceManager.GetString("UsersCounters.UserCounterAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string UsersCounters_UserCounterEdit_Title_Label {
            get {
                return ResourceManager.GetString("UsersCounters.UserCounterEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string UserSecureField_Validators_UserAndRole_Label {
            get {
                return ResourceManager.GetString("UserSecureField.Validators.UserAndRole.Label", resourceCulture);
            }
        }
        
        internal static string UserSecureFields_UserSecureFieldAdd_Title_Label {
            get {
                return ResourceManager.GetString("UserSecureFields.UserSecureFieldAdd.Title.Label", resourceCulture);
            }
        }
        
        internal static string UserSecureFields_UserSecureFieldEdit_Title_Label {
            get {
                return ResourceManager.GetString("UserSecureFields.UserSecureFieldEdit.Title.Label", resourceCulture);
            }
        }
        
        internal static string UsersExport_UserCodeOrName_Label {
            get {
                return ResourceManager.GetString("UsersExport.UserCodeOrName.Label", resourceCulture);
            }
        }
        
        internal static string UsersExport_UserDescriptionOrSurname_Label {
            get {
                return ResourceManager.GetString("UsersExport.UserDescriptionOrSurname.Label", resourceCulture);
            }
        }
        
        internal static string UsersTableFieldApplicationFunctionalities_UsersTableFieldApplicationFunctionalitiesBulkAdd_TableFieldsApplicationFunctionalitiesFilter_PlaceHolder {
            get {
                return ResourceManager.GetString("UsersTableFieldApplicationFunctionalities.UsersTableFieldApplicationFunctionalitiesBulkAd" +
                        "d.TableFieldsApplicationFunctionalitiesFilter.PlaceHolder", resourceCulture);
            }
        }
        
        internal static string UsersTableFieldApplicationFunctionalities_UsersTableFieldApplicationFunctionalitiesBulkAdd_UsersFilter_PlaceHolder {
            get {
                return ResourceManager.GetString("UsersTableFieldApplicationFunctionalities.UsersTableFieldApplicationFunctionalitiesBulkAd" +
                        "d.UsersFilter.PlaceHolder", resourceCulture);
            }
        }
        
        internal static string Validation_ValidationRules_Custom_CashRegisterMovement_CashMustBeNotZero_Label {
            get {
                return ResourceManager.GetString("Validation.ValidationRules.Custom.CashRegisterMovement.CashMustBeNotZero.Label", resourceCulture);
            }
        }
        
        internal static string Validation_ValidationRules_Custom_Deposit_UDCHandled_Label {
            get {
                return ResourceManager.GetString("Validation_ValidationRules_Custom_Deposit_UDCHandled_Label", resourceCulture);
            }
        }
        
        internal static string Validation_ValidationRules_Custom_MustSelectHandling_Label {
            get {
                return ResourceManager.GetString("Validation.ValidationRules.Custom.MustSelectHandling.Label", resourceCulture);
            }
        }
        
        internal static string Validation_ValidationRules_InsertSubcontractorWorkCatalogAdjustments_Text {
            get {
                return ResourceManager.GetString("Validation.ValidationRules.InsertSubcontractorWorkCatalogAdjustments.Text", resourceCulture);
            }
        }
        
        internal static string ValidationActionType_AlreadyValidated {
            get {
                return ResourceManager.GetString("ValidationActionType.AlreadyValidated", resourceCulture);
            }
        }
        
        internal static string ValidationActionType_None {
            get {
                return ResourceManager.GetString("ValidationActionType.None", resourceCulture);
            }
        }
        
        internal static string ValidationActionType_Notified {
            get {
                return ResourceManager.GetString("ValidationActionType.Notified", resourceCulture);
            }
        }
        
        internal static string ValidationActionType_Rejected {
            get {
                return ResourceManager.GetString("ValidationActionType.Rejected", resourceCulture);
            }
        }
        
        internal static string ValidationActionType_Validated {
            get {
                return ResourceManager.GetString("ValidationActionType.Validated", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_AdditionalField_BooleanRequired {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.AdditionalField.BooleanRequired", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_AdditionalField_DateTimeRequired {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.AdditionalField.DateTimeRequired", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_AdditionalField_DecimalRequired {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.AdditionalField.DecimalRequired", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_AdditionalField_IntegerRequired {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.AdditionalField.IntegerRequired", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_AdditionalField_MaximumStringLength {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.AdditionalField.MaximumStringLength", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_AdditionalFieldDefinition_DefaultValueTooLong {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.AdditionalFieldDefinition.DefaultValueTooLong", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_AdditionalFieldDefinition_IntegerRequired {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.AdditionalFieldDefinition.IntegerRequired", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Boms_ConaiWeightIsOutOfToleranceWithInfoWeight_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Boms.ConaiWeightIsOutOfToleranceWithInfoWeight.Text", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_BomValidator_ClicheOnNotCompatibleMachine {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.BomValidator.ClicheOnNotCompatibleMachine", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_BomValidator_ProductionQualityFluteDefinitionAndTooFluteDefinitionDiffers {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.BomValidator.ProductionQualityFluteDefinitionAndTooFluteDefiniti" +
                        "onDiffers", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_BomValidator_ToolOnNotCuttingMachine {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.BomValidator.ToolOnNotCuttingMachine", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_AdditionalFieldDefinitions_SequenceMustNotBeNull_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.AdditionalFieldDefinitions.SequenceMustNotBeNull.Text", resourceCulture);
            }
        }
        
        internal static string Validator_Validationrules_Custom_AllDeliveriesMustHaveSameDestinationOfContract_Text {
            get {
                return ResourceManager.GetString("Validator.Validationrules.Custom.AllDeliveriesMustHaveSameDestinationOfContract.Text", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_BomDetailBctValues_BctCalculationParamMustBeUnique_Label {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.BomDetailBctValues.BctCalculationParamMustBeUnique.Label", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_BomDetailBctValues_MissingBctCalculationParam_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.BomDetailBctValues.MissingBctCalculationParam.Text", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_BomDetailBctValues_MissingBctCalculationParamValue_Label {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.BomDetailBctValues.MissingBctCalculationParamValue.Label", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_BomComponents_FirstMachine {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.BomComponents.FirstMachine", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_BomComponents_IncompatibleMachine {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.BomComponents.IncompatibleMachine", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_BomComponents_LastMachine {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.BomComponents.LastMachine", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_BomComponents_Routing {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.BomComponents.Routing", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_BomComponents_Title {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.BomComponents.Title", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_BomDetails {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.BomDetails", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_CorrugatorNoProducedInternally {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.CorrugatorNoProducedInternally", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_Customer {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.Customer", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_CuttingScores {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.CuttingScores", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_Description1 {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.Description1", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_EctGreenWarning {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.EctGreenWarning", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_GrammageGreenWarning {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.GrammageGreenWarning", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_HorizontalScores {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.HorizontalScores", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_NoCorrugatorProducedInternally {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.NoCorrugatorProducedInternally", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_NoCutter {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.NoCutter", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_NoSubcontractorSupplierBySubcontractor {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.NoSubcontractorSupplierBySubcontractor", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_PalletTypeDimensions {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.PalletTypeDimensions", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_PieceDimensionsBiggerThanToolDimensions_Label {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.PieceDimensionsBiggerThanToolDimensions.Label", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_PriceGreenWarning {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.PriceGreenWarning", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_ProductCustomerReferenceWithoutCustomer {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.ProductCustomerReferenceWithoutCustomer", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_ProductDimensions {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.ProductDimensions", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_QualityGreenWarning {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.QualityGreenWarning", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_QualityOrangeWarning {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.QualityOrangeWarning", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_QualityYellowWarning {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.QualityYellowWarning", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_RibbonScores {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.RibbonScores", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_RibbonScoresNotZero {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.RibbonScoresNotZero", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_Add_VerticalScores {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.Add.VerticalScores", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_ForceRecalc {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.ForceRecalc", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxBoxHeight {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxBoxHeight", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxBoxInternalHeight {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxBoxInternalHeight", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxBoxInternalLength {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxBoxInternalLength", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxBoxInternalWidth {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxBoxInternalWidth", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxBoxLength {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxBoxLength", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxBoxWidth {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxBoxWidth", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxFlapHeight {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxFlapHeight", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxPieceLength {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxPieceLength", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxPieceWidth {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxPieceWidth", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxSheetLength {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxSheetLength", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MaxSheetWidth {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MaxSheetWidth", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinBoxHeight {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinBoxHeight", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinBoxInternalHeight {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinBoxInternalHeight", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinBoxInternalLength {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinBoxInternalLength", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinBoxInternalWidth {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinBoxInternalWidth", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinBoxLength {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinBoxLength", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinBoxWidth {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinBoxWidth", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinFlapHeight {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinFlapHeight", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinPieceLength {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinPieceLength", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinPieceWidth {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinPieceWidth", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinSheetLength {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinSheetLength", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_MinSheetWidth {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.MinSheetWidth", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_PurchaseSupplierSheetDimensionsNotRespected_Label {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.PurchaseSupplierSheetDimensionsNotRespected.Label", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_StereoNotAvailable {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.StereoNotAvailable", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_ToolNotAvailable {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.ToolNotAvailable", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Boms_ToolStereoNotAvailable {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Boms.ToolStereoNotAvailable", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_CarriageTypes_DefaultCarriageTypeAlreadyExists {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.CarriageTypes.DefaultCarriageTypeAlreadyExists", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_CorrugatorRibbons_Label {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.CorrugatorRibbons.Label", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Currencies_DefaultCurrencyAlreadyExists {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Currencies.DefaultCurrencyAlreadyExists", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Deliveries_WeekendPlanned {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Deliveries.WeekendPlanned", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_DynaOutboundProductTransactionRows_CreditNoteAlreadyExistingWarning {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.DynaOutboundProductTransactionRows.CreditNoteAlreadyExist" +
                        "ingWarning", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_DynaSheets_MeasureWarning {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.DynaSheets.MeasureWarning", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_GarbageCollection_DestinationIsMandatory {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.GarbageCollection.DestinationIsMandatory", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_GarbageCollection_MustHaveRow {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.GarbageCollection.MustHaveRow", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_GarbageCollection_MustSelectCustomerOrSupplier {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.GarbageCollection.MustSelectCustomerOrSupplier", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_GarbageCollection_PlantIsMandatory {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.GarbageCollection.PlantIsMandatory", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Incidents_InsertCustomerOrSupplier_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Incidents.InsertCustomerOrSupplier.Text", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_MultiBoms_Code_AlreadyExist_Label {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.MultiBoms.Code.AlreadyExist.Label", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_MultiBoms_MustHaveOneComponents_Label {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.MultiBoms.MustHaveOneComponents.Label", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_MustSelectMachine_Label {
            get {
                return ResourceManager.GetString("Validator_ValidationRules_Custom_MustSelectMachine_Label", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_NotEmpty_Text {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.NotEmpty.Text", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Order_OriginalQuantityWarning_Label {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Order.OriginalQuantityWarning.Label", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Orders_Add_CheckContractDate {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.CheckContractDate", resourceCulture);
            }
        }
        
        internal static string Validator_ValidationRules_Custom_Orders_Add_CheckContractQuantity {
            get {
                return ResourceManager.GetString("Validator.ValidationRules.Custom.Orders.Add.CheckContractQuantity", resourceCulture);
            }
        }
    }
}
