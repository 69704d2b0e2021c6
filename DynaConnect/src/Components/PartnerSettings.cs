using ERP.Domain.Components;

namespace DynaConnect.Components
{
    /// <summary>
    /// The settings of each partner connection, kept in the ERP's settings table under
    /// "DynaConnect.&lt;Partner&gt;.&lt;Key&gt;" (the ERP itself reads "DynaConnect.OnduCart.IsConnected",
    /// "DynaConnect.EasyRollsInbound.AttachmentTypeName" and the like the same way).
    /// </summary>
    internal static class PartnerSettings
    {
        internal static string Get(string partner, string key) => AppSettings.GetValue($"DynaConnect.{partner}.{key}");

        /// <summary>A missing or unreadable flag counts as off.</summary>
        internal static bool IsOn(string partner, string key = "IsConnected") =>
            bool.TryParse(Get(partner, key), out bool value) && value;

        /// <summary>A partner can be reached when it is switched on and has an address.</summary>
        internal static bool CanConnect(string partner) =>
            IsOn(partner) && !string.IsNullOrWhiteSpace(Get(partner, "Url"));
    }
}
