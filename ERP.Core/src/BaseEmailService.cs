/*
 * Sends email through SendGrid. Most sends end in the list-based overload that takes a sender. The
 * other overloads only adapt their input first: a null sender becomes a fixed default, and an
 * address-to-name dictionary becomes a list. That overload fills the shared Message field,
 * requires at least one recipient, sends through the shared Client and then replaces Message.
 * ReportIntegrationError builds its own client and message, so it leaves the shared pair alone.
 * Two static helpers read sender and user addresses through UnitOfWorkEF and throw
 * ValidationException when the data is missing or disabled.
 */
using ERP.Core.Exceptions;
using ERP.DAL.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SendGrid;
using SendGrid.Helpers.Mail;
using SendGrid.Helpers.Mail.Model;
using ERP.Entities;
using Microsoft.EntityFrameworkCore;

namespace ERP.Core
{
    /// <summary>
    /// Message is replaced with a new one after each send, so To and Cc entries do not carry
    /// over to the next send on the same instance.
    /// </summary>
    public class BaseEmailService
    {
        /// <summary>
        /// Created once in the constructor and reused by every SendMessage call; since the setter
        /// is public, a caller can swap in another client.
        /// </summary>
        public SendGridClient Client { get; set; }
        private string apiKeySendGridAzure =
            "SENDGRID_API_KEY";

        public BaseEmailService()
        {
            Client = new SendGridClient(apiKeySendGridAzure);
            // The first send writes straight into this instance, and later sends use the one
            // created in the finally block.
            Message = new SendGridMessage();
        }


        public SendGridMessage Message;

        /// <summary>
        /// Envía un correo electrónkico obviando el remitente y usando ek remitente por defecto de la empresa
        /// </summary>
        /// <param name="recipients"></param>
        /// <param name="subject"></param>
        /// <param name="plainTextContent"></param>
        /// <param name="hmlContent"></param>
        /// <param name="ccRecipients"></param>
        /// <returns></returns>
        public virtual async Task SendMessage(List<EmailAddress> recipients, string subject, string plainTextContent
                     , string hmlContent, List<EmailAddress> ccRecipients = null)
        {
            // Passing null as sender makes the full overload pick the default notification
            // address; the method is virtual so a subclass can supply a sender instead.
            await SendMessage(null, recipients, subject, plainTextContent, hmlContent, ccRecipients);
        }
        /// <summary>
        /// Envía un correo electrónico indicando remitente, destinatarios, asunto y mensaje
        /// </summary>
        /// <param name="from"></param>
        /// <param name="recipients"></param>
        /// <param name="subject"></param>
        /// <param name="plainTextContent"></param>
        /// <param name="hmlContent"></param>
        /// <param name="ccRecipients"></param>
        /// <returns></returns>
        public async Task SendMessage(EmailAddress from, List<EmailAddress> recipients, string subject, string plainTextContent
                     , string hmlContent, List<EmailAddress> ccRecipients = null)
        {
            if (from == null)
                from = new EmailAddress("notificaciones@notifier.example", "Notificaciones (no-responder)");
            Message.From = from;
            Message.Subject = subject;
            Message.PlainTextContent = plainTextContent;
            Message.HtmlContent = hmlContent;
            // An empty list throws ApplicationException and a null list makes Any throw
            // ArgumentNullException, both before the try, so the fields just set stay on Message
            // until the next call overwrites them.
            if (!recipients.Any())
                throw new System.ApplicationException("No hay destinatarios para enviar el correo");
            Message.AddTos(recipients);
            // Cc is optional; each entry is added with its address and display name.
            if (ccRecipients != null)
            {
                foreach (EmailAddress cc in ccRecipients)
                    Message.AddCc(cc.Email, cc.Name);
            }
            try
            {
                await Client.SendEmailAsync(Message);
            }
            finally
            {
                // Runs in finally, so a fresh message is in place even when SendEmailAsync throws.
                Message = new SendGridMessage();
            }
        }
        /// <summary>
        /// Envía un correo electrónico indicando remitente, destinatarios, asunto y mensaje
        /// </summary>
        /// <param name="recipients"></param>
        /// <param name="subject"></param>
        /// <param name="plainTextContent"></param>
        /// <param name="hmlContent"></param>
        /// <returns></returns>
        public async Task SendMessage(EmailAddress from, Dictionary<string, string> recipients, string subject, string plainTextContent
                     , string hmlContent)
        {
            // Each key is taken as the address and each value as the display name; dictionary keys
            // are unique, so no address is added twice.
            List<EmailAddress> emails = new List<EmailAddress>();
            foreach (KeyValuePair<string, string> recipient in recipients)
            {
                emails.Add(new EmailAddress(recipient.Key, recipient.Value));
            }
            // No Cc list is forwarded, and a null sender still falls back to the default.
            await SendMessage(from, emails, subject, plainTextContent, hmlContent);

        }

