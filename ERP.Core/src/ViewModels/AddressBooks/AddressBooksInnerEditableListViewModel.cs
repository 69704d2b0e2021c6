/*
 * Backs an editable list of address books that live in a collection owned by a parent view model.
 * Add and Edit do not change that collection themselves; each opens a modal dialog. The dialog is
 * given this view model and an AddressBookModel, either wrapping a new AddressBook or the chosen
 * row. AddressBookFather is an optional string fixed at construction.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.AddressBooks;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.AddressBooks
{
    public class AddressBooksInnerEditableListViewModel : BaseInnerEditableListViewModel<AddressBookModel, AddressBook>
    {
        /// <summary>
        /// Null when the constructor's optional argument is omitted.
        /// </summary>
        public string AddressBookFather { get; set; }

        #region Protected/Private members.

        bool disposedValue;

        #endregion Protected/Private members.

        public AddressBooksInnerEditableListViewModel(ObservableCollection<AddressBook> fatherCollection,
            ErpDatabaseContainer dbContext, string addressBookFather = null) : base(fatherCollection, dbContext)
        {
            this.AddressBookFather = addressBookFather;
        }
		
        public override void Add(object param)
        {
            // The add dialog receives this list view model and a model over an unsaved
            // AddressBook, and is kept at least 650 wide by 500 high.
            var window = new AddWindow(new AddressBookAdd(this, new AddressBookModel(new AddressBook())), false)
            {
                MinHeight = 500,
                MinWidth = 650
            };

            // Opens modally over this view model's window; the string is the resource key for the
            // dialog title.
            WindowsManager.OpenWindowDialog(window, this.Window, "AddressBooks.AddressBookAdd.Title.Label");
        }

        public override void Delete(AddressBookModel model)
        {
        }
		
        public override void Edit(AddressBookModel model)
        {
            // Unlike Add, the dialog works on the model already in the list rather than a new one.
            var window = new EditWindow(new AddressBookEdit(this, model), false)
            {
                MinHeight = 500,
                MinWidth = 650
            };

            WindowsManager.OpenWindowDialog(window, this.Window, "AddressBooks.AddressBookEdit.Title.Label");
        }

        /// <summary>
        /// Base disposal always runs; the flag only records that this override has been reached
        /// once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public override AddressBookModel ModelBuilder(AddressBook entity)
        {
            return new AddressBookModel(entity);
        }
    }
}
