using System.Net.Mail;

namespace ERP.Domain.Utilities.Network
{
    /// <summary>
    /// Checks on network addresses entered by users.
    /// </summary>
    public static class NetworkUtilities
    {
        /// <summary>
        /// Whether the text is one well-formed mail address (no display name, nothing around it).
        /// </summary>
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;
            try
            {
                var address = new MailAddress(email.Trim());
                return address.Address == email.Trim() && address.Host.Contains(".");
            }
            catch (System.FormatException)
            {
                return false;
            }
        }
    }
}
