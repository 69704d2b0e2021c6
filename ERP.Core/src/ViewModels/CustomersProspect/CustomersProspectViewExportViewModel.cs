/*
 * Defines which columns the prospect customer list can export. Each field pairs a localized header
 * with a selector on CustomerItem and a number. The constructor hands the item collection to the
 * base and then calls LoadUserBaseViewExportableFields, while LoadExportableFields builds the full
 * column set.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.CustomersProspect
{
    public class CustomersProspectViewExportViewModel : BaseViewExportViewModel<CustomerItem>
    {
        /// <summary>
        /// The base receives the collection of items to export, and the base's user field loading
        /// runs as the last constructor step.
        /// </summary>
        public CustomersProspectViewExportViewModel(ObservableCollection<CustomerItem> itemsCollection) : base(itemsCollection)
        {
            LoadUserBaseViewExportableFields();
        }

        /// <summary>
        /// Runs the base logic first, then assigns a new collection to ExportableFields, so
        /// whatever it held before is replaced by the fifteen fields below.
        /// </summary>
        public override void LoadExportableFields()
        {
            base.LoadExportableFields();

            // The third argument numbers each field: the numbers run 0 to 7, then 9, then 11 to
            // 16, so 8 and 10 are not used in this list.
            var exportableFields = new ObservableCollection<BaseViewExportableField<CustomerItem>>();
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Default_Properties_Code_Label, x => x.CustomerCode, 0));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Default_Properties_ExternalCode_Label, x => x.CustomerExternalCode, 1));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_BusinessName_Label, x => x.CustomerName1, 2));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_Email_Label, x => x.CustomerEmail, 3));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_PhoneNumber_Label, x => x.CustomerPhoneNumber, 4));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Default_Properties_Address_Label, x => x.CustomerAddress, 5));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_Cap_Label, x => x.CustomerCap, 6));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Default_Properties_City_Label, x => x.CityName, 7));
            // Lookup columns such as carriage type, payment method, sales agent and transport type
            // export the related description, not an id.
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_CarriageType_Label, x => x.CarriageTypeDescription, 9));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_FaxNumber_Label, x => x.CustomerFaxNumber, 11));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_FiscalCode_Label, x => x.CustomerFiscalCode, 12));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_PaymentMethod_Label, x => x.PaymentMethodDescription, 13));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_SalesAgent_Label, x => x.SalesAgentDescription, 14));
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_TransportType_Label, x => x.TransportTypeDescription, 15));
            // The statistical group is exported through its full name.
            exportableFields.Add(new BaseViewExportableField<CustomerItem>(Properties.Resources.Entities_Customer_Properties_StatisticalGroup_Label, x => x.StatisticalGroupFullName, 16));
            ExportableFields = exportableFields;
        }
    }
}
