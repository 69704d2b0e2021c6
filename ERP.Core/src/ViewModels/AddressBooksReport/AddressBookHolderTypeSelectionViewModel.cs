/*
 * Fills a selection list with five address-book holder types, with ids 1 to 5. Each is labelled by
 * a resource key and given the view model's UpdateAction, so toggling any item calls that action.
 */
using ERP.Core.ViewModels.ComboBoxItems;
using System.Threading.Tasks;


namespace ERP.Core.ViewModels.AddressBooksReport
{
    public class AddressBookHolderTypeSelectionViewModel : BaseSelectionViewModel<AddressBookHolderTypeSelectionItem>
    {
        /// <param name="title"></param>
        public AddressBookHolderTypeSelectionViewModel(string title) : base(title)
        {
            BuildItemsWrapper();
        }

        /// <summary>
        /// Nothing is awaited, so this runs synchronously. The ids are fixed literals, so code
        /// reading Id depends on these numbers and not on the order items appear in the list.
        /// </summary>
        public override async Task BuildItems()
        {
             Items.Add(new AddressBookHolderTypeSelectionItem(1, "Entities.Default.Properties.Customer.Label", UpdateAction));
             Items.Add(new AddressBookHolderTypeSelectionItem(2, "Entities.Default.Properties.Supplier.Label", UpdateAction));
             Items.Add(new AddressBookHolderTypeSelectionItem(3, "Entities.Default.Properties.Destination.Label", UpdateAction));
             Items.Add(new AddressBookHolderTypeSelectionItem(4, "Entities.Default.Properties.Deposit.Label", UpdateAction));
             Items.Add(new AddressBookHolderTypeSelectionItem(5, "ComboBoxes.SubjectTypes.Items.Carrier", UpdateAction));
         }
    }
}
