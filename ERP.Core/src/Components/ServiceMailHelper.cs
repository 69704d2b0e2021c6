using System;
using ERP.Domain.Components;

namespace ERP.Core.Components
{
    /// <summary>
    /// The mail service of the program, set up from the database's mail settings (crash reports,
    /// the mails the screens send).
    /// </summary>
    public static class ServiceMailHelper
    {
        /// <summary>
        /// A sender built from the "MailSettings" settings; false when sending is switched off or
        /// the settings cannot be read (no database selected, no SMTP server set).
        /// </summary>
        public static bool TryGetServiceMailService(out MailSender mailSender)
        {
            mailSender = null;
            try
            {
                string canSendEmails = AppSettings.GetValue("MailSettings.CanSendEmails");
                if (!string.IsNullOrEmpty(canSendEmails) && !Convert.ToBoolean(canSendEmails))
                    return false;

                string smtp = AppSettings.GetValue("MailSettings.SMTP");
                if (string.IsNullOrEmpty(smtp))
                    return false;

                mailSender = new MailSender(
                    AppSettings.GetValue("MailSettings.Sender"),
                    smtp,
                    Convert.ToInt32(AppSettings.GetValue("MailSettings.Port")),
                    AppSettings.GetValue("MailSettings.User"),
                    AppSettings.GetValue("MailSettings.Password"),
                    Convert.ToBoolean(AppSettings.GetValue("MailSettings.IsSSLEnabled")));
                return true;
            }
            catch (Exception)
            {
                mailSender = null;
                return false;
            }
        }
    }
}
