/*
 * Wraps a letter entity for display and mailing: it turns the addressee (customer or supplier)
 * into display strings, loads that addressee's email entries from the address book and flags badly
 * formed ones, and wraps a file as an email attachment routed by addressee type. The email list
 * and the user authentication model are both resolved on first read and then cached in fields.
 * BuildEmail and InitAddresseeEmails each open their own short-lived database context. Every
 * construction stamps the letter with today's date.
 */
using System.Collections.Generic;
using System.Net.Mail;
using System;
using System.Data.Entity;
using System.Collections.ObjectModel;
using System.Linq;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using TomsToolbox.Essentials;
using ERP.Domain.Utilities.Network;
using Attachment = System.Net.Mail.Attachment;

namespace ERP.Core.Models
{
    public class LetterModel : BaseVirtualModel<Letter, IGenericTable<ITableField>>
    {
        private AuthenticationEntityModel _userAuthenticationEntityModel;
        public AuthenticationEntityModel UserAuthenticationEntityModel
        {
            get
            {
                // Resolved on first read from the letter's UserId; if the session lookup returns
                // null, the field stays null and the lookup repeats on the next read.
                if (_userAuthenticationEntityModel == null)
                {
                    AuthenticationEntity authenticationEntity = SessionHandler.GetAuthenticationEntity(Entity.UserId);
                    if (authenticationEntity != null)
                        _userAuthenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);
                }
                return _userAuthenticationEntityModel;
            }
            // Assigning a model replaces the cache, so later reads skip the session lookup.
            set => _userAuthenticationEntityModel = value;
        }

        private ObservableCollection<LetterModelAddressBookDetail> _addressEmails;
        public ObservableCollection<LetterModelAddressBookDetail> AddresseeEmails
        {
            // Built once; later reads return the same collection, so it does not follow a change
            // of addressee made after the first read.
            get => _addressEmails ?? (_addressEmails = InitAddresseeEmails());
        }
        /// <summary>
        /// A customer's Name1 is used if present, otherwise a supplier's; any other addressee type,
        /// or a null name, gives an empty string rather than null.
        /// </summary>
        public virtual string AddresseeName => ((Entity.Addresse is Customer customer) ? customer.Name1 : null) ??
                                               ((Entity.Addresse is Supplier supplier) ? supplier.Name1 : null) ?? string.Empty;
        public virtual string AddresseeCode => ((Entity.Addresse is Customer customer) ? customer.Code : null) ??
                                               ((Entity.Addresse is Supplier supplier) ? supplier.Code : null) ?? string.Empty;
        public virtual string AddresseeAddress => ((Entity.Addresse is Customer customer) ? customer.Address : null) ??
                                                  ((Entity.Addresse is Supplier supplier) ? supplier.Address : null) ?? string.Empty;
        /// <summary>
        /// For example, Cap "20100", city "Milano" and province code "MI" give "20100 Milano (MI)";
        /// a city without a province gives "20100 Milano ()". The city itself is dereferenced
        /// without a null check.
        /// </summary>
        public virtual string AddresseeLocation => ((Entity.Addresse is Customer customer) ? customer.Cap + " " + customer.City.Name + " (" + (customer.City.Province?.Code ?? string.Empty) + ")" : null) ??
                                                  ((Entity.Addresse is Supplier supplier) ? supplier.Cap + " " + supplier.City.Name + " (" + (supplier.City.Province?.Code ?? string.Empty) + ")" : null) ?? string.Empty;

