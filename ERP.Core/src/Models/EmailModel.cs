/*
 * Builds the To, CC and BCC lists of an Email entity from address book records of customers,
 * destinations, suppliers, deposits and carriers, and lists candidate address book entries for the
 * same holders. A caller sets the recipient type, holder ids, address type and optional delivery
 * ids, through the full constructor or by calling SetRecipients, which opens its own database
 * context and dispatches to a per-type setter. GetAddressBooks dispatches the same way, but on the
 * stored RecipientType. The setters append to the wrapped entity's lists, and some fall back to a
 * holder's own Email field or to a related holder when the address book has no To entries. A demo
 * setting makes SetRecipients replace the To list with one configured address and return before
 * any database lookup. BuildAndSaveMailHistoryItem records a sent mail once the template and
 * source record are known.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using LinqKit;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Wraps an Email entity and raises property-change notifications for the fields that drive
    /// recipient lookup. The recipient type, holder ids and address type stored here are read again
    /// by GetAddressBooks and the fallback paths.
    /// </summary>
    public class EmailModel : BaseVirtualModel<Email, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Settings are read through AppSettings on every access, not cached, so a changed value
        /// takes effect on the next call.
        /// </summary>
        public static bool ShouldUseDefaultDemoRecipient =>
            AppSettings.GetValue<bool>("MailSettings.ShouldUseDefaultDemoRecipient");

        public static bool UserEmailInCcRecipients => AppSettings.GetValue<bool>("MailSettings.UserEmailInCcRecipients");
        public static bool UserEmailInBccRecipients => AppSettings.GetValue<bool>("MailSettings.UserEmailInBccRecipients");

        /// <summary>
        /// Empty when no authentication entity is in the session. IsValidEmailAddress rejects an
        /// empty string, so in that case nothing is added to CC or BCC.
        /// </summary>
        public string UserEmail => SessionHandler.GetAuthenticationEntity() is { } authenticationEntity
            ? new AuthenticationEntityModel(authenticationEntity).Email
            : string.Empty;

        private RecipientType _recipientType;
        private List<int> _entityIds;
        private List<int> _deliveryIds;
        private int _addressTypeId;
        private ObservableCollection<string> _recipients;

        public RecipientType RecipientType
        {
            get { return _recipientType; }
            set { _recipientType = value; NotifyPropertyChanged(nameof(RecipientType)); }
        }

        public List<int> EntityIds
        {
            // Created lazily, so reading never yields null. Assigning null, as the full
            // constructor does when no delivery ids are passed, makes the next read return a new
            // empty list.
            get { return _entityIds ??= new(); }
            set { _entityIds = value; NotifyPropertyChanged(nameof(EntityIds)); }
        }

        public List<int> DeliveryIds
        {
            get { return _deliveryIds ??= new(); }
            set { _deliveryIds = value; NotifyPropertyChanged(nameof(DeliveryIds)); }
        }

        public int AddressTypeId
        {
            get { return _addressTypeId; }
            set { _addressTypeId = value; NotifyPropertyChanged(nameof(AddressTypeId)); }
        }

        /// <summary>
        /// Each read builds a new collection from the entity's list. Adding to the returned
        /// collection leaves Entity.Recipients unchanged, so code that changes recipients must go
        /// through Entity.
        /// </summary>
        public ObservableCollection<string> Recipients => new(Entity.Recipients);
        public ObservableCollection<string> CcRecipients => new(Entity.CcRecipients);
        public ObservableCollection<string> BccRecipients => new(Entity.BccRecipients);

        /// <summary>
        /// Lists every attachment name except the first one. The first attachment's name is the one
        /// BuildAndSaveMailHistoryItem stores in the history record.
        /// </summary>
        public ObservableCollection<string> Attachments => new(Entity.Attachments.Select(x => x.Name).Skip(1).ToList());
        public int CustomerId { get; set; }
        public string PdfTemplateName { get; set; } = null;
        public string FromEntityName { get; set; } = null;
        public int FromTableRecordId { get; set; } = 0;

        /// <summary>
        /// A null entity is replaced by a new Email. In demo mode the To list is set at once, so a
        /// model built this way already holds the demo address.
        /// </summary>
        public EmailModel(Email entity = null, string pdfTemplateName = null, string fromEntityName = null, int fromTableRecordId = 0) : base(entity ?? new Email())
        {
            if (ShouldUseDefaultDemoRecipient)
            {
                _setDemoRecipient();
            }

            PdfTemplateName = pdfTemplateName;
            FromEntityName = fromEntityName;
            FromTableRecordId = fromTableRecordId;
        }

        /// <summary>
        /// Sets every field before calling SetRecipients. Because EntityIds and AddressTypeId are
        /// already filled, SetRecipients keeps them and does not take its own arguments.
        /// </summary>
        public EmailModel(RecipientType recipientType, int entityId, int documentTypeId, Email email, List<int> deliveryIds = null, int? customerId = null, string pdfTemplateName = null, string fromEntityName = null, int fromTableRecordId = 0) : base(email)
        {
            RecipientType = recipientType;
            AddressTypeId = documentTypeId;
            // The list holds exactly one element, the given entity id.
            EntityIds = new(entityId) { entityId };
            DeliveryIds = deliveryIds;
            CustomerId = customerId ?? 0;
            PdfTemplateName = pdfTemplateName;
            FromEntityName = fromEntityName;
            FromTableRecordId = fromTableRecordId;
            SetRecipients(RecipientType, EntityIds, AddressTypeId);
        }

        public static bool IsValidEmailAddress(string address)
        {
            // EmailAddressAttribute treats null as valid, so the explicit null-or-empty check is
            // what makes missing addresses fail.
            return !string.IsNullOrEmpty(address) && new EmailAddressAttribute().IsValid(address);
        }

        public void SetRecipients(RecipientType recipientType, int entityId, int addressTypeId)
        {
            // Wraps the single id in a list and delegates to the list overload.
            SetRecipients(recipientType, [entityId], addressTypeId);
        }

        /// <summary>
        /// Appends to the entity's recipient lists and never clears them, so calling this twice on
        /// one model can add the same addresses twice.
        /// </summary>
        public void SetRecipients(RecipientType recipientType, List<int> entityIds, int addressTypeId)
        {
            // Arguments only fill fields that are still unset. For example, with EntityIds already
            // [5], a call with [9] still queries holder 5.
            if (!EntityIds.Any())
            {
                EntityIds = entityIds;
            }

            // Casting to int? lets the IsNullOrZero extension treat 0 as "no address type chosen
            // yet".
            if (((int?)AddressTypeId).IsNullOrZero())
            {
                AddressTypeId = addressTypeId;
            }

            // Demo mode overrides the To list and returns early. This skips the user CC and BCC
            // step as well as every database query.
            if (ShouldUseDefaultDemoRecipient)
            {
                _setDemoRecipient();

                return;
            }

            // The user's own address goes into CC or BCC before the holder lookups, so it comes
            // first in those lists.
            _setUserEmailInRecipients();

            using ErpDatabaseContainer dbContext = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            // Dispatches on the parameter, not on the RecipientType property. A caller passing a
            // different type than the one stored gets that type's recipients, while
            // GetAddressBooks still uses the stored one.
            switch(recipientType)
            {
                case RecipientType.Customer:

                    _setCustomerRecipients(EntityIds, AddressTypeId, dbContext);

                    break;

                case RecipientType.Destination:

                    _setDestinationRecipients(EntityIds, AddressTypeId, dbContext);

                    break;

                case RecipientType.Supplier:

                    _setSupplierRecipients(EntityIds, AddressTypeId, dbContext);

                    break;

                case RecipientType.Deposit:

                    _setDepositRecipients(EntityIds, AddressTypeId, dbContext);

                    break;

                case RecipientType.Carrier:

                    // Carriers use only the first id, so EntityIds must hold at least one element
                    // here.
                    _setCarrierRecipients(EntityIds.First(), AddressTypeId, dbContext);

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Returns address book entries that a user can pick from. Unlike the setters, these
        /// lookups include both To and CC document types and, except for the carrier fallback,
        /// ignore AddressTypeId.
        /// </summary>
        public List<EmailSendItem> GetAddressBooks()
        {
            using ErpDatabaseContainer dbContext = new(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);

            switch(RecipientType)
            {
                case RecipientType.Customer:

                    return _getCustomerAddressBooks(dbContext);

                case RecipientType.Destination:

                    return _getDestinationAddressBooks(dbContext);

                case RecipientType.Supplier:

                    return _getSupplierAddressBooks(dbContext);

                case RecipientType.Deposit:

                    return _getDepositAddressBooks(dbContext);

                case RecipientType.Carrier:

                    return _getCarrierAddressBooks(dbContext);

                default:

                    // An unknown recipient type yields an empty list rather than an error.
                    return new();
            }
        }

        private List<EmailSendItem> _getDestinationAddressBooks(ErpDatabaseContainer dbContext)
        {
            // Loaded first so each address book entry can be labelled with its destination's code
            // and first name line.
            var destinations = dbContext.Destinations.Where(x => !x.IsDeleted && EntityIds.Contains(x.Id)).ToList();

            // Materialized before grouping, then reduced to one entry per customer id and address.
            // For example, two entries for the same customer id with the same Value become one
            // item.
            var destinationAddressBooks = dbContext.AddressBookDetails.Include(x => x.AddressBook)
                .Where(x => !x.IsDeleted && EntityIds.Contains(x.AddressBook.DestinationId ?? 0) &&
                    (x.DocumentTypeId == AddressBookModel.EmailTypeId || x.DocumentTypeId == AddressBookModel.EmailCcTypeId))
                .ToList()
                .GroupBy(x => new { x.AddressBook.CustomerId, x.Value })
                .Select(x => x.FirstOrDefault()).ToList()
                .Select(x => new
                {
                    AddressBookDetail = x,
                    HolderCode = destinations.FirstOrDefault(y => y.Id == x.AddressBook.DestinationId.Value).Code,
                    HolderName = destinations.FirstOrDefault(y => y.Id == x.AddressBook.DestinationId.Value).Name1
                }
                )
                .Select(x => new EmailSendItem() { AddressBookDetail = x.AddressBookDetail, HolderFullName = x.HolderCode + " - " + x.HolderName, EntityType = nameof(Destination) }).ToList();
            ;

            // Destination entries, when present, are returned alone, with no customer or delivery
            // entries added.
            if (destinationAddressBooks.Any())
            {
                return destinationAddressBooks;
            }

            // Falls back only to links whose customer is the model's CustomerId, so the result
            // holds at most that customer's id, once per matching link.
            List<int> customerIds = dbContext.CustomersDestinations
                .Where(x => EntityIds.Contains(x.DestinationId) && !x.IsDeleted && x.CustomerId == CustomerId)
                .Select(x => x.CustomerId).ToList();

            return _getCustomerAddressBooks(dbContext, customerIds);
        }

        /// <summary>
        /// Runs in two modes. A non-null customerIds list, passed by the destination fallback,
        /// selects those customers. Null means the holder ids in EntityIds are customer ids.
        /// </summary>
        private List<EmailSendItem> _getCustomerAddressBooks(ErpDatabaseContainer dbContext, List<int> customerIds = null)
        {
            List<EmailSendItem> mailingAddresses = new();

            List<AddressBookDetail> addresses;

            if (customerIds != null)
            {
                List<AddressBookDetail> addressBookDetails = dbContext.AddressBookDetails.Include(x => x.AddressBook)
               .Where(x => !x.IsDeleted && customerIds.Contains(x.AddressBook.CustomerId ?? 0) &&
                   (x.DocumentTypeId == AddressBookModel.EmailTypeId || x.DocumentTypeId == AddressBookModel.EmailCcTypeId))
               .ToList()
               .GroupBy(x => new { x.AddressBook.CustomerId, x.Value })
               .Select(x => x.FirstOrDefault()).ToList();

                // Only the first matching customer is used. Its own Email field and its code and
                // name label every returned item, even when several customer ids are given.
                Customer customerMail = dbContext.Customers.Where(x => customerIds.Contains(x.Id)).FirstOrDefault();

                if (customerMail != null && !string.IsNullOrEmpty(customerMail.Email))
                {
                    // This address book detail exists only in memory so the customer's Email field
                    // can be listed with the real entries. Its AddressBook carries just the
                    // customer name.
                    addressBookDetails.Add(new AddressBookDetail { Value = customerMail.Email.Trim(), AddressBook = new() { Name = customerMail.Name1 } });
                }

                mailingAddresses = addressBookDetails.Select(x => new EmailSendItem { AddressBookDetail = x, HolderFullName = customerMail.Code + " - " + customerMail.Name1, EntityType = nameof(Customer) }).ToList();

                // Entries for the destinations of the model's deliveries are appended after the
                // customer entries.
                if (DeliveryIds != null && DeliveryIds.Any())
                {
                    List<EmailSendItem> deliveryAddressBooks = _getDeliveryRecipients(dbContext);

                    if (deliveryAddressBooks.Any())
                    {
                        mailingAddresses.AddRange(deliveryAddressBooks);
                    }
                }

                return mailingAddresses;
            }

            // Same lookup as above, but keyed on EntityIds directly.
            addresses = dbContext.AddressBookDetails.Include(x => x.AddressBook)
                .Where(x => !x.IsDeleted && EntityIds.Contains(x.AddressBook.CustomerId ?? 0) &&
                    (x.DocumentTypeId == AddressBookModel.EmailTypeId || x.DocumentTypeId == AddressBookModel.EmailCcTypeId))
                .ToList()
                .GroupBy(x => new { x.AddressBook.CustomerId, x.Value })
                .Select(x => x.FirstOrDefault()).ToList();

            Customer customer = dbContext.Customers.Where(x => EntityIds.Contains(x.Id)).FirstOrDefault();

            if (customer != null && !string.IsNullOrEmpty(customer.Email))
            {
                addresses.Add(new AddressBookDetail { Value = customer.Email.Trim(), AddressBook = new() { Name = customer.Name1 } });
            }

            mailingAddresses = addresses.Select(x => new EmailSendItem { AddressBookDetail = x, HolderFullName = customer.Code + " - " + customer.Name1, EntityType = nameof(Customer) }).ToList();

            if (DeliveryIds != null && DeliveryIds.Any())
            {
                List<EmailSendItem> deliveryAddressBooks = _getDeliveryRecipients(dbContext, true);

                if (deliveryAddressBooks.Any())
                {
                    mailingAddresses.AddRange(deliveryAddressBooks);
                }
            }

            return mailingAddresses;
        }

        private List<EmailSendItem> _getDeliveryRecipients(ErpDatabaseContainer dbContext, bool isFromOrderDelivery = false)
        {
            // Each delivery is mapped to its destination entity. The destinations are kept so
            // their code and name can label the entries found below.
            var destinations = dbContext.Deliveries.Where(x => !x.IsDeleted && DeliveryIds.Contains(x.Id)).Select(x => x.Destination).ToList();
            List<int> destinationIds = destinations.Select(x => x.Id).ToList();

            // Grouped by destination id and address, so the same address listed for two different
            // destinations still appears once per destination.
            var deliveryRecipients = dbContext.AddressBookDetails.Include(x => x.AddressBook)
                .Where(x => !x.IsDeleted && destinationIds.Contains(x.AddressBook.DestinationId ?? 0) &&
                    (x.DocumentTypeId == AddressBookModel.EmailTypeId || x.DocumentTypeId == AddressBookModel.EmailCcTypeId))
                .ToList()
                .GroupBy(x => new { x.AddressBook.DestinationId, x.Value })
                .Select(x => x.FirstOrDefault()).ToList()
                .Select(x => new
                {
                    AddressBookDetail = x,
                    HolderCode = destinations.FirstOrDefault(y => y.Id == x.AddressBook.DestinationId.Value).Code,
                    HolderName = destinations.FirstOrDefault(y => y.Id == x.AddressBook.DestinationId.Value).Name1
                }
                )
                .Select(x => new EmailSendItem { AddressBookDetail = x.AddressBookDetail, HolderFullName = x.HolderCode + " - " + x.HolderName, EntityType = nameof(Destination) })
                .ToList();

            return deliveryRecipients;
        }

        private List<EmailSendItem> _getSupplierAddressBooks(ErpDatabaseContainer dbContext)
        {
            var addresses = dbContext.AddressBookDetails.Include(x => x.AddressBook)
                .Where(x => !x.IsDeleted && EntityIds.Contains(x.AddressBook.SupplierId ?? 0) &&
                    (x.DocumentTypeId == AddressBookModel.EmailTypeId || x.DocumentTypeId == AddressBookModel.EmailCcTypeId))
                .ToList()
                .GroupBy(x => new { x.AddressBook.SupplierId, x.Value })
                .Select(x => x.FirstOrDefault()).ToList();

            // The first matching supplier gives both the fallback Email entry and the label for
            // every item.
            Supplier supplier = dbContext.Suppliers.Where(x => EntityIds.Contains(x.Id)).FirstOrDefault();

            // The supplier's own Email field is appended after its address book entries, as with
            // customers.
            if (!string.IsNullOrEmpty(supplier.Email))
            {
                addresses.Add(new AddressBookDetail { Value = supplier.Email.Trim(), AddressBook = new() { Name = supplier.Name1 } });
            }

            var recipients = addresses.Select(x => new EmailSendItem { AddressBookDetail = x, HolderFullName = supplier.Code + " - " + supplier.Name1, EntityType = nameof(Supplier) }).ToList();

            return recipients;
        }

        private List<EmailSendItem> _getDepositAddressBooks(ErpDatabaseContainer dbContext)
        {
            // Deposits are labelled with code and Description rather than a name field.
            var deposits = dbContext.Deposits.Where(x => !x.IsDeleted && EntityIds.Contains(x.Id)).ToList();
            List<int> depositIds = deposits.Select(x => x.Id).ToList();

            var depositAddressBooks = dbContext.AddressBookDetails.Include(x => x.AddressBook)
                .Where(x => !x.IsDeleted && depositIds.Contains(x.AddressBook.DepositId ?? 0) &&
                    (x.DocumentTypeId == AddressBookModel.EmailTypeId || x.DocumentTypeId == AddressBookModel.EmailCcTypeId))
                .ToList()
                .GroupBy(x => new { x.AddressBook.DepositId, x.Value })
                .Select(x => x.FirstOrDefault()).ToList()
                .Select(x => new
                {
                    AddressBookDetail = x,
                    HolderCode = deposits.FirstOrDefault(y => y.Id == x.AddressBook.DepositId.Value).Code,
                    HolderName = deposits.FirstOrDefault(y => y.Id == x.AddressBook.DepositId.Value).Description
                }
                )
                .Select(x => new EmailSendItem { AddressBookDetail = x.AddressBookDetail, HolderFullName = x.HolderCode + " - " + x.HolderName, EntityType = nameof(Deposit) }).ToList();

            return depositAddressBooks;
        }

        private List<EmailSendItem> _getCarrierAddressBooks(ErpDatabaseContainer dbContext)
        {
            // Only the first holder id is looked up, matching _setCarrierRecipients.
            int carrierId = EntityIds.First();
            Carrier carrier = dbContext.Carriers.FirstOrDefault(x => carrierId == x.Id);

            var carrierAddressBooks = dbContext.AddressBookDetails.Include(x => x.AddressBook)
                .Where(x => !x.IsDeleted && carrierId == x.AddressBook.CarrierId &&
                    (x.DocumentTypeId == AddressBookModel.EmailTypeId || x.DocumentTypeId == AddressBookModel.EmailCcTypeId))
                .ToList()
                .GroupBy(x => new { x.AddressBook.CarrierId, x.Value })
                .Select(x => x.FirstOrDefault()).ToList()
                .Select(x => new EmailSendItem { AddressBookDetail = x, HolderFullName = carrier.Description, EntityType = nameof(Carrier) }).ToList();

            if (carrierAddressBooks.Any())
            {
                return carrierAddressBooks;
            }

            // Only for the despatch advice address type, and only when the carrier is linked to a
            // supplier, are the supplier's entries offered in place of the carrier's.
            if (AddressTypeId == AddressBookModel.CarrierDespatchAdviceTypeId && carrier != null && !carrier.SupplierId.IsNullOrZero())
            {
                Supplier supplier1 = dbContext.Suppliers.FirstOrDefault(x => x.Id == carrier.SupplierId);

                return dbContext.AddressBookDetails.Include(x => x.AddressBook)
                .Where(x => !x.IsDeleted && carrier.SupplierId == x.AddressBook.SupplierId &&
                    (x.DocumentTypeId == AddressBookModel.EmailTypeId || x.DocumentTypeId == AddressBookModel.EmailCcTypeId))
                .ToList()
                .GroupBy(x => new { x.AddressBook.SupplierId, x.Value })
                .Select(x => x.FirstOrDefault()).ToList()
                .Select(x => new EmailSendItem { AddressBookDetail = x, EntityType = nameof(Supplier), HolderFullName = supplier1.Code + " - " + supplier1.Name1 }).ToList();
            }

            return new();
        }

        private void _setDemoRecipient()
        {
            // A missing or invalid configured address leaves the To list empty. CC and BCC are not
            // touched here.
            string recipient = AppSettings.GetValue("MailSettings.DefaultDemoRecipient");

            // Assigns a new list, so any To addresses added earlier are discarded.
            Entity.Recipients = IsValidEmailAddress(recipient) ? new() { recipient } : new();
        }

        private void _setUserEmailInRecipients()
        {
            // The CC and BCC settings are independent. With both on, the user's address is added
            // to both lists.
            if (UserEmailInCcRecipients && IsValidEmailAddress(UserEmail))
            {
                Entity.CcRecipients.Add(UserEmail);
            }

            if (UserEmailInBccRecipients && IsValidEmailAddress(UserEmail))
            {
                Entity.BccRecipients.Add(UserEmail);
            }
        }

        /// <summary>
        /// Each setter follows one pattern: To entries of the chosen address type first, and CC
        /// entries of the same address type only when at least one To entry was found.
        /// </summary>
        private void _setDestinationRecipients(List<int> entityIds, int addressTypeId, ErpDatabaseContainer dbContext)
        {
            List<string> recipients = QueryAddressBooks(x => entityIds.Contains(x.AddressBook.DestinationId ?? 0),
                addressTypeId, AddressBookModel.EmailTypeId, dbContext);

            if (recipients.Any())
            {
                List<string> ccRecipients = QueryAddressBooks(x => entityIds.Contains(x.AddressBook.DestinationId ?? 0), addressTypeId, AddressBookModel.EmailCcTypeId, dbContext);

                Entity.Recipients.AddRange(recipients);
                Entity.CcRecipients.AddRange(ccRecipients);

                return;
            }
            // With no To entries for the destinations, the lookup moves to the linked customer,
            // limited to the model's CustomerId.
            List<int> customerIds = dbContext.CustomersDestinations
                .Where(x => entityIds.Contains(x.DestinationId) && x.CustomerId == CustomerId && !x.IsDeleted)
                .Select(x => x.CustomerId).ToList();

            _setCustomerRecipients(customerIds, addressTypeId, dbContext);
        }

        private void _setCustomerRecipients(List<int> entityIds, int addressTypeId, ErpDatabaseContainer dbContext)
        {
            // Address book To entries take precedence over the customer's own Email field.
            List<string> recipients = QueryAddressBooks(x => entityIds.Contains(x.AddressBook.CustomerId ?? 0), addressTypeId, AddressBookModel.EmailTypeId, dbContext);

            if (recipients.Any())
            {
                List<string> ccRecipients = QueryAddressBooks(x => entityIds.Contains(x.AddressBook.CustomerId ?? 0), addressTypeId, AddressBookModel.EmailCcTypeId, dbContext);

                Entity.Recipients.AddRange(recipients);
                Entity.CcRecipients.AddRange(ccRecipients);

                // Delivery destination addresses are added after the customer's own.
                _addDeliveryEmails(dbContext, addressTypeId);

                return;
            }

            // The fallback to the customer's Email field and the delivery addresses runs only when
            // CustomizedCode.IsVellalor() is false. Otherwise a customer without To entries in the
            // address book adds no further recipients here.
            if (!CustomizedCode.IsVellalor())
            {
                // Only one customer's email is taken, even when several ids are given. It is
                // trimmed in the query.
                string customerEmail = dbContext.Customers
                    .Where(x => entityIds.Contains(x.Id))
                    .Select(x => x.Email.Trim()).FirstOrDefault();

                if (!string.IsNullOrEmpty(customerEmail))
                {
                    Entity.Recipients.Add(customerEmail);
                }

                // Runs whether or not a customer email was found, so delivery addresses can be the
                // only To recipients.
                _addDeliveryEmails(dbContext, addressTypeId);
            }
        }

        private void _addDeliveryEmails(ErpDatabaseContainer dbContext, int addressTypeId)
        {
            // Applies only when exactly one delivery is selected. For example, DeliveryIds [12]
            // adds the address book entries of delivery 12's destination, while [12, 13] adds
            // nothing.
            if (DeliveryIds != null && DeliveryIds.Count == 1)
            {
                int deliveryId = DeliveryIds.First();
                int? destinationId = dbContext.Deliveries.Where(x => x.Id == deliveryId).Select(x => x.DestinationId)
                    .FirstOrDefault();

                // A delivery that is missing or has no destination contributes nothing.
                if (destinationId.HasValue)
                {
                    List<string> deliveryRecipients = QueryAddressBooks(x => destinationId.Value == x.AddressBook.DestinationId, addressTypeId, AddressBookModel.EmailTypeId, dbContext);

                    // The destination's CC entries are added only alongside its To entries.
                    if (deliveryRecipients.Any())
                    {
                        List<string> deliveryCcRecipients = QueryAddressBooks(x => destinationId.Value == x.AddressBook.DestinationId, addressTypeId, AddressBookModel.EmailCcTypeId, dbContext);

                        Entity.Recipients.AddRange(deliveryRecipients);
                        Entity.CcRecipients.AddRange(deliveryCcRecipients);
                    }
                }
            }
        }

        private void _setSupplierRecipients(List<int> entityIds, int addressTypeId, ErpDatabaseContainer dbContext)
        {
            List<string> recipients = QueryAddressBooks(x => entityIds.Contains(x.AddressBook.SupplierId ?? 0),
                addressTypeId, AddressBookModel.EmailTypeId, dbContext);

            if (recipients.Any())
            {
                List<string> ccRecipients = QueryAddressBooks(x => entityIds.Contains(x.AddressBook.SupplierId ?? 0), addressTypeId, AddressBookModel.EmailCcTypeId, dbContext);

                Entity.Recipients.AddRange(recipients);
                Entity.CcRecipients.AddRange(ccRecipients);

                return;
            }
            // Falls back to the first matching supplier's Email field when the address book has no
            // To entries.
            string recipient = dbContext.Suppliers
                .Where(x => entityIds.Contains(x.Id))
                .Select(x => x.Email.Trim()).FirstOrDefault();

            // In the fallback path, CC entries are added only when the supplier email exists. A
            // supplier with neither To entries nor an email gets no recipients from this method.
            if (!string.IsNullOrEmpty(recipient))
            {
                Entity.Recipients.Add(recipient);

                List<string> ccRecipients = QueryAddressBooks(x => entityIds.Contains(x.AddressBook.SupplierId ?? 0), addressTypeId, AddressBookModel.EmailCcTypeId, dbContext);
                Entity.CcRecipients.AddRange(ccRecipients);
            }
        }

        /// <summary>
        /// Deposits have no fallback. Without To entries of the address type, no recipients are
        /// added.
        /// </summary>
        private void _setDepositRecipients(List<int> entityIds, int addressTypeId, ErpDatabaseContainer dbContext)
        {
            List<string> recipients = QueryAddressBooks(x => entityIds.Contains(x.AddressBook.DepositId ?? 0),
                addressTypeId, AddressBookModel.EmailTypeId, dbContext);

            if (recipients.Any())
            {
                List<string> ccRecipients = QueryAddressBooks(x => entityIds.Contains(x.AddressBook.DepositId ?? 0), addressTypeId, AddressBookModel.EmailCcTypeId, dbContext);

                Entity.Recipients.AddRange(recipients);
                Entity.CcRecipients.AddRange(ccRecipients);
            }
        }

        private void _setCarrierRecipients(int entityId, int addressTypeId, ErpDatabaseContainer dbContext)
        {
            List<string> recipients = QueryAddressBooks(x => entityId == (x.AddressBook.CarrierId ?? 0),
                addressTypeId, AddressBookModel.EmailTypeId, dbContext);

            if (recipients.Any())
            {
                List<string> ccRecipients = QueryAddressBooks(x => entityId == (x.AddressBook.CarrierId ?? 0), addressTypeId, AddressBookModel.EmailCcTypeId, dbContext);

                Entity.Recipients.AddRange(recipients);
                Entity.CcRecipients.AddRange(ccRecipients);

                return;
            }

            // The carrier is loaded only when its own address book has no To entries.
            Carrier carrier = dbContext.Carriers.FirstOrDefault(x => entityId == x.Id);

            // For despatch advice mail, the carrier's linked supplier is tried instead. The
            // supplier lookup uses the supplier despatch advice address type rather than the one
            // passed in.
            if (addressTypeId == AddressBookModel.CarrierDespatchAdviceTypeId && carrier != null && !carrier.SupplierId.IsNullOrZero())
            {
                recipients = QueryAddressBooks(x => carrier.SupplierId == (x.AddressBook.SupplierId ?? 0),
                AddressBookModel.SupplierCarrierDespatchAdviceTypeId, AddressBookModel.EmailTypeId, dbContext);

                if (recipients.Any())
                {
                    List<string> ccRecipients = QueryAddressBooks(x => carrier.SupplierId == (x.AddressBook.SupplierId ?? 0), AddressBookModel.SupplierCarrierDespatchAdviceTypeId, AddressBookModel.EmailCcTypeId, dbContext);

                    Entity.Recipients.AddRange(recipients);
                    Entity.CcRecipients.AddRange(ccRecipients);
                }
            }
        }

        /// <summary>
        /// Returns trimmed address values of non-deleted entries matching the caller's holder
        /// predicate, one document type and one address type. No Distinct is applied, so the same
        /// address stored in two entries appears twice.
        /// </summary>
        public static List<string> QueryAddressBooks(Expression<Func<AddressBookDetail, bool>> predicate, int addressTypeId, int documentTypeId, ErpDatabaseContainer dbContext)
        {
            Expression<Func<AddressBookDetail, bool>> typeFilter = v => v.DocumentTypeId == documentTypeId && v.AddressTypeId == addressTypeId && !v.IsDeleted;
            // LinqKit's And combines the holder predicate with the type filter, so the whole
            // condition is applied in one Where.
            predicate = predicate.And(typeFilter);

            return dbContext.AddressBookDetails.Where(predicate)
                   .Select(x => x.Value.Trim()).ToList();
        }

        public static void BuildAndSaveMailHistoryItem(EmailModel mailModel, ErpDatabaseContainer dbContext)
        {
            // Without a template name, a source entity name and a non-zero record id, no history
            // row is written.
            if (string.IsNullOrWhiteSpace(mailModel.PdfTemplateName)
                || string.IsNullOrWhiteSpace(mailModel.FromEntityName) || mailModel.FromTableRecordId == 0)
            {
                return;
            }

            // TableId comes from the first non-deleted table whose EntityName matches, and is 0
            // when none does.
            MailHistory mailHistoryItem = new()
            {
                TableId = dbContext.Tables.Where(x => !x.IsDeleted && x.EntityName == mailModel.FromEntityName)
                    .Select(x => x.Id).FirstOrDefault(),
                TableRecordId = mailModel.FromTableRecordId,
                PdfTemplate = mailModel.PdfTemplateName,
                SentDate = DateTime.Now,
                Recipients = string.Join(";", mailModel.Recipients.Union(mailModel.CcRecipients).Union(mailModel.BccRecipients)),
                AttachmentName = mailModel.Entity.Attachments.Any() ? mailModel.Entity.Attachments.First().Name : string.Empty
            };

            dbContext.MailHistories.Add(mailHistoryItem);
            // SaveChanges commits at once on the given context, so any other pending changes
            // tracked by that context are saved with the history row.
            dbContext.SaveChanges();
        }
    }
}
