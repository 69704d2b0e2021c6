/*
 * Declares which SupplierItem columns can be exported from the supplier view, and in what order.
 * Each column pairs a localized label with a selector that reads one property of the item. The
 * constructor runs the base routine that loads the user's export field setup. LoadExportableFields
 * first runs the base routine and then assigns a supplier-specific collection to ExportableFields,
 * so the list built here takes the place of whatever the base call left.
 */
using System.Collections.ObjectModel;
using ERP.Core.Properties;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;

namespace ERP.Core.ViewModels.SuppliersView
{
    public class SuppliersViewExportViewModel : BaseViewExportViewModel<SupplierItem>
    {
        public SuppliersViewExportViewModel(ObservableCollection<SupplierItem> itemsCollection)
            : base(itemsCollection)
        {
            // This runs during construction, so the base class sees the supplier field list only
            // through the LoadExportableFields override.
            LoadUserBaseViewExportableFields();
        }

        public override void LoadExportableFields()
        {
            // The base work runs first, and the assignment below then overwrites ExportableFields.
            base.LoadExportableFields();
            // There are 28 fields. Each one has a label, a selector and a position from 0 to 27 in
            // the same order as listed, and each passes false as its last argument. Several labels
            // reuse customer resource strings for the matching supplier properties. When you add a
            // column, give it the next free position so the sequence stays unbroken.
            var fields = new ObservableCollection<BaseViewExportableField<SupplierItem>>
            {
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Default_Properties_Code_Label, x => x.SupplierCode, 0, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Default_Properties_ExternalCode_Label, x => x.SupplierExternalCode, 1, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_BusinessName_Label, x => x.SupplierName1, 2, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_ExtendedBusinessName1_Label, x => x.SupplierName2, 3, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_ExtendedBusinessName2_Label, x => x.SupplierName3, 4, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Default_Properties_Address_Label, x => x.SupplierAddress, 5, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_Cap_Label, x => x.SupplierCap, 6, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Default_Properties_City_Label, x => x.CityName, 7, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_VatNumber_Label, x => x.SupplierVatNumber, 8, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_FiscalCode_Label, x => x.SupplierFiscalCode, 9, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_PhoneNumber_Label, x => x.SupplierPhoneNumber, 10, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_FaxNumber_Label, x => x.SupplierFaxNumber, 11, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_Email_Label, x => x.SupplierEmail, 12, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_StatisticalGroup_Label, x => x.StatisticalGroupDescription, 13, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Default_Properties_Discount1_Label, x => x.SupplierDiscount1, 14, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Default_Properties_Discount2_Label, x => x.SupplierDiscount2, 15, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_SalesAgent_Label, x => x.SalesAgentDescription, 16, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_PaymentMethod_Label, x => x.PaymentMethodDescription, 17, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_CarriageType_Label, x => x.CarriageTypeDescription, 18, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Customer_Properties_TransportType_Label, x => x.TransportTypeDescription, 19, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Default_Properties_Currency_Label, x => x.CurrencyCode, 20, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Bank_Properties_AccountNumber_Label, x => x.BankAccountNumber, 21, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Default_Properties_DeadlineCode_Label, x => x.DeadlineCode, 22, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Default_Properties_Deadline_Label, x => x.DeadlineDescription, 23, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Supplier_Properties_PayDays_Label, x => x.PayDays, 24, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Vat_Properties_Code_Label, x => x.VatCode, 25, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Costs_Properties_VAT_Label, x => x.VatDescription, 26, false),
                new BaseViewExportableField<SupplierItem>(Resources.Entities_Supplier_AccountingCounterpart_Label, x => x.AccountingCounterpart, 27, false),
            };
            // A whole new collection is assigned rather than the existing one being changed in
            // place.
            ExportableFields = fields;
        }

    }
}
