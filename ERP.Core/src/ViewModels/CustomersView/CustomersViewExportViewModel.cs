/*
 * Defines the customer view's export columns: each field pairs a localized label with a selector
 * that reads one value from a CustomerItem, plus a sequence number. The constructor passes the
 * item collection to the base class and then calls LoadUserBaseViewExportableFields.
 * LoadExportableFields runs the base implementation and replaces ExportableFields with the full
 * set of customer columns. Labels come from the strongly typed Resources class and are read when
 * the list is built.
 */
using System.Collections.ObjectModel;
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.CustomersView
{
    /// <summary>
    /// Works on CustomerItem from ERP.Database.Views, not on the CustomerDynaSearchItem used by the
    /// quick-search classes, so its selectors use that type's member names.
    /// </summary>
    public class CustomersViewExportViewModel : BaseViewExportViewModel<CustomerItem>
    {
        /// <summary>
        /// The item collection reaches the base class before the user-specific field loading below
        /// runs.
        /// </summary>
        public CustomersViewExportViewModel(ObservableCollection<CustomerItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Each call builds fresh field objects with labels read at that moment.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base implementation runs first. The assignment at the end then replaces whatever
            // collection ExportableFields held, so anything the base put there does not survive in
            // that property.
            base.LoadExportableFields();
            // There are thirty-five fields, numbered 0 to 34 with no gaps or repeats, so a column
            // appended here would continue with 35. Several columns read preformatted members
            // rather than raw values: InvoicePeriodNameExport, PalletServiceExport,
            // IsActiveString, TotalRiskExport and TotalCreditLimitExport. The sales-agent column
            // exports only SalesAgentDescription, whereas the quick-search filter also matches the
            // second agent.
            var tmpList = new ObservableCollection<BaseViewExportableField<CustomerItem>>
            {
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Default_Properties_Code_Label, customer => customer.CustomerCode, 0),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Default_Properties_ExternalCode_Label, customer => customer.CustomerExternalCode, 1),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_BusinessName_Label, customer => customer.CustomerName1, 2),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_ExtendedBusinessName1_Label, customer => customer.CustomerName2, 3),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_ExtendedBusinessName2_Label, customer => customer.CustomerName3, 4),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_Email_Label, customer => customer.CustomerEmail, 5),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_PhoneNumber_Label, customer => customer.CustomerPhoneNumber , 6),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Default_Properties_Address_Label, customer => customer.CustomerAddress , 7),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_Cap_Label, customer => customer.CustomerCap , 8),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Default_Properties_City_Label, customer => customer.CityName , 9),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Bank_Properties_AccountNumber_Label, customer => customer.BankAccountNumber , 10),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_CarriageType_Label, customer => customer.CarriageTypeDescription , 11),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_Commercial_Label, customer => customer.CommercialDescription , 12),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_FaxNumber_Label, customer => customer.CustomerFaxNumber , 13),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_FiscalCode_Label, customer => customer.CustomerFiscalCode , 14),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_SalesAgent_Label, customer => customer.SalesAgentDescription, 15),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_TransportType_Label, customer => customer.TransportTypeDescription , 16),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_VatNumber_Label, customer => customer.CustomerVatNumber, 17),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_InvoicePeriod_Label, customer => customer.InvoicePeriodNameExport , 18),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Default_Properties_Discount1_Label, customer => customer.CustomerDiscount1 , 19),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Default_Properties_Discount2_Label, customer => customer.CustomerDiscount2 , 20),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_TransportArea_Label, customer => customer.TransportAreaDescription , 21),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Default_Properties_PalletService_Label, customer => customer.PalletServiceExport , 22),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_PaymentMethod_Label, customer => customer.PaymentMethodDescription , 23),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Default_Properties_Deadline_Label, customer => customer.DeadlineDescription, 24),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Default_Properties_Currency_Label, customer => customer.CurrencyDescription, 25),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_Distance_Label, customer => customer.Distance, 26),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_CollectionDays_Label, customer => customer.CollectionDays, 27),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_CustomerStatusHistory_Properties_CustomerStatus_Label, customer => customer.CustomerStatus, 28),
                new BaseViewExportableField<CustomerItem>(Resources.EntityTypes_Rate_Label, customer => customer.RateFullName, 29),
                new BaseViewExportableField<CustomerItem>(Resources.Default_Tooltips_IsActive_Text, customer => customer.IsActiveString, 30),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_TotalRisk_Label, customer => customer.TotalRiskExport, 31),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_TotalCreditLimit_Label, customer => customer.TotalCreditLimitExport, 32),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_RebatePercentage_Label, customer => customer.HighestActiveRebatePercentage, 33),
                new BaseViewExportableField<CustomerItem>(Resources.Entities_Customer_Properties_StatisticalGroup_Label, customer => customer.StatisticalGroupFullName, 34),
            };

            // A new collection is assigned instead of filling the existing one, so any code still
            // holding the previous ExportableFields instance keeps seeing its old contents.
            ExportableFields = tmpList;
        }
    }
}
