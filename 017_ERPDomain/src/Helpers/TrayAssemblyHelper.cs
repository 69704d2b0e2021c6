using ERP.Domain.Components;

namespace ERP.Domain.Helpers
{
    /// <summary>
    /// The settings of the exchange with the tray-assembly partner (TrayAssembly.* in the
    /// settings table): whether it is on, whether this installation is the assembler, and the
    /// account and codes used with the partner.
    /// </summary>
    public static class TrayAssemblyHelper
    {
        private const string Prefix = "TrayAssembly.";

        public static bool IsActive => GetBool("IsActive");

        /// <summary>
        /// This installation assembles the trays (rather than sending work to the assembler).
        /// </summary>
        public static bool IsTrayAssembly => GetBool("IsTrayAssembly");

        public static string CompanyCode => AppSettings.GetValue(Prefix + nameof(CompanyCode));

        public static string Username => AppSettings.GetValue(Prefix + nameof(Username));

        public static string Password => AppSettings.GetValue(Prefix + nameof(Password));

        public static string TrayAssemblyCode => AppSettings.GetValue(Prefix + nameof(TrayAssemblyCode));

        public static string SupplierCode => AppSettings.GetValue(Prefix + nameof(SupplierCode));

        private static bool GetBool(string name) =>
            bool.TryParse(AppSettings.GetValue(Prefix + name), out bool value) && value;
    }
}
