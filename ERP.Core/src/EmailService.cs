using ERP.Core.Exceptions;
using ERP.DAL.Repositories;
using SendGrid.Helpers.Mail;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core
{
    public class EmailService : BaseEmailService
    {
        private UnitOfWorkEF UoW;
        public EmailService(UnitOfWorkEF UoW)
        {
            this.UoW = UoW;
        }
        /// <summary>
        /// Envía un correo electrónico indicando el remitente por defecto de la empresa
        /// </summary>
        /// <param name="recipients"></param>
        /// <param name="subject"></param>
        /// <param name="plainTextContent"></param>
        /// <param name="hmlContent"></param>
        /// <param name="ccRecipients"></param>
        /// <returns></returns>
        public override async Task SendMessage(List<EmailAddress> recipients, string subject, string plainTextContent
                     , string hmlContent, List<EmailAddress> ccRecipients = null)
        {
            EmailAddress from;
            try
            {
                from = GetNotificationCompanyEmailAddress(UoW);
            } catch(Exception)
            {
                return;                    
            }
            await SendMessage(from, recipients, subject, plainTextContent, hmlContent, ccRecipients);
            
        }
    }
}
