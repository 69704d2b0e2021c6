/*
 * Wraps a PurchaseQuote entity for display, e-mail, persistence and validation. A new quote gets a
 * placeholder number of eight '#' characters when a counter exists for the PurchaseQuote table,
 * and Save replaces that placeholder with the counter's next code just before inserting. Setting
 * SupplierId copies the supplier's carriage, transport, payment and deadline defaults onto the
 * entity. Several properties and the read methods open their own short-lived ErpDatabaseContainer
 * from the selected connection string. Save uses the caller's context, and Delete creates a
 * context only when none is passed.
 */
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class PurchaseQuoteModel : BaseModel<PurchaseQuote, IGenericTable<ITableField>>
    {
        #region Properties
        /// <summary>
        /// A query runs on every read, so the result follows counters added or deleted later. It is
        /// true when any non-deleted counter belongs to the PurchaseQuote table.
        /// </summary>
        public bool HasCounter
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.Counters.Where(x => x.Table.EntityName == "PurchaseQuote" && !x.IsDeleted).Any();
            }
        }
        public int SupplierId
        {
            get
            {
                return Entity.SupplierId;
            }
            // Setting a non-zero supplier overwrites the four terms fields with that supplier's
            // defaults, replacing values already on the quote. The supplier is read with
            // AsNoTracking, so it is not attached to the short-lived context.
            set
            {
                Entity.SupplierId = value;

                if (!((int?)Entity.SupplierId).IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var supplier = dbContext.Suppliers.Where(x => x.Id == Entity.SupplierId).AsNoTracking().FirstOrDefault();
                        Entity.CarriageTypeId = supplier.CarriageTypeId;
                        Entity.TransportTypeId = supplier.TransportTypeId;
                        Entity.PaymentMethodId = supplier.PaymentMethodId;
                        Entity.DeadlineId = supplier.DeadlineId;
                    }
                }

                // Only SupplierId is announced; the four copied fields change without a
                // notification of their own.
                this.NotifyPropertyChanged("SupplierId");
            }
        }

        public DateTime Date
        {
            get { return Entity.Date; }
            set
            {
                Entity.Date = value;
                NotifyPropertyChanged("Date");
            }
        }
        /// <summary>
        /// Prefers the personal information string of the user's authentication entity. Without one
        /// it falls back to the username, and to an empty string when no user is found either.
        /// </summary>
        public string PrintedByName
        {
            get
            {
                var authenticationEntity = SessionHandler.GetAuthenticationEntity(Entity.UserId);

                if (authenticationEntity == null)
                {
                    var user = SessionHandler.GetUser(Entity.UserId);

                    if (user != null)
                    {
                        return user.Username;
                    }

                    return string.Empty;
                }
                else
                {
                    return new AuthenticationEntityModel(authenticationEntity).PersonalInformationsString;
                }
            }
        }
        /// <summary>
        /// Returns the literal prefix 'base64:' followed by the employee's signature. It is empty
        /// when there is no authentication entity, when the personal information is not an
        /// Employee, or when the signature is null.
        /// </summary>
        public string PrintedBySignature
        {
            get
            {
                var authenticationEntity = SessionHandler.GetAuthenticationEntity(Entity.UserId);
                if (authenticationEntity == null)
                {
                    return string.Empty;
                }
                else
                {
                    var authenticationEntityModel = new AuthenticationEntityModel(authenticationEntity);
                    if (authenticationEntityModel.PersonalInformationsEntity as Employee is Employee && (authenticationEntityModel.PersonalInformationsEntity as Employee).Signature != null)
                    {
                        return "base64:" + (authenticationEntityModel.PersonalInformationsEntity as Employee).Signature;
                    }
                    return string.Empty;
                }
            }
        }
        public string PriceTitleString
        {
            get
            {
                // When the setting is exactly 1000 the label becomes, for example, 'Price x 1000';
                // any other value returns the bare label.
                var priceManagement = AppSettings.GetValue<int>("ManufacturingInformations.PriceManagement");

                var pricesString = App.Resources.GetByKey("Entities.CustomerRow.Properties.Price.Label"); // Prezzo
                if (priceManagement == 1000)
                    return pricesString + " x 1000";
                return pricesString;
            }
        }
        /// <summary>
        /// This gives '########'. It is both the placeholder set by the constructor and the marker
        /// Save checks before drawing a real number.
        /// </summary>
        public static string EmptyDocumentNumber => string.Empty.PadLeft(8, '#');
        /// <summary>
        /// Each read builds new wrapper objects and skips soft-deleted rows, so wrappers from an
        /// earlier read are not reused.
        /// </summary>
        public List<PurchaseQuoteRowModel> PurchaseQuoteRowModels
        {
            get
            {
                return Entity.PurchaseQuoteRows
                                .Where(x => !x.IsDeleted).ToList()
                                    .Select(x => new PurchaseQuoteRowModel(x)).ToList();
            }
        }
        public string DocumentDateString => Entity.Date.ToString("dd/MM/yyyy");
        public string FullName
        {
            get
            {
                // Null or empty parts are dropped before joining, so a quote with no document
                // number shows just the date instead of a leading ' - '.
                string[] components = { Entity.DocumentNumber?.Trim(), Entity.Date.ToString()?.Trim() };

                return string.Join(" - ", components.Where(component => component != null && component != ""));
            }
        }
        #endregion Properties

        #region Constructors
        public PurchaseQuoteModel() : base() { }
        public PurchaseQuoteModel(int purchaseQuoteId, ErpDatabaseContainer dbContext) : base(purchaseQuoteId, dbContext) { }
        public PurchaseQuoteModel(int purchaseQuoteId, ErpDatabaseContainer dbContext, List<string> includes) : base(purchaseQuoteId, dbContext, includes) { }
        /// <summary>
        /// A missing entity is replaced by a new PurchaseQuote. The placeholder is assigned only to
        /// new entities when HasCounter finds a counter, which costs one database query per
        /// construction.
        /// </summary>
        public PurchaseQuoteModel(PurchaseQuote entity = null) : base(entity ?? new PurchaseQuote())
        {
            if (Entity.IsNew && HasCounter)
            {
                Entity.DocumentNumber = EmptyDocumentNumber;
            }
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Writes the next code into the given quote's DocumentNumber and saves the context used to
        /// read the counter. It returns false when GetCounter finds nothing for 'PurchaseQuotes' or
        /// SaveChanges returns -1. The id from the out parameter is discarded.
        /// </summary>
        public static bool GetCounter(PurchaseQuote PurchaseQuote)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var counter = Core.ViewModels.CountersViewModel.GetCounter("PurchaseQuotes", dbContext);
                if (counter != null)
                {
                    int id;
                    PurchaseQuote.DocumentNumber = counter.GetNextAvailableCodeAndId(out id);

                    if (dbContext.SaveChanges() == -1)
                        return false;
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// The subject is the resource template formatted with the document number and the long
        /// date. The body comes from the MailSettings.PurchaseQuote:Body setting, or from the
        /// resource text when that setting is null or empty. The file at attachmentPath is the only
        /// attachment, and the mail goes to the quote's supplier under the supplier purchase-quote
        /// address type.
        /// </summary>
        public EmailModel BuildEmail(string attachmentPath)
        {
            var subject = string.Format(App.Resources.GetByKey("Quotes.QuoteAdd.Email.Subject"), Entity.DocumentNumber, Entity.Date.ToLongDateString());
            var bodyTemplate = AppSettings.GetValue("MailSettings.PurchaseQuote:Body");
            var body = string.IsNullOrEmpty(bodyTemplate) ? App.Resources.GetByKey("Quotes.QuoteAdd.Email.Body") : bodyTemplate;
            
            var attachments = new List<System.Net.Mail.Attachment>()
            {
                new System.Net.Mail.Attachment(attachmentPath)
            };
            
            return new EmailModel(RecipientType.Supplier, Entity.SupplierId, AddressBookModel.SupplierPurchaseQuoteTypeId, new Email(subject, body, attachments), pdfTemplateName: "PurchaseQuote", fromEntityName: "PurchaseQuote", fromTableRecordId: Entity.Id);
        }
        /// <summary>
        /// Loads the quote untracked from a private context that is disposed on return. It returns
        /// null when no quote has the id, and only the paths in defaultIncludes are loaded eagerly.
        /// </summary>
        public override PurchaseQuote GetEntity(int id, System.Collections.Generic.IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dbContext.PurchaseQuotes.AsNoTracking();
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }
                return dbSet.Where(x => x.Id == id).FirstOrDefault();
            }
        }
        /// <summary>
        /// ToList runs the query before the context is disposed, so the returned sequence is
        /// already materialised.
        /// </summary>
        public override IEnumerable<PurchaseQuote> GetEntities(System.Linq.Expressions.Expression<Func<PurchaseQuote, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dbContext.PurchaseQuotes.AsNoTracking();
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }
                return dbSet.Where(predicate).ToList().AsEnumerable();
            }
        }

        public override PurchaseQuote Save(ErpDatabaseContainer dbContext)
        {
            // The placeholder is swapped only for a new quote that still holds it, so a number
            // entered by hand is kept. If no Tables row matches, the table id falls back to 0.
            if (Entity.IsNew && Entity.DocumentNumber == EmptyDocumentNumber)
            {
                var tableId = dbContext.Tables.Where(x => x.EntityName == "PurchaseQuote").Select(x => x.Id).FirstOrDefault();
                var counter = Core.ViewModels.CountersViewModel.GetCounter(tableId, dbContext);
                if (counter != null)
                {
                    Entity.DocumentNumber = counter.GetNextAvailableCode();
                }
            }
            // A detached entity is added so SaveChanges inserts it; an entity the context already
            // tracks is saved in its current state.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.PurchaseQuotes.Add(Entity);
            }

            var returnValue = dbContext.SaveChanges();

            // Any positive count means success: child rows saved with it count too.
            if (returnValue > 0)
                return Entity;
            else
                return null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        /// <summary>
        /// Loads the quote with its rows, removes each row and then the quote, and saves once.
        /// First throws when no quote has the id. A context passed in by the caller is left open;
        /// one created here is disposed after saving.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool dispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                dispose = true;
            }

            var entity = dbContext.PurchaseQuotes.Include("PurchaseQuoteRows").Where(x => x.Id == id).First();
            foreach (var line in entity.PurchaseQuoteRows.ToList())
            {
                dbContext.PurchaseQuoteRows.Remove(line);
            }
            dbContext.PurchaseQuotes.Remove(entity);

            int returnValue = dbContext.SaveChanges();

            if (dispose)
                dbContext.Dispose();

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (returnValue > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Only an error validator is installed here; this model sets up no warning validator.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new PurchaseQuoteValidator();

            return base.Validate();
        }
        #endregion Methods
    }
}
