/*
 * Builds MIME mail from an Email object and sends it over SMTP with MailKit, and also looks up a
 * display name and role for the current session user. Every send path first builds a MimeMessage
 * with GetMailMessage and then gets a freshly connected and authenticated SmtpClient from
 * _getSmtpClient or _getSmtpClientAsync. It disposes that client once the message is sent. The
 * sender and connection settings are held in instance fields, so later calls use whatever a
 * constructor, ReInit or SetSenderAddress last stored. OAuth is used instead of user and password
 * only when the tenant, client and secret values are all non-blank.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net.Mime;
using System.Threading.Tasks;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.Reflection;
using MailKit.Net.Smtp;
using MimeKit;
using MimeKit.IO;
using MimeKit.Utils;

namespace ERP.Domain.Components
{

    /// <summary>
    /// Each send opens its own SMTP connection, so no connection is kept between calls.
    /// </summary>
    public class MailSender
    {
        /// <summary>
        /// Host name passed to Connect; the port and SSL flag below decide the socket security
        /// mode.
        /// </summary>
        private string smptClient;
        private int port;
        private bool enableSsl;
        private string user;
        private string password;
        private string senderAddress;
        /// <summary>
        /// These OAuth values stay empty unless the eleven-argument constructor sets them, and an
        /// empty value makes IsOauth false.
        /// </summary>
        private readonly string tenant_id = string.Empty;
        private readonly string client_id = string.Empty;
        private readonly string secret_id = string.Empty;
        private readonly string scope = string.Empty;
        private readonly string grantType = string.Empty;

        /// <summary>
        /// Leaves the OAuth fields empty, so every connection logs in with user and password.
        /// </summary>
        public MailSender(string senderAddress, string smptClient, int port, string user, string password, bool enableSsl)
        {
            this.senderAddress = senderAddress;
            this.smptClient = smptClient;
            this.port = port;
            this.user = user;
            this.password = password;
            this.enableSsl = enableSsl;
        }

        /// <summary>
        /// Setting tenant, client and secret here switches connections to OAuth; user and password
        /// are still passed on to the token helper.
        /// </summary>
        public MailSender(string senderAddress, string smptClient, int port, string user, string password, bool enableSsl, string tenant_id, string client_id, string secret_id, string scope, string grantType)
        {
            this.senderAddress = senderAddress;
            this.smptClient = smptClient;
            this.port = port;
            this.user = user;
            this.password = password;
            this.enableSsl = enableSsl;
            this.tenant_id = tenant_id;
            this.client_id = client_id;
            this.secret_id = secret_id;
            this.grantType = grantType;
            this.scope = scope;
        }

        /// <summary>
        /// The OAuth fields are readonly and are not touched here, so an instance built with OAuth
        /// values keeps using OAuth after ReInit.
        /// </summary>
        public void ReInit(string senderAddress, string smptClient, int port, string user, string password, bool enableSsl)
        {
            this.senderAddress = senderAddress;
            this.smptClient = smptClient;
            this.port = port;
            this.user = user;
            this.password = password;
            this.enableSsl = enableSsl;
        }

        #region Helper Function
        /// <summary>
        /// Scope and grantType are not checked; only tenant, secret and client decide the mode.
        /// </summary>
        private bool IsOauth()
        {
            return !string.IsNullOrWhiteSpace(tenant_id) && !string.IsNullOrWhiteSpace(secret_id) && !string.IsNullOrWhiteSpace(client_id);
        }

        /// <summary>
        /// Returns a client that is already connected and authenticated; the caller owns it and
        /// must dispose it. In OAuth mode a new token is requested on every call, and the helper is
        /// disposed once the token has been read.
        /// </summary>
        private SmtpClient _getSmtpClient()
        {
            var smtpClient = new SmtpClient();
            if (IsOauth())
            {
                using (var helper = new OAuth2.Office365.Helper(tenant_id, client_id, secret_id, grantType, scope, user, password))
                {
                    var response = helper.Authenticate();
                    var oauth2 = new MailKit.Security.SaslMechanismOAuth2(user, response.access_token);
                    // With OAuth, enabled SSL requires STARTTLS. If the server does not offer it,
                    // Connect throws.
                    smtpClient.Connect(smptClient, port, enableSsl ? MailKit.Security.SecureSocketOptions.StartTls : MailKit.Security.SecureSocketOptions.None);
                    smtpClient.Authenticate(oauth2);
                }
            }
            else
            {
                // Example: enableSsl with port 587 gives StartTls, enableSsl with port 465 gives
                // SslOnConnect, and enableSsl false on any port gives an unencrypted connection.
                smtpClient.Connect(smptClient, port,
                    enableSsl
                    ? (port == 587 ? MailKit.Security.SecureSocketOptions.StartTls : MailKit.Security.SecureSocketOptions.SslOnConnect)
                    : MailKit.Security.SecureSocketOptions.None);

                smtpClient.Authenticate(user, password);
            }

            return smtpClient;
        }

        /// <summary>
        /// Async counterpart of _getSmtpClient with the same mode rules; the token request through
        /// helper.Authenticate still runs synchronously.
        /// </summary>
        private async Task<SmtpClient> _getSmtpClientAsync()
        {
            var smtpClient = new SmtpClient();
            if (IsOauth())
            {
                using (var helper = new OAuth2.Office365.Helper(tenant_id, client_id, secret_id, grantType, scope, user, password))
                {
                    var response = helper.Authenticate();
                    var oauth2 = new MailKit.Security.SaslMechanismOAuth2(user, response.access_token);
                    await smtpClient.ConnectAsync(smptClient, port, enableSsl ? MailKit.Security.SecureSocketOptions.StartTls : MailKit.Security.SecureSocketOptions.None);
                    await smtpClient.AuthenticateAsync(oauth2);
                }
            }
            else
            {
                await smtpClient.ConnectAsync(smptClient, port,
                enableSsl
                ? (port == 587 ? MailKit.Security.SecureSocketOptions.StartTls : MailKit.Security.SecureSocketOptions.SslOnConnect)
                : MailKit.Security.SecureSocketOptions.None);
                await smtpClient.AuthenticateAsync(user, password);
            }

            return smtpClient;
        }

        /// <param name="isMultiPart">If mail has multipe attachments set to true</param>
        public MimeMessage GetMailMessage(Email email, bool isMultiPart = false)
        {
            EmailAddressAttribute emailCheck = new EmailAddressAttribute();
            var recipientsString = email.Recipients.Where(recipient => !string.IsNullOrEmpty(recipient) && emailCheck.IsValid(recipient)).ToList();
            var ccRecipients = email.CcRecipients.Where(recipient => !string.IsNullOrEmpty(recipient) && emailCheck.IsValid(recipient)).ToList();
            var bccRecipients = email.BccRecipients.Where(recipient => !string.IsNullOrEmpty(recipient) && emailCheck.IsValid(recipient)).ToList();

            MimeMessage retVal = new MimeMessage();

            // Both Sender and From use the configured address as display name and address, and
            // each recipient is added the same way.
            retVal.Sender = new MimeKit.MailboxAddress(senderAddress, senderAddress);
            retVal.Subject = email.Subject;

            retVal.From.Add(new MailboxAddress(senderAddress, senderAddress));
            retVal.To.AddRange(recipientsString.Select(x => new MailboxAddress(x, x)));
            retVal.Cc.AddRange(ccRecipients.Select(x => new MailboxAddress(x, x)));
            retVal.Bcc.AddRange(bccRecipients.Select(x => new MailboxAddress(x, x)));

            // Single-part path used by every send method here: BodyBuilder attaches each file by
            // path. Each attachment's ContentStream must therefore be a FileStream whose Name is a
            // readable path, because the file is read again from disk.
            if (!isMultiPart)
            {
                BodyBuilder builder = new BodyBuilder();
                builder.TextBody = email.Body;
                // A null Attachments collection is treated like an empty one, because null
                // compared with 0 is false.
                if (email.Attachments?.Count > 0)
                {
                    foreach (var myAttachment in email.Attachments)
                    {
                        builder.Attachments.Add((myAttachment.ContentStream as FileStream).Name);
                    }
                }
                retVal.Body = builder.ToMessageBody();
                return retVal;
            }


            // Multipart path: a plain text part is added only for a non-empty body, so a mail with
            // only attachments has no text part.
            var multiPart = new Multipart("mixed");

            if (!string.IsNullOrEmpty(email.Body))
            {
                var body = new TextPart("plain");
                body.Text = email.Body;
                multiPart.Add(body);
            }

            if (email.Attachments?.Count > 0)
            {
                foreach (var myAttachment in email.Attachments)
                {
                    var path = ((FileStream)myAttachment.ContentStream).Name;
                    // Lower-casing makes ".PDF" and ".pdf" both map to application/pdf.
                    var fileExtension = Path.GetExtension(path).ToLower();
                    Tuple<string, string> mimeType = _getMimeType(fileExtension);
                    // Each file is reopened by path and sent Base64-encoded under its file name,
                    // with a content type taken from its extension.
                    var attachment = new MimePart(mimeType.Item1, mimeType.Item2)
                    {
                        Content = new MimeContent(File.OpenRead(path), ContentEncoding.Default),
                        ContentDisposition = new MimeKit.ContentDisposition(MimeKit.ContentDisposition.Attachment),
                        ContentTransferEncoding = ContentEncoding.Base64,
                        FileName = Path.GetFileName(path)
                    };
                    multiPart.Add(attachment);
                }
            }
            retVal.Body = multiPart;


            return retVal;
        }

        /// <summary>
        /// Maps a lower-case extension to a MIME type and subtype. Any unlisted extension, such as
        /// ".docx" or an empty one, falls back to application/octet-stream.
        /// </summary>
        private static Tuple<string, string> _getMimeType(string fileExtension)
        {
            switch (fileExtension)
            {
                case ".xml":
                    return Tuple.Create("application", "xml");
                case ".pdf":
                    return Tuple.Create("application", "pdf");
                case ".jpg":
                case ".jpeg":
                    return Tuple.Create("image", "jpeg");
                case ".png":
                    return Tuple.Create("image", "png");
                case ".txt":
                    return Tuple.Create("text", "plain");
                case ".html":
                    return Tuple.Create("text", "html");
                default:
                    return Tuple.Create("application", "octet-stream");
            }
        }
        #endregion
        /// <summary>
        /// Any exception from connecting, authenticating or sending gives false, so the caller gets
        /// no error details.
        /// </summary>
        public bool Send(MimeMessage message)
        {
            try
            {
                using (var smtp = _getSmtpClient())
                {
                    smtp.Send(message);
                    return true;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Send(Email email)
        {
            try
            {

                // Always builds a single-part message, because isMultiPart is left at its default
                // of false.
                using (var message = GetMailMessage(email))
                {
                    if (message == null)
                        return false;

                    using (var smtp = _getSmtpClient())
                    {
                        smtp.Send(message);
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Same flow as Send(Email), except that connecting, authenticating and sending are
        /// awaited; failures likewise give false.
        /// </summary>
        public async Task<bool> SendAsync(Email email)
        {
            try
            {
                using (var message = GetMailMessage(email))
                {
                    if (message == null) return false;
                    using (var smtpClient = await _getSmtpClientAsync())
                    {
                        await smtpClient.SendAsync(message);
                        return true;
                    }
                }
            }
            catch (Exception)            
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the display text of the record linked to the session user and sets userRole to
        /// the role name, or "" when there is no user or role. The record's fields flagged as
        /// display values are joined by spaces in DisplayValueIndex order, so values "A" and "B"
        /// give "A B".
        /// </summary>
        public string GetUserInformations(out string userRole)
        {
            var userId = SessionHandler.CurrentSession.UserId;
            AuthenticationEntity authEntity = null;
            IEnumerable<ITableField> tableFields = Enumerable.Empty<ITableField>();

            using (var confContext = new AuthenticationDatabaseContainer())
            {
                var set = confContext.AuthenticationEntities;
                // Loaded read-only, with User and Role included, so the role name is available
                // without further queries.
                authEntity = set.Where(x => x.Id == userId).Include("User").Include("User.Role").AsNoTracking().FirstOrDefault();
                userRole = "";
                if (authEntity?.User != null && authEntity?.User?.Role != null)
                {
                    userRole = authEntity.User.Role.Name;
                }
                BaseEntity authenticationEntityRecord = null;

                // A null DatabaseId means the linked record lives in the authentication database
                // itself; otherwise it lives in the database that the id names.
                if (authEntity.DatabaseId == null)
                {
                    // Look in Auth-DB
                    var authenticationTable = confContext.AuthenticationTables.Find(authEntity.TableId);
                    // The entity class is resolved at runtime from the table's EntityName in this
                    // namespace of the ERP.Database assembly, and the record is then found by its
                    // id.
                    var authenticationEntityType = Type.GetType($@"ERP.Database.Authentication.{authenticationTable.EntityName}, ERP.Database");
                    authenticationEntityRecord = confContext.Set(authenticationEntityType).Find(authEntity.TableRecordId) as BaseEntity;
                    tableFields = confContext.AuthenticationTableFields.Where(x => x.TableId == authEntity.TableId && x.isDisplayValue == true).OrderBy(x => x.DisplayValueIndex);
                    // The query is enumerated inside String.Join, which runs while the context is
                    // still open; moving the return out of the using would run it on a disposed
                    // context.
                    var displayValues = tableFields.Select(tableField => CachedLoader.LoadPropertyValue<object>(authenticationEntityRecord, tableField.Name).ToString());
                    return String.Join(" ", displayValues);
                }
                else
                {
                    // Look in specific Database
                    var database = confContext.Databases.First(x => x.Id == authEntity.DatabaseId);
                    // Opens a separate context on the connection string built from the Database
                    // row, and disposes it after the display text has been built.
                    using (var databaseContext = new ErpDatabaseContainer(DatabaseContextManager.BuildConnectionString(database)))
                    {
                        var table = databaseContext.Tables.Find(authEntity.TableId);
                        var entityType = Type.GetType($@"ERP.Database.{table.EntityName}, ERP.Database");
                        authenticationEntityRecord = databaseContext.Set(entityType).Find(authEntity.TableRecordId) as BaseEntity;
                        tableFields = databaseContext.TableFields.Where(x => x.TableId == authEntity.TableId && x.isDisplayValue == true).OrderBy(x => x.DisplayValueIndex);
                        var displayValues = tableFields.Select(tableField => CachedLoader.LoadPropertyValue<object>(authenticationEntityRecord, tableField.Name).ToString());
                        return String.Join(" ", displayValues);
                    };
                }
            }
        }

        /// <summary>
        /// Sends the same way as Send(Email) but shows the full exception message text in a Windows
        /// Forms message box, so it is meant for interactive checks of the settings.
        /// </summary>
        public bool Test(Email email)
        {
            try
            {
                using (var message = GetMailMessage(email))
                {
                    if (message == null)
                        return false;

                    using (var smtp = _getSmtpClient())
                    {
                        smtp.Send(message);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.GetaAllMessagesString());
                return false;
            }
        }

        /// <summary>
        /// Affects only messages built after this call, because GetMailMessage reads the field each
        /// time.
        /// </summary>
        public void SetSenderAddress(string senderAddress)
        {
            this.senderAddress = senderAddress;
        }
    }
}
