/*
 * Derives display text, totals and email models for an outbound product transaction from its
 * Entity, its in-memory row models and fresh database queries. Most getters open their own
 * ErpDatabaseContainer on the selected connection string and dispose it before returning, so
 * nothing is kept between reads except the customer model. The holder getters and the email
 * builders branch on the TransactionTypeModel account-type flags, customer first, to pick the
 * table or recipient that applies. The three Build methods start from the same subject and body
 * recipe and differ in their attachments and in the address-book type they hand to EmailModel. The
 * two settable properties raise NotifyPropertyChanged so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using Infralution.Localization.Wpf;
using DynaConnect.Galnozo;
using DynaConnect.MIREVIK;

namespace ERP.Core.Models
{
    public partial class DynaOutboundProductTransactionModel : BaseModel<ProductTransaction, IGenericTable<ITableField>>
    {
        #region --- Nested Types ---

        /// <summary>
        /// Rappresenta i giorni della settimana.
        /// </summary>
        public enum DaysOfTheWeek
        {
            /// <summary>
            /// Rappresenta il lunedì.
            /// </summary>
            Monday = 1,
            /// <summary>
            /// Rappresenta il martedì.
            /// </summary>
            Tuesday = 2,
            /// <summary>
            /// Rappresenta il mercoledì.
            /// </summary>
            Wednesday = 3,
            /// <summary>
            /// Rappresenta il giovedì.
            /// </summary>
            Thursday = 4,
            /// <summary>
            /// Rappresenta il venerdì.
            /// </summary>
            Friday = 5,
            /// <summary>
            /// Rappresenta il sabato.
            /// </summary>
            Saturday = 6,
            /// <summary>
            /// Rappresenta la domenica.
            /// </summary>
            Sunday = 7
        }

        #endregion

        #region --- Properties ---

        /// <summary>
        /// Dictionary contenente le informazioni relative al giorno della settimana e all'elenco delle fasce orarie in cui è aperta la destinazione selezionata.
        /// </summary>
        public Dictionary<string, List<string>> DestinationTimeTableRecords
        {
            // Builds a map from a localized day or day-range label to the opening slots of the
            // transaction's destination, read from non-deleted DestinationTimetables rows.
            // Example: rows Monday–Friday 08:00–12:00, Monday–Friday 14:00–18:00 and
            // Saturday–Saturday 08:00–12:00 yield two keys: the Monday and Friday labels joined by
            // " - " with two slots, and the Saturday label alone with one slot.
            get
            {

                // Without a destination nothing is queried and an empty dictionary comes back; a
                // destination with no timetable rows gives an empty dictionary too.
                if (!Entity.DestinationId.IsNullOrZero())
                {
                    using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var returnValue = new Dictionary<string, List<string>>();
                        // The rows are loaded into a list once, so the grouping and the per-group
                        // filters below run in memory on that same list.
                        var destinationTimeTable = context.DestinationTimetables.Where(x => !x.IsDeleted && x.DestinationId == Entity.DestinationId).ToList();
                        // Rows are ordered by StartWeekDay and grouped by their (StartWeekDay,
                        // EndWeekDay) pair, so each distinct pair becomes one key; GroupBy keeps
                        // the first-seen order of keys, so groups follow ascending start day. Only
                        // the keys are used, and each group's slots are filtered again from the
                        // full list.
                        foreach (var tupla in destinationTimeTable.OrderBy(x => x.StartWeekDay).GroupBy(x => (x.StartWeekDay, x.EndWeekDay)).ToList().Select(x => x.Key))
                        {
                            // Any row of the group serves to read the two day numbers, since every
                            // row in it shares them.
                            var sourceItem = destinationTimeTable.First(x => x.StartWeekDay == tupla.Item1 && x.EndWeekDay == tupla.Item2);
                            // A pair whose start and end day match gets only that day's label;
                            // otherwise both labels are joined with " - ".
                            if (sourceItem.StartWeekDay == sourceItem.EndWeekDay)
                            {
                                // The day number is turned into a DaysOfTheWeek name (1 is Monday
                                // through 7 Sunday) and looked up as "DaysOfTheWeek.<name>" in the
                                // resources; a missing resource gives an empty key. Each slot is
                                // written as start and end in two-digit hours and minutes, such as
                                // 08:00 - 12:00.
                                returnValue.Add(Properties.Resources.ResourceManager.GetString(@"DaysOfTheWeek." + Enum.GetName(typeof(DaysOfTheWeek), sourceItem.StartWeekDay)) ?? "", destinationTimeTable.Where(x => x.StartWeekDay == tupla.Item1 && x.EndWeekDay == tupla.Item2).Select(x => x.StartHour.ToString(@"hh\:mm") + " - " + x.EndHour.ToString(@"hh\:mm")).ToList());
                            }
                            else
                            {
                                // Here a missing resource is not replaced before joining. Because
                                // Add is used, every group must produce a distinct label, or the
                                // getter throws.
                                returnValue.Add(Properties.Resources.ResourceManager.GetString(@"DaysOfTheWeek." + Enum.GetName(typeof(DaysOfTheWeek), sourceItem.StartWeekDay)) + " - " + Properties.Resources.ResourceManager.GetString(@"DaysOfTheWeek." + Enum.GetName(typeof(DaysOfTheWeek), sourceItem.EndWeekDay)), destinationTimeTable.Where(x => x.StartWeekDay == tupla.Item1 && x.EndWeekDay == tupla.Item2).Select(x => x.StartHour.ToString(@"hh\:mm") + " - " + x.EndHour.ToString(@"hh\:mm")).ToList());
                            }
                        }
                        return returnValue;
                    }
                }
                return new Dictionary<string, List<string>>();
            }
        }

        /// <summary>
        /// Modello del cliente.
        /// </summary>
        public CustomerModel CustomerModel
        {
            get
            {
                // Built on first read and kept in _customerModel; later reads return the same
                // instance even if Customer changes afterwards. A missing customer is wrapped as a
                // blank Customer, so this getter never returns null.
                if (this._customerModel == null)
                {
                    this._customerModel = new CustomerModel(this.Customer ?? new Customer());
                }

                return this._customerModel;
            }
        }

        /// <summary>
        /// Modello del cliente a cui intestare la fattura d'acquisto.
        /// </summary>
        public CustomerModel InvoiceCustomerModel
        {
            get
            {
                // Unlike CustomerModel, a new wrapper is created on every read, and null is
                // returned when no invoice customer is set.
                if (this.InvoiceCustomer != null)
                {
                    return new CustomerModel(this.InvoiceCustomer);
                }

                return null;
            }
        }

        /// <summary>
        /// Totale di tutti gli importi delle righe.
        /// </summary>
        public decimal RowsAmount
        {
            // Sums Amount over the in-memory row models; DefaultIfEmpty makes the total zero when
            // there are no rows.
            get { return DynaOutboundProductTransactionRowModels.Select(x => x.Amount).DefaultIfEmpty(decimal.Zero).Sum(); }
        }

        /// <summary>
        /// Totale di tutti gli importi delle righe convertiti in dollaro.
        /// </summary>
        public decimal RowsAmountDol
        {
            get
            {
                // Queried again on each read; neither the currency nor the rate is stored.
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Either code DOL or USD identifies the dollar currency, and the first match
                    // is taken.
                    var usd = context.Currencies.FirstOrDefault(x => x.Code == "DOL" || x.Code == "USD");
                    if (usd != null)
                    {
                        // The first non-deleted rate row for that currency is used, with no
                        // ordering to choose among several.
                        var exchangeRate = context.ExchangeRates.FirstOrDefault(x => !x.IsDeleted && x.CurrencyId == usd.Id)?.ExchangeRateValue;
                        // A missing or zero rate leaves the total unconverted. Example: RowsAmount
                        // 200 with rate 1.08 gives 216; with no usable rate the getter returns
                        // 200.
                        if (!exchangeRate.IsNullOrZero())
                        {
                            return RowsAmount * exchangeRate.Value;
                        }
                    }
                    // Also reached when no dollar currency exists, so the result is then the plain
                    // row total.
                    return RowsAmount;
                }
            }
        }

        /// <summary>
        /// Proprietà che contiene solo i valori interi dell'importo modificati in formato lettera.
        /// </summary>
        public String AmountInWords
        {
            get
            {
                // otherMovements holds the whole part of the total, truncated toward zero.
                var otherMovements = System.Convert.ToInt32(Math.Truncate(RowsAmount));
                // intPart holds the fractional part scaled to an integer by 10 raised to the first
                // row's parsed price decimals, or 2 when there are no rows. Example: 12.34 with 2
                // decimals gives 12 above and 0.34 × 100 = 34 here.
                var intPart = System.Convert.ToInt32((RowsAmount - Math.Truncate(RowsAmount)) * (decimal)Math.Pow(10, (DynaOutboundProductTransactionRowModels.FirstOrDefault()?.ParsedPriceDecimalsNumber ?? 2)));

                // Both integers are spelled out separately with Humanizer's ToWords and joined by
                // the UI culture's decimal separator, so 12.34 becomes the words for twelve, the
                // separator, then the words for thirty-four.
                var words = otherMovements.ToWords();
                var words2 = intPart.ToWords();
                return words + CultureManager.UICulture.NumberFormat.NumberDecimalSeparator + words2;
            }
        }

        /// <summary>
        /// Costruisce un <see cref="EmailModel"/> e ne inizializza le proprietà con i dati attuali del modello.
        /// </summary>
        /// <param name="attachmentList">Allegati</param>
        /// <returns>Il modello che rappresenta l'email associato alla transazione.</returns>
        public EmailModel BuildEmail(List<string> attachmentList)
        {
            // The subject resource is a format string filled with the document number as {0} and
            // the long date as {1}.
            var subject = string.Format(App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransactionAdd.Email.Subject"), Entity.DocumentNumber, Entity.DocumentDate.ToLongDateString());

            // When CustomizedCode.IsRalvoro() holds, the subject is replaced by a fixed text built
            // from the same two values.
            if (CustomizedCode.IsRalvoro())
            {
                subject = "DDT " + Entity.DocumentNumber + " di " + Entity.DocumentDate.ToLongDateString();
            }

            // A body set in app settings takes precedence; an empty or missing setting falls back
            // to the resource text.
            var bodyValue = AppSettings.GetValue(@"MailSettings.ProductTransaction:Body");
            var body = string.IsNullOrEmpty(bodyValue) ? App.Resources.GetByKey(@"OutboundProductTransactions.OutboundProductTransactionAdd.Email.Body") : bodyValue;

            // The Galnozo file is attached only when that connector is online and the transaction's
            // customer is the one configured for it; otherwise no file is added.
            if (GalnozoManager.IsConnected && Entity != null && Entity.Customer != null && Entity.Customer.Code == GalnozoManager.CustomerCode)
            {
                // GetAttachment returns a pair: a file path in Item1 and an error message in
                // Item2. The path is appended to the caller's list, so the passed list grows as a
                // side effect; on a blank path the error is shown as a notification and the mail
                // is still built.
                var attachmentPath = GalnozoManager.GetAttachment(Entity.Id);
                if (!string.IsNullOrWhiteSpace(attachmentPath.Item1))
                    attachmentList.Add(attachmentPath.Item1);
                else
                    NotificationAlertManager.Send(String.Empty, "Errore generazione file per Galnozo: " + attachmentPath.Item2, Notification.Wpf.NotificationType.Error, "");
            }

            // The Mirevik file is attached the same way, keyed on the holder deposit code rather
            // than on the customer.
            if (MirevikManager.IsConnected && Entity != null && Entity.HolderDeposit != null && Entity.HolderDeposit.Code == MirevikManager.DepositCode)
            {
                // Same pair contract as above: a path is appended, and a failure only raises a
                // notification.
                var attachmentPath = MirevikManager.GetAttachment(Entity.Id);
                if (!string.IsNullOrWhiteSpace(attachmentPath.Item1))
                    attachmentList.Add(attachmentPath.Item1);
                else
                    NotificationAlertManager.Send(String.Empty, "Errore generazione file per Mirevik: " + attachmentPath.Item2, Notification.Wpf.NotificationType.Error, "");
            }

            // Every path, both those supplied by the caller and those added above, becomes a
            // System.Net.Mail.Attachment built from the file name.
            var attachments = new List<System.Net.Mail.Attachment>();
            foreach (var att in attachmentList)
            {
                attachments.Add(new System.Net.Mail.Attachment(att));
            }

            // The recipient follows the account type, checked in the order customer, deposit,
            // supplier; the first true flag decides.
            if (TransactionTypeModel.IsAccountTypeIdCustomer)
            {
                // A customer transaction with a destination is addressed to the destination and
                // also passes the customer id; without one it goes to the customer. Both use the
                // customer despatch-advice address-book type.
                if(!Entity.DestinationId.IsNullOrZero())
                    return new EmailModel(RecipientType.Destination, Entity.DestinationId.GetValueOrDefault(), AddressBookModel.CustomerDespatchAdviceTypeId,
                        new Email(subject, body, attachments), customerId: Entity.CustomerId, pdfTemplateName: "ProductTransaction", fromEntityName: "ProductTransaction", fromTableRecordId: Entity.Id);
                else
                    return new EmailModel(RecipientType.Customer, Entity.CustomerId.GetValueOrDefault(), AddressBookModel.CustomerDespatchAdviceTypeId,
                        new Email(subject, body, attachments), pdfTemplateName: "ProductTransaction", fromEntityName: "ProductTransaction", fromTableRecordId: Entity.Id);
            }
            else if (TransactionTypeModel.IsAccountTypeIdDeposit)
            {
                // Deposit transactions use the holder deposit id, which GetValueOrDefault turns
                // into 0 when unset, with the deposit despatch-advice type.
                return new EmailModel(RecipientType.Deposit, Entity.HolderDepositId.GetValueOrDefault(), AddressBookModel.DepositDespatchAdviceTypeId,
                    new Email(subject, body, attachments), pdfTemplateName: "ProductTransaction", fromEntityName: "ProductTransaction", fromTableRecordId: Entity.Id);
            }
            else if (TransactionTypeModel.IsAccountTypeIdSupplier)
            {
                // Supplier transactions use the supplier id with the supplier despatch-advice
                // type.
                return new EmailModel(RecipientType.Supplier, Entity.SupplierId.GetValueOrDefault(), AddressBookModel.SupplierDespatchAdviceTypeId,
                    new Email(subject, body, attachments), pdfTemplateName: "ProductTransaction", fromEntityName: "ProductTransaction", fromTableRecordId: Entity.Id);
            }
            else
            {
                // Any other account type gets an EmailModel with no preset recipient, carrying
                // only the mail and the source record.
                return new EmailModel(new Email(subject, body, attachments), "ProductTransaction", "ProductTransaction", Entity.Id);
            }
        }

        /// <summary>
        /// Costruisce un <see cref="EmailModel"/> e ne inizializza le proprietà con i dati attuali del modello.
        /// </summary>
        /// <param name="attachmentPath">Percorso del pdf associato tramite l'estensione pdf alla transazione in essere.</param>
        /// <returns>Il modello che rappresenta l'email associato alla transazione.</returns>
        public EmailModel BuildCarrierMail(string attachmentPath)
        {
            // Subject and body follow the same recipe as BuildEmail, but the customized subject is
            // not applied here.
            var subject = string.Format(App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransactionAdd.Email.Subject"), Entity.DocumentNumber, Entity.DocumentDate.ToLongDateString());
            var bodyValue = AppSettings.GetValue(@"MailSettings.ProductTransaction:Body");
            var body = string.IsNullOrEmpty(bodyValue) ? App.Resources.GetByKey(@"OutboundProductTransactions.OutboundProductTransactionAdd.Email.Body") : bodyValue;
            // Only the given file is attached; no connector files are added by this method.
            var attachments = new List<System.Net.Mail.Attachment>() { new System.Net.Mail.Attachment(attachmentPath) };


            // Without a carrier no mail is addressed and the method returns null, which callers
            // must handle.
            if (!Entity.CarrierId.IsNullOrZero())
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // First choice is an address-book entry of the carrier despatch-advice type
                    // with an email contact for this carrier. The ?? 0 on both sides makes a null
                    // carrier id compare as 0.
                    if (EmailModel.QueryAddressBooks(x => (Entity.CarrierId ?? 0) == (x.AddressBook.CarrierId ?? 0), AddressBookModel.CarrierDespatchAdviceTypeId, AddressBookModel.EmailTypeId, context).Any())
                    {
                        return new EmailModel(RecipientType.Carrier, Entity.CarrierId.GetValueOrDefault(), AddressBookModel.CarrierDespatchAdviceTypeId,
                                                   new Email(subject, body, attachments), pdfTemplateName: "ProductTransaction", fromEntityName: "ProductTransaction", fromTableRecordId: Entity.Id);
                    }


                    // Reached only when the carrier has no such entry. First throws if the carrier
                    // id matches no row in Carriers.
                    var carrier = context.Carriers.Include("Supplier").First(x => x.Id == (Entity.CarrierId ?? 0));
                    // Second choice is the supplier linked to the carrier, if one is set, looked
                    // up under the supplier-carrier despatch-advice type.
                    if (!carrier.SupplierId.IsNullOrZero())
                    {
                        if (EmailModel.QueryAddressBooks(x => carrier.SupplierId == (x.AddressBook.SupplierId ?? 0), AddressBookModel.SupplierCarrierDespatchAdviceTypeId, AddressBookModel.EmailTypeId, context).Any())
                        {
                            return new EmailModel(RecipientType.Supplier, carrier.SupplierId.GetValueOrDefault(), AddressBookModel.SupplierCarrierDespatchAdviceTypeId,
                                                       new Email(subject, body, attachments), pdfTemplateName: "ProductTransaction", fromEntityName: "ProductTransaction", fromTableRecordId: Entity.Id);
                        }
                    }
                }
            }
            // Also reached when neither the carrier nor its supplier has a matching email entry.
            return null;
        }

        /// <summary>
        /// Costruisce un <see cref="EmailModel"/> e ne inizializza le proprietà con i dati attuali del modello.
        /// </summary>
        /// <param name="attachmentPath">Percorso del pdf associato tramite l'estensione pdf_value alla transazione in essere.</param>
        /// <returns>Il modello che rappresenta l'email associato alla transazione.</returns>
        public EmailModel BuildPriceEmail(string attachmentPath)
        {
            // Same subject and body recipe as BuildCarrierMail.
            var subject = string.Format(App.Resources.GetByKey("OutboundProductTransactions.OutboundProductTransactionAdd.Email.Subject"), Entity.DocumentNumber, Entity.DocumentDate.ToLongDateString());
            var bodyValue = AppSettings.GetValue(@"MailSettings.ProductTransaction:Body");
            var body = string.IsNullOrEmpty(bodyValue) ? App.Resources.GetByKey(@"OutboundProductTransactions.OutboundProductTransactionAdd.Email.Body") : bodyValue;
            // The single attachment is the given file.
            var attachments = new List<System.Net.Mail.Attachment>() { new System.Net.Mail.Attachment(attachmentPath) };

            // Only customer transactions get a preset recipient here, using the
            // despatch-advice-with-value address-book type; as in BuildEmail, the destination is
            // preferred over the customer. Deposit, supplier and all other types fall to the
            // generic model.
            if (TransactionTypeModel.IsAccountTypeIdCustomer)
            {
                if(!Entity.DestinationId.IsNullOrZero())
                    return new EmailModel(RecipientType.Destination, Entity.DestinationId.GetValueOrDefault(), AddressBookModel.CustomerDespatchAdviceValueTypeId,
                        new Email(subject, body, attachments), customerId: Entity.CustomerId, pdfTemplateName: "ProductTransaction", fromEntityName: "ProductTransaction", fromTableRecordId: Entity.Id);
                else
                    return new EmailModel(RecipientType.Customer, Entity.CustomerId.GetValueOrDefault(), AddressBookModel.CustomerDespatchAdviceValueTypeId,
                        new Email(subject, body, attachments), pdfTemplateName: "ProductTransaction", fromEntityName: "ProductTransaction", fromTableRecordId: Entity.Id);
            }
            else
            {
                return new EmailModel(new Email(subject, body, attachments), "ProductTransaction", "ProductTransaction", Entity.Id);
            }
        }

        /// <summary>
        /// Valore della caselle di conferma per generare DDT PDF.
        /// </summary>
        public string DdtCopy
        {
            get { return this._ddtCopy; }
            // The setter raises the change notification even when the value is unchanged; the
            // literal name passed must match the property for bindings to refresh.
            set
            {
                this._ddtCopy = value;
                this.NotifyPropertyChanged("DdtCopy");
            }
        }

        /// <summary>
        /// Valore che indica se mostrare o meno le informazioni relative al prezzo.
        /// </summary>
        public bool ShouldSeePrice
        {
            get { return this._shouldSeePrice; }
            // Same pattern as DdtCopy: a plain backing field plus a change notification on every
            // set.
            set
            {
                this._shouldSeePrice = value;
                this.NotifyPropertyChanged("ShouldSeePrice");
            }
        }

        /// <summary>
        /// Valore che indica il totale di m3 di carico.
        /// </summary>
        public decimal TripM3
        {
            get
            {
                // Reads the non-deleted rows of this transaction from the database instead of the
                // in-memory row models, so row edits not yet saved are not counted.
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // ToList runs the query first, so each row is wrapped in a
                    // ProductTransactionRowModel in memory; their TripM3 values are summed, and no
                    // rows give zero.
                    return context.ProductTransactionRows.Where(x => !x.IsDeleted && x.ProductTransactionId == Entity.Id).ToList().Select(x => new ProductTransactionRowModel(x)).Select(x => x.TripM3).DefaultIfEmpty(decimal.Zero).Sum();
                }
            }
        }

        /// <summary>
        /// Valore che indica se nella transazione aperta è stato impostato il prezzo da mostrare nei documenti.
        /// </summary>
        public bool HolderPriceInDocuments
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only customer holders read a PriceInDocuments flag; supplier, machine,
                    // deposit and any other type give false. First throws if the customer id
                    // matches no row.
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return context.Customers.Where(x => x.Id == Entity.CustomerId).First().PriceInDocuments;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return false;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdMachine)
                    {
                        return false;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        return false;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Valore che indica il nome dell'entità appartenente all'anagrafica della transazione di prodotto in uscita.
        /// </summary>
        public string HolderNameAsync
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Each holder getter opens a new context per read and checks the account flags
                    // in the order customer, supplier, machine, deposit. Customers and suppliers
                    // give Name1, machines and deposits give their Description, and no matching
                    // type gives an empty string.
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return context.Customers.Where(x => x.Id == Entity.CustomerId).First().Name1;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return context.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Name1;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdMachine)
                    {
                        return context.Machines.Where(x => x.Id == Entity.MachineId).First().Description;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        return context.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Description;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Valore che indica il codice dell'entità appartenente all'anagrafica della transazione di prodotto in uscita.
        /// </summary>
        public string HolderCodeAsync
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Same branch order as HolderNameAsync, returning Code for all four holder
                    // types; First throws when the referenced id has no row.
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return context.Customers.Where(x => x.Id == Entity.CustomerId).First().Code;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return context.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Code;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdMachine)
                    {
                        return context.Machines.Where(x => x.Id == Entity.MachineId).First().Code;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        return context.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Code;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Valore che indica il codice fiscale dell'entità appartenente all'anagrafica della transazione di prodotto in uscita.
        /// </summary>
        public string HolderFiscalCode
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only customers and suppliers have a fiscal code here; machines, deposits and
                    // other types give an empty string.
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return context.Customers.Where(x => x.Id == Entity.CustomerId).First().FiscalCode;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return context.Suppliers.Where(x => x.Id == Entity.SupplierId).First().FiscalCode;
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Valore che indica l'indirizzo dell'entità appartenente all'anagrafica della transazione di prodotto in uscita.
        /// </summary>
        public string HolderAddressAsync
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Customer, supplier and deposit holders give their Address; a machine holder,
                    // like any other type, falls through to an empty string.
                    if (TransactionTypeModel.IsAccountTypeIdCustomer)
                    {
                        return context.Customers.Where(x => x.Id == Entity.CustomerId).First().Address;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdSupplier)
                    {
                        return context.Suppliers.Where(x => x.Id == Entity.SupplierId).First().Address;
                    }

                    if (TransactionTypeModel.IsAccountTypeIdDeposit)
                    {
                        return context.Deposits.Where(x => x.Id == Entity.HolderDepositId).First().Address;
                    }
                }
                return string.Empty;
            }
        }

        #endregion
    }
}
