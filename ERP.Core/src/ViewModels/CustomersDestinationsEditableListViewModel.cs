/*
 * Presents customer destination records as a paged, editable list. The constructor builds a query
 * over the CustomerDestination set and hands it to a paginator with 15 rows per page, a page
 * display limit of 7, and sorting by customer id ascending. ModelBuilder wraps each entity into a
 * CustomerDestinationModel. When the current culture changes, the pallet services combo box items
 * raise change notifications for their translated text.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class CustomersDestinationsEditableListViewModel : BaseEditableListViewModel<CustomerDestinationModel, CustomerDestination>
    {
        public IComboBoxViewModel<ComboBoxItemModel, ComboBoxItem> PalletServicesComboBoxViewModel { get; set; }

        public CustomersDestinationsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The query starts from the CustomerDestination DbSet, which is reached through the
            // static member on BaseModel.
            var queryBuilder = new QueryBuilder<CustomerDestination>
            (
                BaseModel<CustomerDestination, IGenericTable<ITableField>>.DbSet
            );

            // The sorter has only CustomerId, so rows that share a customer id have no further
            // defined order.
            Paginator = new Paginator<CustomerDestination>
            (
                queryBuilder,
                pageSize: 15,
                pagesDisplayLimit: 7,
                sorter: new Sorter<CustomerDestination>
                (
                    new List<SortableField<CustomerDestination>>()
                    {
                        new SortableField<CustomerDestination>(entity => entity.CustomerId, SortDirection.Ascending)
                    }
                )
            );
        }

        public override CustomerDestinationModel ModelBuilder(CustomerDestination entity)
        {
            return new CustomerDestinationModel(entity);
        }

        public override void Add(object param)
        {
        }

        public override void Edit(CustomerDestinationModel model)
        {
        }

        public override void Delete(CustomerDestinationModel model)
        {
        }

        protected override void OnCurrentCulturePropertyChangedEventHandler(
            object target,
            PropertyChangedEventArgs args
        )
        {
            // Nothing is reloaded here: raising PropertyChanged for Translated on each item makes
            // bindings read that property again after the culture change.
            foreach (var model in PalletServicesComboBoxViewModel.ModelsList)
            {
                model.NotifyPropertyChanged(nameof(model.Translated));
            }
        }
    }
}
