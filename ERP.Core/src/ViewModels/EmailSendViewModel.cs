/*
 * Drives an email compose dialog: it edits the To, Cc and Bcc recipient lists and the attachment
 * list of the model's entity, checks the total attachment size against a configured limit, and
 * hands the entity to the application's mail sender. Adding a typed recipient takes two steps: a
 * Start command appends an empty string as a placeholder row, and an Insert command later writes
 * the trimmed text over that row by its index. Remove commands delete by value and fall back to
 * removing the empty placeholder. Each mutating method raises property-change notifications on the
 * model, and the Cc and Bcc methods also raise the HasAny flags, so bound lists refresh. A
 * periodic validation tick re-evaluates which Add and Start commands are enabled.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using Attachment = System.Net.Mail.Attachment;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels
{

    public class EmailSendViewModel : BaseSendViewModel<EmailModel, Email>

    {
        #region Members

        /// <summary>
        /// Commands are created lazily on first read and then reused, so every binding that reads
        /// the property gets the same instance.
        /// </summary>
        private DelegateCommand _showDialogCommand;
        public DelegateCommand ShowDialogCommand => _showDialogCommand ??= new DelegateCommand(param => ShowDialog(param));

        /// <summary>
        /// Created once in the constructor from the optional base path and reused for every
        /// attachment dialog.
        /// </summary>
        private MultipleFilePicker _filePicker;
        /// <summary>
        /// Cache behind AddressBooks; it stays null until that property is first read.
        /// </summary>
        private List<EmailSendItem> _addressBooks;

        /// <summary>
        /// Set to true only in Send, after the mail sender reports success; it stays false after a
        /// cancel or a failed send.
        /// </summary>
        public bool Sent { get; set; }

        // * Can add recipients methods
        public bool CanAddRecipients()
        {
            // Recipient editing is allowed only when the model is not set to use its default demo
            // recipient.
            return !EmailModel.ShouldUseDefaultDemoRecipient;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Chains to the main constructor with no base path for the file picker.
        /// </summary>
        public EmailSendViewModel(EmailModel model) : this(model, null) { }

        public EmailSendViewModel(EmailModel model, string basePath) : base(model)
        {
            _filePicker = new MultipleFilePicker(basePath);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Counts placeholder rows too: right after StartInsertCc the list holds "" and HasAnyCC is
        /// already true.
        /// </summary>
        public bool HasAnyCC => Model.Entity.CcRecipients.Any();
        public bool HasAnyBcc => Model.Entity.BccRecipients.Any();

        public List<EmailSendItem> AddressBooks
        {
            get
            {
                // Loaded on first access only; later reads return the same list, even if the
                // address books change during the dialog's lifetime.
                if (_addressBooks == null)
                {
                    _addressBooks = Model.GetAddressBooks();
                }

                return _addressBooks;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds up the length of every attachment's content stream and compares the total, in
        /// bytes, with the limit from settings, which is given in megabytes.
        /// </summary>
        public bool CheckAttachmentsDimension(List<Attachment> attachments)
        {
            //recupero il valore di dimensione massima allegati dai parametri
            decimal maxDimensions = AppSettings.GetValue<decimal>("Attachments.AttachmentsMaxDimensions");

            // A setting of -1 turns the size check off, so any set of attachments passes.
            if (maxDimensions == -1)
            {
                return true;
            }
            if (attachments == null || attachments.Count == 0)
            {
                return true;
            }

            // Running total across all attachments, not the size of a single one.
            long attachmentsSingleDimensions = 0;

            foreach (Attachment att in attachments)
            {
                Stream attStream = att?.ContentStream;
                attachmentsSingleDimensions += attStream.Length;
            }

            // Converts megabytes to bytes: a setting of 2.5 gives 2.5 × 1024 × 1024 = 2621440
            // bytes. The cast drops any fractional byte.
            long maxDimensionsByte = (long)(maxDimensions * 1024 * 1024);

            // A total exactly equal to the limit still passes.
            return attachmentsSingleDimensions <= maxDimensionsByte;
        }

        public override void Cancel()
        {
            // Only closes the dialog; nothing is sent and Sent keeps its value.
            CloseDialog();
        }

        public override bool CanSend()
        {
            // The base class rules are checked first; this override can only narrow them.
            if (base.CanSend() == false) return false;

            // At least one To or Bcc entry is required, and Cc entries alone are not enough. A
            // list that holds only the empty placeholder still counts as having an entry here.
            if (!Model.Entity.Recipients.Any() &&
                !Model.Entity.BccRecipients.Any())
            {
                return false;
            }

            return true;
        }

        public override void Send()
        {
            // The size check runs before the sender is called. When it fails, the user sees a
            // warning and the dialog stays open with its contents unchanged.
            if (!CheckAttachmentsDimension(Model.Entity.Attachments.ToList()))
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Attachments.Warning.MaxAttachmentsSize.Label"));
                return;
            }
            
            // The sender reports its outcome as a bool; a false result leaves the dialog open so
            // the user can retry.
            if (App.MailSender.Send(Model.Entity))
            {
                Sent = true;
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Success.Label"));
                // History is written only after a successful send, using this view model's
                // DbContext. It happens before the window closes.
                EmailModel.BuildAndSaveMailHistoryItem(Model, this.DbContext);
                Window.Close();
            }
            else
            {
                MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Emails.EmailSend.Error.Label"));
            }
        }

        public void ShowDialog(object param)
        {
            // The chosen paths are materialised first. Each path then becomes a file-backed
            // Attachment on the entity.
            var paths = _filePicker.ShowDialog().ToList();
            foreach (string path in paths)
            {
                Attachment attachment = new Attachment(path);
                Model.Entity.Attachments.Add(attachment);
            }
            // A single notification is raised after all files are added, not one per file.
            Model.NotifyPropertyChanged("Attachments");
        }

        public override void OpenPdf()
        {
            if (Model.Entity.Attachments.Count != 0)
            {
                foreach (var attachment in Model.Entity.Attachments)
                {
                    // Expects every attachment to be backed by a FileStream, as the ones built
                    // from paths in ShowDialog are; the stream's Name supplies the file path to
                    // open.
                    var fileStream = attachment.ContentStream as System.IO.FileStream;

                    var filePath = fileStream.Name;

                    // A process is started for every attachment in the list, whatever its file
                    // type, not only PDFs.
                    Process.Start(filePath);
                }
            }
        }

        #endregion

        #region commands

        #region RemoveEmailRecipient Command

        private DelegateCommand _removeEmailRecipientCommand;
        /// <summary>
        /// The parameter is converted with 'as', so a value that is not a string arrives as null
        /// and RemoveEmailRecipient then falls back to removing the placeholder.
        /// </summary>
        public DelegateCommand RemoveEmailRecipientCommand => _removeEmailRecipientCommand ??= new DelegateCommand(param => RemoveEmailRecipient(param as string));

        #endregion

        #region RemoveEmailCcRecipient Command

        private DelegateCommand _removeEmailCcRecipientCommand;
        public DelegateCommand RemoveEmailCcRecipientCommand => _removeEmailCcRecipientCommand ??= new DelegateCommand(param => RemoveEmailCcRecipient(param as string));

        #endregion

        #region RemoveEmailBccRecipient Command

        private DelegateCommand _removeEmailBccRecipientCommand;
        public DelegateCommand RemoveEmailBccRecipientCommand => _removeEmailBccRecipientCommand ??= new DelegateCommand(param => RemoveEmailBccRecipient(param as string));

        #endregion

        #region RemoveAllRecipients Commmand

        private DelegateCommand _removeAllRecipientsCommand;
        public DelegateCommand RemoveAllRecipientsCommand => _removeAllRecipientsCommand ??= new DelegateCommand(param => RemoveAllRecipients());


        #endregion

        #region RemoveAllCcRecipients Commmand

        private DelegateCommand _removeAllCcRecipientsCommand;
        public DelegateCommand RemoveAllCcRecipientsCommand => _removeAllCcRecipientsCommand ??= new DelegateCommand(param => RemoveAllCcRecipients());

        #endregion

        #region RemoveAllBccRecipients Commmand

        private DelegateCommand _removeAllBccRecipientsCommand;
        public DelegateCommand RemoveAllBccRecipientsCommand => _removeAllBccRecipientsCommand ??= new DelegateCommand(param => RemoveAllBccRecipients());

        #endregion

        #region AddEmailRecipient Command

        private DelegateCommand _addEmailRecipientCommand;
        /// <summary>
        /// The second lambda is the can-execute check. It blocks an address that is already in the
        /// list, and OnValidationTickElapsed re-evaluates it.
        /// </summary>
        public DelegateCommand AddEmailRecipientCommand => _addEmailRecipientCommand ??= new DelegateCommand(
                                                                                            param => AddEmailRecipient(param as string),
                                                                                            param => CanAddEmailRecipient(param as string)
                                                                                         );

        #endregion

        #region AddAddEmailCcRecipient Command

        private DelegateCommand _addEmailCcRecipientCommand;
        public DelegateCommand AddEmailCcRecipientCommand => _addEmailCcRecipientCommand ??= new DelegateCommand(
                                                                                                param => AddEmailCcRecipient(param as string),
                                                                                                param => CanAddEmailCcRecipient(param as string)
                                                                                             );

        #endregion

        #region AddEmailBccRecipient Command

        private DelegateCommand _addEmailBccRecipientCommand;
        public DelegateCommand AddEmailBccRecipientCommand => _addEmailBccRecipientCommand ??= new DelegateCommand(
                                                                                                  param => AddEmailBccRecipient(param as string),
                                                                                                  param => CanAddEmailBccRecipient(param as string)
                                                                                              );

        #endregion

        #region StartInsertRecipientCommand Command

        private DelegateCommand _startInsertRecipientCommand;
        /// <summary>
        /// Enabled only while the list has no empty placeholder, so at most one new row can be open
        /// for input at a time.
        /// </summary>
        public DelegateCommand StartInsertRecipientCommand => _startInsertRecipientCommand ??= new DelegateCommand(
                                                                                                 param => StartInsertRecipient(),
                                                                                                 param => CanStartInsertRecipient()
                                                                                              );

        #endregion

        #region StartInsertCcCommand Command

        private DelegateCommand _startInsertCcCommand;
        public DelegateCommand StartInsertCcCommand => _startInsertCcCommand ??= new DelegateCommand(
                                                                                    param => StartInsertCc(),
                                                                                    param => CanStartInsertCc()
                                                                                );

        #endregion

        #region StartInsertBccCommand Command

        private DelegateCommand _startInsertBccCommand;
        public DelegateCommand StartInsertBccCommand => _startInsertBccCommand ??= new DelegateCommand(
                                                                                     param => StartInsertBcc(),
                                                                                     param => CanStartInsertBcc()
                                                                                  );
        #endregion

        #region InsertRecipientCommand Command



        private DelegateCommand _insertRecipientCommand;
        /// <summary>
        /// Expects a List&lt;object&gt; whose first item is the typed text and whose second item is
        /// the boxed int index of the row being filled.
        /// </summary>
        public DelegateCommand InsertRecipientCommand => _insertRecipientCommand ??= new DelegateCommand(param => InsertRecipient(param as List<object>));
        #endregion

        #region InsertCcCommand Command

        private DelegateCommand _insertCcCommand;
        public DelegateCommand InsertCcCommand => _insertCcCommand ??= new DelegateCommand(param => InsertCc(param as List<object>));

        #endregion

        #region InsertBccCommand Command

        private DelegateCommand _insertBccCommand;
        public DelegateCommand InsertBccCommand => _insertBccCommand ??= new DelegateCommand(param => InsertBcc(param as List<object>));

        #endregion

        #region RemoveFileFromPath Command

        private DelegateCommand _removeFileFromPathCommand;
        public DelegateCommand RemoveFileFromPathCommand => _removeFileFromPathCommand ??= new DelegateCommand(param => RemoveFileFromPath(param as string));

        #endregion

        #region Can add methods
        public bool CanAddEmailRecipient(string mail)
        {
            return !Model.Entity.Recipients.Contains(mail?.Trim());
        }

        public bool CanAddEmailCcRecipient(string mail)
        {
            return !Model.Entity.CcRecipients.Contains(mail?.Trim());
        }

        public bool CanAddEmailBccRecipient(string mail)
        {
            return !Model.Entity.BccRecipients.Contains(mail?.Trim());
        }

        #endregion

        #region Add methods
        public void AddEmailRecipient(string mail)
        {
            // No duplicate check here; duplicates are kept out only by the command's can-execute
            // check, so direct callers can add the same address twice.
            Model.Entity.Recipients.Add(mail?.Trim());
            Model.NotifyPropertyChanged("Recipients");

        }



        public void AddEmailCcRecipient(string mail)
        {
            Model.Entity.CcRecipients.Add(mail?.Trim());
            Model.NotifyPropertyChanged("CcRecipients");
            NotifyPropertyChanged("HasAnyCC");
        }

        public void AddEmailBccRecipient(string mail)
        {
            Model.Entity.BccRecipients.Add(mail?.Trim());
            Model.NotifyPropertyChanged("BccRecipients");
            NotifyPropertyChanged("HasAnyBcc");
        }

        #endregion

        #region StartInsertRecipient methods
        public bool CanStartInsertRecipient()
        {
            // can insert only one new line of text for time, so the Recipients list cannot have any empty item

            return !Model.Entity.Recipients.Any(x => x == String.Empty);
        }
        public void StartInsertRecipient()
        {
            // The placeholder is appended at the end, and its position becomes the index that
            // InsertRecipient later receives.
            Model.Entity.Recipients.Add(String.Empty);
            Model.NotifyPropertyChanged("Recipients");
        }



        public bool CanStartInsertCc()
        {
            // can insert only one new line of text for time, so the CcRecipients list cannot have any empty item

            return !Model.Entity.CcRecipients.Any(x => x == String.Empty);
        }
        public void StartInsertCc()
        {
            Model.Entity.CcRecipients.Add(String.Empty);
            Model.NotifyPropertyChanged("CcRecipients");
            NotifyPropertyChanged("HasAnyCC");
        }



        public bool CanStartInsertBcc()
        {
            // can insert only one new line of text for time, so the BccRecipients list cannot have any empty item

            return !Model.Entity.BccRecipients.Any(x => x == String.Empty);
        }
        public void StartInsertBcc()
        {
            Model.Entity.BccRecipients.Add(String.Empty);
            Model.NotifyPropertyChanged("BccRecipients");
            NotifyPropertyChanged("HasAnyBcc");
        }

        #endregion

        #region Insert methods

        public void InsertRecipient(List<object> strings)
        {
            // The first item is converted with ToString and trimmed. The second must be a boxed
            // int, because the unboxing cast accepts no other type.
            var text = strings.ElementAt(0).ToString().Trim();
            int index = (int)strings.ElementAt(1);

            Model.Entity.Recipients[index] = text;
            Model.NotifyPropertyChanged("Recipients");
        }



        public void InsertCc(List<object> strings)
        {
            // Same contract as InsertRecipient: text at position 0 and a boxed int index at
            // position 1.
            var text = strings.ElementAt(0).ToString().Trim();
            int index = (int)strings.ElementAt(1);

            Model.Entity.CcRecipients[index] = text;
            Model.NotifyPropertyChanged("CcRecipients");
            NotifyPropertyChanged("HasAnyCC");
        }



        public void InsertBcc(List<object> strings)
        {
            // Same contract as InsertRecipient, applied to the Bcc list.
            var text = strings.ElementAt(0).ToString().Trim();
            int index = (int)strings.ElementAt(1);

            Model.Entity.BccRecipients[index] = text;
            Model.NotifyPropertyChanged("BccRecipients");
        }
        #endregion

        #region RemoveRecipient methods
        public void RemoveEmailRecipient(string mail)
        {
            // An address that is not in the list, for example null or the text of a row not yet
            // committed, removes the first empty placeholder instead. List.Remove does nothing
            // when there is no placeholder.
            if (!Model.Entity.Recipients.Contains(mail))
            {
                // if the selected mail is not in Recipients, the command was sent by the
                // delete empty button. The empty mail is removed:

                Model.Entity.Recipients.Remove(String.Empty);
            }
            else
            {
                // List.Remove deletes only the first matching entry, so one copy of a duplicate
                // address remains.
                Model.Entity.Recipients.Remove(mail);
            }


            Model.NotifyPropertyChanged("Recipients");
        }



        public void RemoveEmailCcRecipient(string mail)
        {
            if (!Model.Entity.CcRecipients.Contains(mail))
            {
                // if the selected mail is not in CcRecipients, the command was sent by the
                // delete empty button. The empty mail is removed:

                Model.Entity.CcRecipients.Remove(String.Empty);
            }
            else
            {
                Model.Entity.CcRecipients.Remove(mail);
            }


            Model.NotifyPropertyChanged("CcRecipients");
            NotifyPropertyChanged("HasAnyCC");
        }
  
        public void RemoveEmailBccRecipient(string mail)
        {
            if (!Model.Entity.BccRecipients.Contains(mail))
            {
                // if the selected mail is not in BccRecipients, the command was sent by the
                // delete empty button. The empty mail is removed:

                Model.Entity.BccRecipients.Remove(String.Empty);
            }
            else
            {
                Model.Entity.BccRecipients.Remove(mail);
            }


            Model.NotifyPropertyChanged("BccRecipients");
            NotifyPropertyChanged("HasAnyBcc");
        }
        #endregion

        #region RemoveAllRecipients methods
        public void RemoveAllRecipients()
        {
            // Assigns a new list instead of clearing the current one, so any code that still holds
            // the old list keeps its contents.
            Model.Entity.Recipients = new List<string>();

            Model.NotifyPropertyChanged("Recipients");
        }



        public void RemoveAllCcRecipients()
        {
            // Same replacement approach as RemoveAllRecipients, followed by a refresh of HasAnyCC,
            // which becomes false.
            Model.Entity.CcRecipients = new List<string>();

            Model.NotifyPropertyChanged("CcRecipients");
            NotifyPropertyChanged("HasAnyCC");
        }



        public void RemoveAllBccRecipients()
        {
            // Same replacement approach for Bcc, after which HasAnyBcc becomes false.
            Model.Entity.BccRecipients = new List<string>();

            Model.NotifyPropertyChanged("BccRecipients");
            NotifyPropertyChanged("HasAnyBcc");
        }
        #endregion

        #region RemoveSelectedPath method
        public void RemoveFileFromPath(string file)
        {
            // Matches on Attachment.Name, so the argument must equal that name. Only the first
            // match is removed.
            var attachment = Model.Entity.Attachments.Where(x => x.Name == file).FirstOrDefault();
            if (attachment != null)
            {
                Model.Entity.Attachments.Remove(attachment);

            }
            // The notification is raised even when no attachment matched.
            Model.NotifyPropertyChanged("Attachments");
        }
        #endregion
        #endregion

        #region Validation events

        /// <summary>
        /// The Add and Start commands decide their enablement from current list contents, which
        /// change without their knowledge, so each tick forces them to be checked again before the
        /// base validation runs.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            AddEmailBccRecipientCommand.RaiseCanExecuteChanged();
            AddEmailRecipientCommand.RaiseCanExecuteChanged();
            AddEmailCcRecipientCommand.RaiseCanExecuteChanged();


            StartInsertRecipientCommand.RaiseCanExecuteChanged();
            StartInsertCcCommand.RaiseCanExecuteChanged();
            StartInsertBccCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        #endregion
    }
}
