/*
 * Edits an address book entry that is already in a parent's inner editable list. Save writes
 * nothing itself and only tells the list to refresh. Delete removes the entity from the father
 * collection and renumbers what remains. A child list for the entry's details is built on first
 * read from the entity's AddressBookDetails collection and the source list's DbContext. That child
 * list is disposed with this dialog.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.AddressBookDetails;
using ERP.Core.ViewModels.AddressBooks;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edit dialog for an entry already in a parent's inner list; save and delete only touch that
    /// in-memory collection.
    /// </summary>
    public class AddressBookEditViewModel : BaseEditViewModel<AddressBookModel, AddressBook>
    {
        #region Externals ViewModels
        private AddressBookDetailsInnerEditableListViewModel _addressBookDetailsInnerEditableListViewModel;
        /// <summary>
        /// Built once and cached; every later read returns the same list until Dispose clears the
        /// field.
        /// </summary>
        public AddressBookDetailsInnerEditableListViewModel AddressBookDetailsInnerEditableListViewModel
        {
            get
            {
                if (_addressBookDetailsInnerEditableListViewModel == null)
                {
                    // Same cast as the add dialog: the source list must be an
                    // AddressBooksInnerEditableListViewModel or this throws.
                    var father = (SourceInnerEditableListViewModel as AddressBooksInnerEditableListViewModel).AddressBookFather;

                    _addressBookDetailsInnerEditableListViewModel = new AddressBookDetailsInnerEditableListViewModel(Model.Entity.AddressBookDetails, SourceInnerEditableListViewModel.DbContext, father);
                }
                return _addressBookDetailsInnerEditableListViewModel;
            }
        }
        #endregion

        #region Constructor

        public AddressBookEditViewModel(ERP.Core.Interfaces.ViewModels.Lists.IEditableListViewModel<AddressBookModel, AddressBook> editableListViewModel, AddressBookModel model) : base(editableListViewModel, model)
        { }

        public AddressBookEditViewModel(BaseInnerEditableListViewModel<AddressBookModel, AddressBook> innerEditableListViewModel, AddressBookModel model) : base(innerEditableListViewModel, model)
        {
            // Only the inner-list constructor initializes the view model here.
            InitializeViewModel();
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Always returns true. Unlike the add dialog there is no Contains check and no
        /// renumbering, because the entity is already in the collection and its position does not
        /// change. The only effect here is the refresh notification.
        /// </summary>
        public override async Task<bool> SaveAsync()
        {
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");

            return true;
        }

        /// <summary>
        /// Empty, so this class itself undoes nothing when the dialog is cancelled.
        /// </summary>
        public override async Task CancelAsync()
        {
        }

        public override void Delete()
        {
            // The entity is removed from the collection outright, not flagged as deleted; the
            // remaining live entries are then renumbered from 0 with no gaps.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            // Worked example: with four live entries numbered 0 to 3, removing the one at 1 leaves
            // three entries that are renumbered 0, 1 and 2. IndexOf scans the filtered list, so
            // each entry gets its position in that list.
            var addressBookModels = ((IEnumerable<AddressBook>)SourceInnerEditableListViewModel.FatherCollection).Where(x => !x.IsDeleted).ToList();

            foreach (var addressBook in addressBookModels)
            {
                addressBook.RowNumber = addressBookModels.IndexOf(addressBook);
            }

            // Raised after the removal and renumbering so the grid shows the shorter list with its
            // new row numbers.
            SourceInnerEditableListViewModel.NotifyPropertyChanged("ModelsList");
        }
        #endregion

        #region Clear VM

        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs on every call; only the child list release below is guarded by
            // disposedValue.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_addressBookDetailsInnerEditableListViewModel != null)
                    {
                        _addressBookDetailsInnerEditableListViewModel.Dispose();
                        // Clearing the field means a later read of the property would build a new
                        // detail list instead of returning the disposed one.
                        _addressBookDetailsInnerEditableListViewModel = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
