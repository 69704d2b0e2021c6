/*
 * Builds the list of columns that can be exported from a collection of customer-destination rows,
 * where each row carries its own destination data and a nested CustomerItem. The constructor hands
 * the row collection to the generic export base, fills ExportableFields through the
 * LoadExportableFields override, and then calls LoadUserBaseViewExportableFields from the base.
 * The override creates two ordered field lists, one for customer columns and one for destination
 * columns. It numbers the destination columns from just past the highest customer sequence and
 * stores the combined list in ExportableFields. Each field pairs a localized header from Resources
 * with a selector over a CustomerDestinationItem and an integer sequence.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using System.Linq;

namespace ERP.Core.ViewModels.CustomersView
{
    /// <summary>
    /// Export view model for CustomerDestinationItem rows; it adds no fields or state of its own
    /// and only supplies the concrete column set to BaseViewExportViewModel through the
    /// LoadExportableFields override.
    /// </summary>
    public class CustomersDestinationsViewExportViewModel : BaseViewExportViewModel<CustomerDestinationItem>
    {
        #region Constructor

        /// <summary>
        /// Call order matters here: the exportable fields are built first, then ItemsCollection is
        /// set, and only after both does LoadUserBaseViewExportableFields run, so that base method
        /// sees the final ExportableFields and the row collection when it is called.
        /// </summary>
        public CustomersDestinationsViewExportViewModel(ObservableCollection<CustomerDestinationItem> itemsCollection) : base(itemsCollection)
        {
            // Carico i campi disponibili all'export
            LoadExportableFields();
            // Sets ItemsCollection to the same collection that was already passed to the base
            // constructor, so the property and the base constructor argument refer to the one
            // caller-supplied collection.
            ItemsCollection = itemsCollection;
            // Runs last so it works on the ExportableFields list that LoadExportableFields has
            // just assigned, not on whatever was there before the override ran.
            LoadUserBaseViewExportableFields();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Override that produces the full column set for this view: customer columns with
        /// sequences 0 to 33, followed by destination columns with sequences 34 to 60, assigned to
        /// ExportableFields as a single new collection.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base implementation still runs first, but the assignment at the end of this
            // method replaces the ExportableFields property wholesale, so anything the base call
            // may have stored in that property does not survive this override.
            base.LoadExportableFields();
            // Customer columns: every selector reads through x.CustomerItem, so these values come
            // from the customer that owns the destination rather than from the destination itself.
            // Sequences run contiguously from 0 to 33 in declaration order, giving 34 entries, and
            // that order is the intended column order for this block.
            var customerFieldsExportables = new ObservableCollection<BaseViewExportableField<CustomerDestinationItem>>()
            {
            new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_Code_Label, x => x.CustomerItem.CustomerCode, 0),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_ExternalCode_Label, x => x.CustomerItem.CustomerExternalCode, 1),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_BusinessName_Label, x => x.CustomerItem.CustomerName1, 2),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_ExtendedBusinessName1_Label, x => x.CustomerItem.CustomerName2, 3),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_ExtendedBusinessName2_Label, x => x.CustomerItem.CustomerName3, 4),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_Email_Label, x => x.CustomerItem.CustomerEmail, 5),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_PhoneNumber_Label, x => x.CustomerItem.CustomerPhoneNumber, 6),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_Address_Label, x => x.CustomerItem.CustomerAddress, 7),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_Cap_Label, x => x.CustomerItem.CustomerCap, 8),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_City_Label, x => x.CustomerItem.CityName, 9),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Bank_Properties_AccountNumber_Label, x => x.CustomerItem.BankAccountNumber, 10),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_CarriageType_Label, x => x.CustomerItem.CarriageTypeDescription, 11),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_Commercial_Label, x => x.CustomerItem.CommercialDescription, 12),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_FaxNumber_Label, x => x.CustomerItem.CustomerFaxNumber, 13),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_FiscalCode_Label, x => x.CustomerItem.CustomerFiscalCode, 14),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_SalesAgent_Label, x => x.CustomerItem.SalesAgentDescription, 15),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_TransportType_Label, x => x.CustomerItem.TransportTypeDescription, 16),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_VatNumber_Label, x => x.CustomerItem.CustomerVatNumber, 17),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_InvoicePeriod_Label, x => x.CustomerItem.InvoicePeriodNameExport, 18),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_Discount1_Label, x => x.CustomerItem.CustomerDiscount1, 19),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_Discount2_Label, x => x.CustomerItem.CustomerDiscount2, 20),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_TransportArea_Label, x => x.CustomerItem.TransportAreaDescription, 21),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_PalletService_Label, x => x.CustomerItem.PalletServiceExport, 22),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_PaymentMethod_Label, x => x.CustomerItem.PaymentMethodDescription, 23),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_Deadline_Label, x => x.CustomerItem.DeadlineDescription, 24),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_Currency_Label, x => x.CustomerItem.CurrencyDescription, 25),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_Distance_Label, x => x.CustomerItem.Distance, 26),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_CollectionDays_Label, x => x.CustomerItem.CollectionDays, 27),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_CustomerStatusHistory_Properties_CustomerStatus_Label, x => x.CustomerItem.CustomerStatus, 28),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_TotalRisk_Label, x => x.CustomerItem.TotalRiskExport, 29),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_TotalCreditLimit_Label, x => x.CustomerItem.TotalCreditLimitExport, 30),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_CustomerStatusHistory_Properties_CustomerStatus_Label, x => x.CustomerItem.CustomerStatus, 31),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_RebatePercentage_Label, x => x.CustomerItem.HighestActiveRebatePercentage, 32),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_StatisticalGroup_Label, x => x.CustomerItem.StatisticalGroupFullName, 33)
            };

            // Derives the starting point for destination sequences from the customer block instead
            // of hard-coding it, so adding or renumbering customer fields shifts the destination
            // block automatically. With the current list the maximum is 33, so the first
            // destination field gets 33 + 1 = 34 and the last, at offset 27, gets 60. Max here
            // runs over a list that always has entries, since it is built just above.
            int destinationFieldsStartingOrder = customerFieldsExportables.Max(x => x.Sequence);
            // Destination columns: each header is the shared property label followed by the
            // destination subject-type label in parentheses, for example the Code label plus " ("
            // plus the destination label plus ")". This keeps these headers distinct from the
            // customer column with the same base label, such as code, address or distance.
            // Selectors read directly from the row's own destination properties. Offsets +1 to +27
            // keep the numbering contiguous after the customer block.
            var destinationFieldsExportables = new ObservableCollection<BaseViewExportableField<CustomerDestinationItem>>()
            {
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_Code_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationCode, destinationFieldsStartingOrder+1),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_ExternalCode_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationExternalCode, destinationFieldsStartingOrder+2),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_BusinessName_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationName1, destinationFieldsStartingOrder+3),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_ExtendedBusinessName1_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationName2, destinationFieldsStartingOrder+4),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_ExtendedBusinessName2_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationName3, destinationFieldsStartingOrder+5),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_Address_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationAddress, destinationFieldsStartingOrder+6),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_Cap_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationCap, destinationFieldsStartingOrder+7),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_City_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationCity, destinationFieldsStartingOrder+8),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_Province_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationProvince, destinationFieldsStartingOrder+9),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_Region_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationRegion, destinationFieldsStartingOrder+10),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_PalletService_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationsPalletServiceExport, destinationFieldsStartingOrder+11),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Default_Properties_PalletServiceDefault_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationPalletServiceFallBacksToDefaultExport, destinationFieldsStartingOrder+12),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_Distance_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationDistance, destinationFieldsStartingOrder+13),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_SalesAgent_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationSalesAgentDescription, destinationFieldsStartingOrder+14),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.ComboBoxes_TransactionTypeInvoicings_Items_Active + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationIsActiveExport, destinationFieldsStartingOrder+15),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.ComboBoxes_TransportCostAdjustmentsConditions_Items_VehicleType + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationVehicleTypeDescription, destinationFieldsStartingOrder+16),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.EntityTypes_WrappingType_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationsWrappingType, destinationFieldsStartingOrder+17),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.EntityTypes_StrappingType_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationsStrappingType, destinationFieldsStartingOrder+18),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_ProductionOrderRowRoutings_Properties_PalletTypeId_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationPalletTypeDescription, destinationFieldsStartingOrder+19),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_MaxM3_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationMaxM3, destinationFieldsStartingOrder+20),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_Customer_Properties_MaxPalletHeight_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationPalletMaxHeight, destinationFieldsStartingOrder+21),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_PalletType_Properties_Oversize1_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationOversize1, destinationFieldsStartingOrder+22),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_PalletType_Properties_Oversize2_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationOversize2, destinationFieldsStartingOrder+23),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_BomDetail_Properties_CustomLabelType_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationCustomLabelType, destinationFieldsStartingOrder+24),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_BomDetail_Properties_CustomLabelQuantity_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination  + ")", x => x.DestinationCustomLabelQuantity, destinationFieldsStartingOrder+25),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_BomDetail_Properties_StandardLabelType_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationStandardLabelType, destinationFieldsStartingOrder+26),
              new BaseViewExportableField<CustomerDestinationItem>(Resources.Entities_BomDetail_Properties_StandardLabelQuantity_Label + " (" + Resources.ComboBoxes_SubjectTypes_Items_Destination + ")", x => x.DestinationStandardLabelQuantity, destinationFieldsStartingOrder+27),
            };

            // Union yields the customer fields first and the destination fields after them,
            // dropping any element the default equality comparer treats as equal to one already
            // yielded. The result is copied into a new ObservableCollection and assigned to
            // ExportableFields, replacing the previous collection instance rather than modifying
            // it in place.
            ExportableFields = new ObservableCollection<BaseViewExportableField<CustomerDestinationItem>>(customerFieldsExportables.Union(destinationFieldsExportables));
        }

        #endregion
    }
}
