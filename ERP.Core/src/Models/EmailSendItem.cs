/*
 * Bundles an address book entry with its holder's full name and entity type as one email send item
 * view model.
 */
using ERP.Core.ViewModels.Base;
using ERP.Database;

namespace ERP.Core.Models
{
    public class EmailSendItem : BaseViewModel
    {
        public AddressBookDetail AddressBookDetail { get; set; }
        public string HolderFullName { get; set; }
        public string EntityType { get; set; }

        public EmailSendItem() : base(true)
        {
        }
    }
}
