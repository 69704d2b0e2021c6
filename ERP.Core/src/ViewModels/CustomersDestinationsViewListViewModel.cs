/*
 * Lists customer destinations fifteen per page, sorted by CustomerId descending, with a pallet
 * services combo box built from the arguments "PalletServices" and "Name". Unlike the Commercial
 * and Department lists, the constructor adds no default where clause and does not build the list,
 * so the rows are loaded only by a later call.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Core.ViewModels
{
    public class CustomersDestinationsViewListViewModel : BaseViewListViewModel<CustomerDestinationModel, CustomerDestination>
    {
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> PalletServicesComboBoxViewModel { get; set; }

        public CustomersDestinationsViewListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            PalletServicesComboBoxViewModel = new ComboBoxItemsListViewModel("PalletServices", "Name");

            var globalQueryDefinition = new QueryBuilder<CustomerDestination>(Domain.BaseModel<CustomerDestination, IGenericTable<ITableField>>.DbSet);

            var sortableFields = new List<SortableField<CustomerDestination>>()
            {
                new SortableField<CustomerDestination>(entity => entity.CustomerId, SortDirection.Descending),
            };
            var sorter = new Sorter<CustomerDestination>(sortableFields);

            this.Paginator = new Paginator<CustomerDestination>(globalQueryDefinition, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter);
        }

        public override CustomerDestinationModel ModelBuilder(CustomerDestination entity) => new CustomerDestinationModel(entity);

        /// <summary>
        /// On a culture change only the combo box items are refreshed: PropertyChanged is raised
        /// for Translated on each pallet service so bindings re-read the text in the new culture.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
            foreach (var item in PalletServicesComboBoxViewModel.ModelsList)
            {
                item.NotifyPropertyChanged(nameof(item.Translated));
            }
        }
    }
}
