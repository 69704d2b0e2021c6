/*
 * Shows a paged, editable list of address-book rows with two combo-box sources, one for address
 * types and one for document types. The constructor builds both combo view models and a paginator
 * over the entity set. ChangePage loads pages through that paginator, while Add and Delete change
 * only the in-memory ModelsList.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.AddressBooks;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Data.Entity;

namespace ERP.Core.ViewModels
{
    public class AddressBooksEditableListViewModel :
     BaseEditableListViewModel<AddressBookModel, AddressBook>
    {
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> AddressTypesComboBoxViewModel { get; set; }
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> DocumentTypesComboBoxViewModel { get; set; }

        public AddressBooksEditableListViewModel(string ComboBoxName, bool shouldPaginate = true)
            : base(shouldPaginate)
        {

            // The address-type list name comes from the caller, while document types always use
            // the fixed AddressBookDocumentTypes list; both display their Name column.
            AddressTypesComboBoxViewModel = new ComboBoxItemsListViewModel(ComboBoxName, "Name");
            DocumentTypesComboBoxViewModel = new ComboBoxItemsListViewModel("AddressBookDocumentTypes", "Name");

            IQueryBuilder<AddressBook> queryBuilder =
                            new QueryBuilder<AddressBook>
                            (
                               dbSet: DbSet
                            );

            // The only sort field is CustomerId, descending, so every page comes in that order.
            List<SortableField<AddressBook>> fields =
                new List<SortableField<AddressBook>>
                {

                    new SortableField <AddressBook>(
                        entity => entity.CustomerId,
                        direction: (int) SortDirection.Descending)
                };

            var sorter = new Sorter<AddressBook>(fields);

            // Pages hold 15 rows, with a display limit of 7 pages.
            Paginator = new Paginator<AddressBook>(
                        queryBuilder: queryBuilder,
                        pageSize: 15,
                        pagesDisplayLimit: 7,
                        sorter: sorter);
        }

        public override AddressBookModel ModelBuilder(AddressBook entity)
        {
            return new AddressBookModel(entity);
        }

        public override void Add(object param)
        {
            // RowNumber is one past the current count, so a list of 3 rows gets a new row numbered
            // 4. The new entity is only added to the list and is not saved here.
            this.ModelsList.Add(ModelBuilder(new AddressBook()
            {
                RowNumber = this.ModelsList.Count + 1
            }));

            this.NotifyPropertyChanged("ModelsList");
        }


        public override void Edit(AddressBookModel model)
        {
        }


        public override void Delete(AddressBookModel model)
        {
            // Removes the row from the displayed list only; nothing here touches the database.
            ModelsList.Remove(model);
        }

        public override void Filter()
        {
        }

        public override void ChangePage(Page page)
        {
            // Rebuilds ModelsList for the requested page, converting each entity through
            // ModelBuilder.
            BuildListAsync(ModelBuilder, page);
        }

        public override void Sort(SortableField<AddressBook> sortableField)
        {
        }

        /// <summary>
        /// On a culture change, every item of both combo lists re-raises Translated, so its
        /// displayed text is read again in the new language.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
            foreach (var item in AddressTypesComboBoxViewModel.ModelsList)
                item.NotifyPropertyChanged("Translated");

            foreach (var item in DocumentTypesComboBoxViewModel.ModelsList)
                item.NotifyPropertyChanged("Translated");
        }
    }
}
