/*
 * Wraps an AddressBook entity in a BaseModel. It also exposes, as static properties, the ids of
 * the address book detail kinds and of the uses for customers, suppliers, carriers and deposits,
 * all taken from settings. GetCustomerPeopleNames turns a customer's or supplier's loaded address
 * books into a comma-separated list of names for one use.
 */
using System.Collections.Generic;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of an address book entry (a person or office of a customer, supplier, carrier,
    /// deposit or destination) with its details: e-mail, telephone or fax values, each for one
    /// use (order confirmation, quote, despatch advice...). The ids of the uses and kinds are
    /// settings.
    /// </summary>
    public class AddressBookModel : BaseModel<AddressBook, IGenericTable<ITableField>>
    {
        #region Detail kinds and uses

        /// <summary>
        /// Builds the setting key and reads it on every access. For example,
        /// Id("AddressBookDocumentTypes", "Email") reads
        /// "Advanced.ComboBoxItemsIds.AddressBookDocumentTypes:Email".
        /// </summary>
        private static int Id(string comboBox, string item) => AppSettings.GetValue<int>($"Advanced.ComboBoxItemsIds.{comboBox}:{item}");

        public static int EmailTypeId => Id("AddressBookDocumentTypes", "Email");

        public static int EmailCcTypeId => Id("AddressBookDocumentTypes", "MailCc");

        public static int TelephoneTypeId => Id("AddressBookDocumentTypes", "Telephone");

        public static int FaxTypeId => Id("AddressBookDocumentTypes", "Fax");

        public static int CustomerOrderConfirmationTypeId => Id("AddressBookCustomerAddressTypes", "OrderConfirmation");

        public static int CustomerQuoteTypeId => Id("AddressBookCustomerAddressTypes", "Quote");

        public static int CustomerDespatchAdviceTypeId => Id("AddressBookCustomerAddressTypes", "DespatchAdvice");

        public static int CustomerDespatchAdviceValueTypeId => Id("AddressBookCustomerAddressTypes", "DespatchAdviceValue");

        public static int CustomerOtherTypeId => Id("AddressBookCustomerAddressTypes", "Other");

        public static int CustomerPalletRemindTypeId => Id("AddressBookCustomerAddressTypes", "PalletRemind");

        public static int CustomerWebordTypeId => Id("AddressBookCustomerAddressTypes", "Webord");

        public static int CustomerSalesCatalogRowId => Id("AddressBookCustomerAddressTypes", "SalesCatalogRow");

        public static int SupplierPurchaseOrderTypeId => Id("AddressBookSupplierAddressTypes", "PurchaseOrder");

        public static int SupplierPurchaseQuoteTypeId => Id("AddressBookSupplierAddressTypes", "PurchaseQuote");

        public static int SupplierDespatchAdviceTypeId => Id("AddressBookSupplierAddressTypes", "DespatchAdvice");

        public static int SupplierCarrierDespatchAdviceTypeId => Id("AddressBookSupplierAddressTypes", "CarrierDespatchAdvice");

        public static int SupplierOtherTypeId => Id("AddressBookSupplierAddressTypes", "Other");

        public static int SupplierPalletRemindTypeId => Id("AddressBookSupplierAddressTypes", "PalletRemind");

        public static int SupplierWebordTypeId => Id("AddressBookSupplierAddressTypes", "Webord");

        public static int CarrierDespatchAdviceTypeId => Id("AddressBookCarrierAddressTypes", "DespatchAdvice");

        public static int DepositDespatchAdviceTypeId => Id("AddressBookDepositAddressTypes", "DespatchAdvice");

        #endregion

        #region Constructors

        public AddressBookModel() : base() { }

        /// <summary>
        /// A null entity is replaced by a new AddressBook, so the model always wraps an entity.
        /// </summary>
        public AddressBookModel(AddressBook entity) : base(entity ?? new AddressBook()) { }

        public AddressBookModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }

        public AddressBookModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        #endregion

        #region People

        /// <summary>
        /// The names of a customer's address book entries that have a detail for the use, joined
        /// by ", " (the loaded address books and details are read).
        /// </summary>
        public static string GetCustomerPeopleNames(Customer customer, int addressTypeId) => PeopleNames(customer?.AddressBooks, addressTypeId);

        /// <summary>
        /// Applies the same rule to a supplier's address books; a null supplier gives an empty
        /// string.
        /// </summary>
        public static string GetCustomerPeopleNames(Supplier supplier, int addressTypeId) => PeopleNames(supplier?.AddressBooks, addressTypeId);

        private static string PeopleNames(IEnumerable<AddressBook> addressBooks, int addressTypeId)
        {
            if (addressBooks == null)
                return string.Empty;
            // Keeps entries that are not deleted and hold a non-deleted detail for the use, then
            // orders them by RowNumber. Blank names are dropped, and a repeated name keeps its
            // first place. Example: entries X (row 2), Y (row 1) and X (row 3) give "Y, X".
            return string.Join(", ", addressBooks
                .Where(x => !x.IsDeleted && x.AddressBookDetails.Any(y => !y.IsDeleted && y.AddressTypeId == addressTypeId))
                .OrderBy(x => x.RowNumber)
                .Select(x => x.Name)
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Distinct());
        }

        #endregion
    }
}
