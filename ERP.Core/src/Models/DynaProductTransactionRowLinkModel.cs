using ERP.Database;

namespace ERP.Core.Models
{
    /// <summary>
    /// Link kinds between transaction rows that the LinkType enumeration does not name.
    /// </summary>
    public static class DynaProductTransactionRowLinkModel
    {
        /// <summary>
        /// A row loaded in from a transfer document, imputing its material to the linked row: the
        /// next value after LinkType's last member.
        /// </summary>
        public const LinkType MaterialImputationFromTransferDocument = (LinkType)47;
    }
}
