using System.Globalization;

namespace Fennetix.Common.Application.Culture
{
    public enum MessageType
    {
        Email,
        SMS,
    }

    public enum MessageName
    {
    }

    /// <summary>
    /// The cultures a message can be written in: the user's (the current UI culture) or the
    /// default one.
    /// </summary>
    public class CultureDescriptor
    {
        public string DefaultCulture { get; set; } = "en-US";

        public string UserOrDefaultCulture
        {
            get
            {
                string user = CultureInfo.CurrentUICulture.Name;
                return string.IsNullOrEmpty(user) ? DefaultCulture : user;
            }
        }
    }
}