        /// <summary>
        /// The recipient and sender stay empty, and the attachment is the file at attachmentPath.
        /// Type checks run in order and the first match returns, so Destination is tested before
        /// Customer.
        /// </summary>
        public EmailModel BuildEmail(string attachmentPath)
        {
            var to = string.Empty;
            var from = string.Empty;
            var attachment = new List<Attachment> { new Attachment(attachmentPath) };

            if (Entity.Addresse.Is<Destination>())
                return new EmailModel(RecipientType.Destination, Entity.Addresse.Id, AddressBookModel.CustomerOtherTypeId, new Email(to, from, attachment), null, null, "Letter", nameof(Destination), Entity.Id);

            if (Entity.Addresse.Is<Customer>())
                return new EmailModel(RecipientType.Customer, Entity.Addresse.Id, AddressBookModel.CustomerOtherTypeId, new Email(to, from, attachment), null, null, "Letter", nameof(Customer), Entity.Id);

            if (Entity.Addresse.Is<Supplier>())
                return new EmailModel(RecipientType.Supplier, Entity.Addresse.Id, AddressBookModel.SupplierOtherTypeId, new Email(to, from, attachment), null, null, "Letter", nameof(Supplier), Entity.Id);

            if (Entity.Addresse.Is<Plant>())
            {
                using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // A plant is mailed through the supplier linked to it in SuppliersPlants. The
                    // first link found is used, and 0 is used when no link exists.
                    var supplierId = databaseContext.SuppliersPlants.Where(x => x.PlantId == Entity.Addresse.Id).Select(x => x.SupplierId).FirstOrDefault() ?? 0;
                    return new EmailModel(RecipientType.Supplier, supplierId, AddressBookModel.SupplierOtherTypeId, new Email(to, from, attachment), null, null, "Letter", nameof(Plant), Entity.Id);
                }
            }
            // Any other addressee type gets an email with no recipient type or address book.
            return new EmailModel(new Email(to, from, attachment), "Letter", "Letter", Entity.Id);
        }

        /// <summary>
        /// Address book entry copy that adds a bindable flag recording whether its Value passed
        /// email validation.
        /// </summary>
        public class LetterModelAddressBookDetail : AddressBookDetail
        {
            public bool IsAddressCorrect
            {
                get => _isAddressCorrect;
                set
                {
                    _isAddressCorrect = value;
                    // Raises change notification so bound views refresh the flag.
                    NotifyPropertyChanged(nameof(IsAddressCorrect));
                }
            }

            /// <summary>
            /// Starts true, so an entry counts as correct until InitAddresseeEmails checks it.
            /// </summary>
            private bool _isAddressCorrect = true;

            public LetterModelAddressBookDetail(AddressBookDetail addressBookDetail)
            {
                // The source's AddressBookId and AddressTypeId are copied into the matching
                // properties of the copy.
                AddressBookId = addressBookDetail.AddressBookId;
                AddressTypeId = addressBookDetail.AddressTypeId;
                DocumentTypeId = addressBookDetail.DocumentTypeId;
                Value = addressBookDetail.Value;
                IsDeleted = addressBookDetail.IsDeleted;
                IsHolder = addressBookDetail.IsHolder;
                AddressBook = addressBookDetail.AddressBook;
            }
        }

        /// <summary>
        /// A null addressee gives an empty collection. A Customer is matched on CustomerId; every
        /// other addressee type falls into the supplier query, which uses AddresseeId as a
        /// SupplierId. Only non-deleted entries of the email or email-cc document types are kept.
        /// </summary>
        private ObservableCollection<LetterModelAddressBookDetail> InitAddresseeEmails()
        {
            var results = new ObservableCollection<LetterModelAddressBookDetail>();
            if (Entity.Addresse is null)
                return results;

            using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                if (Entity.Addresse is Customer)
                {
                    // Include loads AddressBook eagerly, so the copied reference is still usable
                    // after the context is disposed.
                    var addressesBook = databaseContext.AddressBookDetails
                        .Where(x => x.AddressBook.CustomerId == Entity.AddresseeId
                            && x.AddressTypeId == AddressBookModel.CustomerOtherTypeId
                            && (x.DocumentTypeId == AddressBookModel.EmailTypeId || x.DocumentTypeId == AddressBookModel.EmailCcTypeId)
                            && !x.IsDeleted)
                        .Include(nameof(AddressBook)).ToList();
                    results.AddRange(addressesBook.Select(x => new LetterModelAddressBookDetail(x)));
                }
                else
                {
                    var addressesBook = databaseContext.AddressBookDetails
                        .Where(x => x.AddressBook.SupplierId == Entity.AddresseeId
                            && x.AddressTypeId == AddressBookModel.SupplierOtherTypeId
                            && (x.DocumentTypeId == AddressBookModel.EmailTypeId || x.DocumentTypeId == AddressBookModel.EmailCcTypeId)
                            && !x.IsDeleted)
                        .Include(nameof(AddressBook)).ToList();
                    results.AddRange(addressesBook.Select(x => new LetterModelAddressBookDetail(x)));
                }

                foreach (var addressEmail in results)
                {
                    // Flags entries whose Value fails email validation. The entries stay in the
                    // list, so callers must check IsAddressCorrect themselves.
                    addressEmail.IsAddressCorrect = NetworkUtilities.IsValidEmail(addressEmail.Value);
                }
            }
            return results;
        }

        /// <summary>
        /// A null argument gets a new Letter. The date is set to today at midnight even when an
        /// existing entity is passed in, so any stored date is overwritten.
        /// </summary>
        public LetterModel(Letter entity = null) : base(entity ?? new Letter()) {
            Entity.Date = DateTime.Now.Date;
        }
    }
}
