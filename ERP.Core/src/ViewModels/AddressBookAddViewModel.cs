/*
 * Adds a new address book entry to its parent inner editable list, and supplies lookup
 * dictionaries for document and address types plus a child list of the entry's details. The two
 * dictionaries and the details list are each built on first read and then cached. The address-type
 * lookup and the details list both read AddressBookFather from the source list, so the source list
 * must be an AddressBooksInnerEditableListViewModel. SaveAsync puts the entity into the parent's
 * collection and renumbers its rows, and Dispose releases the details list if it was ever created.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.AddressBookDetails;
using ERP.Core.ViewModels.AddressBooks;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    public class AddressBookAddViewModel : BaseAddViewModel<AddressBookModel, AddressBook>
    {
        #region Combobox
        private Dictionary<int, string> _addressBookDocumentTypeComboItems;
        public Dictionary<int, string> AddressBookDocumentTypeComboItems
        {
            get
            {
                // Loaded once from the database, with descriptions resolved through the resources
                // at that moment; later reads return the same cached dictionary.
                if (_addressBookDocumentTypeComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        _addressBookDocumentTypeComboItems = comboBoxItemModel.GetEntities(
                            (x => !x.IsDeleted && x.ComboBox.Description == "AddressBookDocumentTypes"),
                            new List<string>() { ComboBoxItem.NavigationProps.ComboBox }
                        ).Select(
                            x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }
                        ).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _addressBookDocumentTypeComboItems;
            }
        }

        private Dictionary<int, string> _addressBookAddressTypeComboItems;
        public Dictionary<int, string> AddressBookAddressTypeComboItems
        {
            get
            {
                if (_addressBookAddressTypeComboItems == null)
                {
                    using (ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The combo name depends on the parent kind, so a father value of
                        // "Customer" looks up "AddressBookCustomerAddressTypes". If the source
                        // list is not an AddressBooksInnerEditableListViewModel, the as-cast
                        // yields null and reading AddressBookFather throws.
                        var comboName = "AddressBook" + (SourceInnerEditableListViewModel as AddressBooksInnerEditableListViewModel).AddressBookFather + "AddressTypes";

                        _addressBookAddressTypeComboItems = comboBoxItemModel.GetEntities(
                            (x => !x.IsDeleted && x.ComboBox.Description == comboName),
                            new List<string>() { ComboBoxItem.NavigationProps.ComboBox }
                        ).Select(
                            x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) }
                        ).ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _addressBookAddressTypeComboItems;
            }
        }
        #endregion

        #region Externals ViewModels

        private AddressBookDetailsInnerEditableListViewModel _addressBookDetailsInnerEditableListViewModel;
        public AddressBookDetailsInnerEditableListViewModel AddressBookDetailsInnerEditableListViewModel
        {
            get
            {
                if (_addressBookDetailsInnerEditableListViewModel == null)
                {
                    var father = (SourceInnerEditableListViewModel as AddressBooksInnerEditableListViewModel).AddressBookFather;

                    // The details list works directly on the entity's AddressBookDetails
                    // collection and reuses the parent list's DbContext, so detail edits are
                    // tracked in the same context as the address book.
                    _addressBookDetailsInnerEditableListViewModel = new AddressBookDetailsInnerEditableListViewModel(Model.Entity.AddressBookDetails, SourceInnerEditableListViewModel.DbContext, father);
                }
                return _addressBookDetailsInnerEditableListViewModel;
            }
        }
        #endregion

        #region Constructors
        public AddressBookAddViewModel(ERP.Core.Interfaces.ViewModels.Lists.IEditableListViewModel<AddressBookModel, AddressBook> editableListViewModel, AddressBookModel entityModel) : base(editableListViewModel, entityModel)
        { }

        public AddressBookAddViewModel(BaseInnerEditableListViewModel<AddressBookModel, AddressBook> innerEditableListViewModel, AddressBookModel entityModel) : base(innerEditableListViewModel, entityModel)
        { }
        #endregion

        #region Overrides

        /// <summary>
        /// Nothing needs undoing here, because the entity only enters the parent collection when
        /// SaveAsync runs.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check stops a second save of the same entity from adding it twice, and
            // rows are renumbered only when something was actually added.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);

                // Rows are numbered from zero among non-deleted entries only. For example, with A,
                // a deleted B and then C, A gets 0 and C gets 1, while B keeps whatever number it
                // had.
                var addressBookModels = ((IEnumerable<AddressBook>)SourceInnerEditableListViewModel.FatherCollection).Where(x => !x.IsDeleted).ToList();

                foreach (var addressBook in addressBookModels)
                {
                    addressBook.RowNumber = addressBookModels.IndexOf(addressBook);
                }
            }

            // This is raised even when nothing was added, so the parent grid also refreshes after
            // an existing entry is edited.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }
        #endregion

        private bool disposedValue;
        /// <summary>
        /// base.Dispose runs on every call, while the disposedValue guard covers only the details
        /// list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_addressBookDetailsInnerEditableListViewModel != null)
                    {
                        _addressBookDetailsInnerEditableListViewModel.Dispose();
                        _addressBookDetailsInnerEditableListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }
    }
}
