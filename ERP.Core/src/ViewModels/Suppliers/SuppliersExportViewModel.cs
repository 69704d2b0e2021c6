/*
 * Defines which supplier columns can be exported and how each value is read from a supplier
 * record. The constructor hands the paginator to the generic export base and then loads the user's
 * saved field choices. ModelBuilder wraps each Supplier entity in a SupplierModel.
 * LoadExportableFields builds the field list, and each field pairs a localized label with a
 * selector on the wrapped entity and a position. Some fields read a plain supplier value, while
 * others read one property of a related record such as the city, currency or bank.
 */
using System.Collections.ObjectModel;
using En = ERP.Core.Properties.Resources;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Extensions;

namespace ERP.Core.ViewModels.Suppliers
{
    /// <summary>
    /// The two type arguments pair the model with its entity, so every field selector below
    /// receives a SupplierModel and reaches the supplier data through its Entity property.
    /// </summary>
    public class SuppliersExportViewModel : DynaExportViewModel<SupplierModel, Supplier>
    {
        #region CONSTRUCTORS & INITIALIZATION
        /// <summary>
        /// The paginator passed in is handed to the base class, so the export reads from that same
        /// paginated supplier query.
        /// </summary>
        public SuppliersExportViewModel(Paginator<Supplier> paginator) : base(paginator, false)
        {
            // Runs after the base constructor, so the saved user field choices are loaded once the
            // base is set up.
            LoadUserDynaExportableFields();
        }

        /// <summary>
        /// The entity parameter defaults to null, so a call with no argument passes null straight
        /// into the SupplierModel constructor, and whatever that constructor does with null decides
        /// the result.
        /// </summary>
        public override SupplierModel ModelBuilder(Supplier entity = null)
        {
            // A fresh model is created on every call, and no instance is kept or reused by this
            // class.
            return new SupplierModel(entity);
        }
        #endregion

        /// <summary>
        /// Each selector reads from x.Entity and not from properties of the model, so exported
        /// values come from the stored supplier record. Related records give one chosen property
        /// only. For example, the city gives its Name, the currency gives its Code rather than a
        /// description, and the bank gives its AccountNumber. Labels come from the shared
        /// resources, so several fields reuse customer labels for supplier data. Discount1,
        /// Discount2, PayDay1 and Deadline are returned as the entity holds them, with no
        /// conversion here.
        /// </summary>
        public override void LoadExportableFields()
        {
            // The base fields are loaded first, then replaced in full by the collection assigned
            // below.
            base.LoadExportableFields();
            // The number after each field is its position, from 0 to 24 with no gaps.
            ExportableFields = new ObservableCollection<DynaExportableField<Supplier, SupplierModel>>()
            {
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Default_Properties_Code_Label, x => x.Entity.Code, 0),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Default_Properties_ExternalCode_Label, x => x.Entity.ExternalCode, 1),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_BusinessName_Label, x => x.Entity.Name1, 2),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_ExtendedBusinessName1_Label, x => x.Entity.Name2, 3),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_ExtendedBusinessName2_Label, x => x.Entity.Name3, 4),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Default_Properties_Address_Label, x => x.Entity.Address, 5),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_Cap_Label, x => x.Entity.Cap, 6),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Default_Properties_City_Label, x => x.Entity.City.Name, 7),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_VatNumber_Label, x => x.Entity.VatNumber, 8),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_FiscalCode_Label, x => x.Entity.FiscalCode, 9),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_PhoneNumber_Label, x => x.Entity.PhoneNumber, 10),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_FaxNumber_Label, x => x.Entity.FaxNumber, 11),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_Email_Label, x => x.Entity.Email, 12),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_StatisticalGroup_Label, x => x.Entity.SuppliersStatisticalGroup.Description, 13),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Default_Properties_Discount1_Label, x => x.Entity.Discount1, 14),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Default_Properties_Discount2_Label, x => x.Entity.Discount2, 15),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_SalesAgent_Label, x => x.Entity.SalesAgent.Description, 16),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_PaymentMethod_Label, x => x.Entity.PaymentMethod.Description, 17),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_CarriageType_Label, x => x.Entity.CarriageType.Description, 18),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_TransportType_Label, x => x.Entity.TransportType.Description, 19),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Default_Properties_Currency_Label, x => x.Entity.Currency.Code, 20),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Bank_Properties_AccountNumber_Label, x => x.Entity.Bank.AccountNumber, 21),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Customer_Properties_PaymentMethod_Label, x => x.Entity.PaymentMethod.Description, 22),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Supplier_PayDay1_Label, x => x.Entity.PayDay1, 23),
                new DynaExportableField<Supplier, SupplierModel>(En.Entities_Default_Properties_Deadline_Label, x => x.Entity.Deadline, 24),
            };
        }
    }
}
