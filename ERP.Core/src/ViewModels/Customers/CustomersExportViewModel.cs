/*
 * Defines which customer columns can be exported and how each value is read. The constructor
 * passes the paginator and a false flag to the base class, then calls
 * LoadUserDynaExportableFields. ModelBuilder wraps a Customer entity in a CustomerModel, and the
 * selectors run against that model. LoadExportableFields first lets the base class do its loading,
 * then replaces ExportableFields with a new collection of 23 fields. Each field pairs a resource
 * label, a selector and a position.
 */
using System.Collections.ObjectModel;
using System.Linq.Expressions;

using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.Properties;
using ERP.Database;
using ERP.Domain.Components.Paginator;

namespace ERP.Core.ViewModels.Customers
{
    public class CustomersExportViewModel : DynaExportViewModel<CustomerModel, Customer>
    {
        #region Constructors

        /// <summary>
        /// This call is in the constructor body, so it runs only after the base constructor has
        /// received the paginator.
        /// </summary>
        public CustomersExportViewModel(Paginator<Customer> paginator) : base(paginator, false) { LoadUserDynaExportableFields(); }

        #endregion

        #region Methods

        /// <summary>
        /// The entity argument defaults to null, so callers can ask for a model without passing an
        /// entity.
        /// </summary>
        public override CustomerModel ModelBuilder(Customer entity = null) { return new CustomerModel(entity); }

        public override void LoadExportableFields()
        {
            // The base implementation runs first. Any ExportableFields value it assigns is
            // overwritten by the assignment at the end of this method.
            base.LoadExportableFields();
            // The third argument numbers the fields 0 to 22 in list order, so a new field would
            // take 23. Selectors such as x.Entity.City.Name or x.Entity.Bank.AccountNumber walk
            // navigation properties with no null check in the lambda. InvoicePeriod and
            // PalletServiceDescription are read from CustomerModel, not from the entity.
            ObservableCollection<DynaExportableField<Customer, CustomerModel>> exportableFields = new ObservableCollection<DynaExportableField<Customer, CustomerModel>>
            {
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_CustomerCode_Label, x => x.Entity.Code, 0),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_Name1_Label, x => x.Entity.Name1, 1),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_Email_Label, x => x.Entity.Email, 2),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_PhoneNumber_Label, x => x.Entity.PhoneNumber, 3),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Default_Properties_Address_Label, x => x.Entity.Address, 4),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_Cap_Label, x => x.Entity.Cap, 5),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Default_Properties_City_Label, x => x.Entity.City.Name, 6),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Bank_Properties_AccountNumber_Label, x => x.Entity.Bank.AccountNumber, 7),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_CarriageType_Label, x => x.Entity.CarriageType.Description, 8),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_Commercial_Label, x => x.Entity.Commercial.Description, 9),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_FaxNumber_Label, x => x.Entity.FaxNumber, 10),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_FiscalCode_Label, x => x.Entity.FiscalCode, 11),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_PaymentMethod_Label, x => x.Entity.PaymentMethod.Description, 12),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_SalesAgent_Label, x => x.Entity.SalesAgent.Description, 13),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_SalesAgent2_Label, x => x.Entity.SalesAgent2.Description, 14),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_TransportType_Label, x => x.Entity.TransportType.Description, 15),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_VatNumber_Label, x => x.Entity.VatNumber, 16),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_InvoicePeriod_Label, x => x.InvoicePeriod, 17),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Default_Properties_Discount1_Label, x => x.Entity.Discount1, 18),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Default_Properties_Discount2_Label, x => x.Entity.Discount2, 19),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_TransportArea_Label, x => x.Entity.TransportArea.Description, 20),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Default_Properties_PalletService_Label, x => x.PalletServiceDescription, 21),
                new DynaExportableField<Customer, CustomerModel>(Resources.Entities_Customer_Properties_StatisticalGroup_Label, x => x.Entity.CustomersStatisticalGroup.Description, 22),
            };
            // The freshly built collection becomes the export field set, whatever was loaded
            // before.
            ExportableFields = exportableFields;
        }

        #endregion
    }
}