        /// <summary>
        /// Reportar errores del sistema a nuestros desarrolladores
        /// </summary>
        /// <param name="customMessageError"></param>
        /// <returns></returns>
        public async Task ReportIntegrationError(EmailAddress from, string databaseName, string customMessageError, Dictionary<string, string> recipients = null ,string subject = null)
        {
            string htmlContent = null;
            // Detection is a case-sensitive search for the literal "<html>". When found, the text
            // goes out as HTML only; otherwise it goes out as plain text only.
            if (customMessageError.Contains("<html>"))
            {
                htmlContent = customMessageError;
            }

            // A separate client, plus a local Message that hides the field, so an error report
            // never disturbs a send in progress on the shared pair.
            SendGridClient ErrorClient = new SendGridClient(apiKeySendGridAzure);

            // A null or empty subject is built from the database name, e.g. "ventas" gives "Error
            // integrador ventas".
            SendGridMessage Message = new SendGridMessage()
            {
                From = from ?? new EmailAddress(){Email = "notificaciones@notifier.example", Name = "Notificaciones Fennetix" }  ,               Subject=  !String.IsNullOrEmpty(subject) ? subject : "Error integrador " + databaseName,
                PlainTextContent = String.IsNullOrEmpty(htmlContent) ? customMessageError: null,
                HtmlContent = htmlContent,
            };

            // With no recipients given, two fixed addresses are used.
            if (recipients == null)
            {
                recipients = new Dictionary<string, string>();
                recipients.Add("dev1@support.example", "Carlos Ruiz");
                recipients.Add("dev2@support.example", "Laura Gomez");
            }
            foreach (KeyValuePair<string,string> entry in recipients)
            {
                // With only the two defaults, Count is 2, so both go to To. If a caller passes
                // those two plus one more (Count 3), the two fixed addresses go to Cc and the
                // third goes to To.
                if ((entry.Key == "dev1@support.example" || entry.Key == "dev2@support.example" ) && recipients.Count>2)
                    Message.AddCc(entry.Key, entry.Value);
                else
                    Message.AddTo(entry.Key, entry.Value);
            }
            await ErrorClient.SendEmailAsync(Message);
        }

        public static EmailAddress GetNotificationCompanyEmailAddress(UnitOfWorkEF UoW)
        {
            // Single throws unless the query yields exactly one company row.
            var compParamNotif = UoW.EmpresaRepo.GetEmpresaQueryable()
                .Select(emp => new { emp.notificacionesactiva, emp.emailnotificador, emp.nombreemailnotificador }).Single();
            if (!compParamNotif.notificacionesactiva)
                throw new ValidationException("No se encuentra activado el servicio de notificaciones "
                    + "para la empresa actual. Vaya a Configuracion>Parametros de empresa>PArametros avanzados"
                    + ", y seleccione la ficha Servicio de notificaciones");

            EmailAddress from = new EmailAddress()
            {
                Email = compParamNotif.emailnotificador,
                Name = compParamNotif.nombreemailnotificador
            };

            // A missing address is replaced by a fixed no-reply sender, and the stored display
            // name is discarded with it.
            if (String.IsNullOrEmpty(from.Email))
            {
                from.Email = "notificaciones@notifier.example";
                from.Name = "Notificaciones Fennetix (no-responder)";
            }
            return from;
        }

        public static EmailAddress GetUserMailAddress(UnitOfWorkEF UoW, string userName)
        {
            // The entity is not tracked by the context. SingleOrDefault returns null when no user
            // matches, handled below, and throws when two users share the name.
            var user = UoW.UsuarioRepo.GetQuery().AsNoTracking().Where(usu => usu.nombre == userName)
                .SingleOrDefault();
            if (user == null)
                throw new ValidationException($"El usuario: {userName} no tiene un registro correspondiente"
                    + " en la tabla usuario. No se enviará correo electrónico");
            if (String.IsNullOrEmpty(user.email))
                throw new ValidationException($"El usuario: {userName}, no tiene un correo electronico registrado."
                    + " No se enviará correo electrónico");
            // The display name is the user name itself.
            return new EmailAddress()
            {
                Email = user.email,
                Name = user.nombre
            };
        }
    }
}
