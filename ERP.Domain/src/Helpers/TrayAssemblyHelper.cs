using System.Collections.Generic;
using System.Linq;
using ERP.Database;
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

        /// <summary>
        /// Pallets (UDC) are handled in the exchanged documents.
        /// </summary>
        public static bool IsUdcHandled => GetBool("IsUdcHandled");

        /// <summary>
        /// How the assembler picks the order of an outbound row; empty when it does not.
        /// </summary>
        public static string OrderSelectionMode => AppSettings.GetValue(Prefix + nameof(OrderSelectionMode));

        /// <summary>
        /// The action types of the documents the other side sends (each carries its sender's own
        /// type) that can be imported into a document of the given action type: the assembler
        /// takes in what the main site sends off to it; the main site takes back the assembler's
        /// outbounds and purchases on its inbound from the assembler, and its consumptions. Empty
        /// for a type that takes nothing.
        /// </summary>
        public static List<int> GetAvailableImportActionTypes(int? actionType)
        {
            var result = new List<int>();
            var local = (TrayAssemblyActionType?)actionType;
            if (IsTrayAssembly)
            {
                if (local == TrayAssemblyActionType.TrayAssemblyInbound)
                    result.Add((int)TrayAssemblyActionType.OffToTrayAssembly);
            }
            else if (local == TrayAssemblyActionType.InFromTrayAssembly)
            {
                result.Add((int)TrayAssemblyActionType.TrayAssemblyOutbound);
                result.Add((int)TrayAssemblyActionType.TrayAssemblyPurchase);
            }
            else if (local == TrayAssemblyActionType.TrayAssemblyConsumption)
                result.Add((int)TrayAssemblyActionType.TrayAssemblyConsumption);
            return result;
        }

        public static bool CanImport(int? actionType) => GetAvailableImportActionTypes(actionType).Any();

        private static readonly TrayAssemblyActionType[] _sentByMainSite =
        {
            TrayAssemblyActionType.OffToTrayAssembly, TrayAssemblyActionType.SaleToTrayAssembly,
            TrayAssemblyActionType.Close, TrayAssemblyActionType.RequestClose
        };

        private static readonly TrayAssemblyActionType[] _sentByTrayAssembly =
        {
            TrayAssemblyActionType.TrayAssemblyOutbound, TrayAssemblyActionType.TrayAssemblyPurchase,
            TrayAssemblyActionType.TrayAssemblyConsumption
        };

        /// <summary>
        /// A document of this action type is sent to the other side: by the main site what goes
        /// to the assembler (and the closing requests), by the assembler what it ships, buys and
        /// consumes. A type without an action is never sent.
        /// </summary>
        public static bool CanSend(int? actionType) =>
            actionType.HasValue && (IsTrayAssembly ? _sentByTrayAssembly : _sentByMainSite).Contains((TrayAssemblyActionType)actionType.Value);

        private static bool GetBool(string name) =>
            bool.TryParse(AppSettings.GetValue(Prefix + name), out bool value) && value;
    }
}
