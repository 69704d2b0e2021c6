/*
 * Lets the user search and pick links between customers and destinations, with visibility
 * conditions derived from the logged-in user. GuestDefaultWhereExpressions builds those conditions
 * from the session user type. InitializeViewModel creates the filter view model, a query builder
 * that loads each destination's city, the sorter and the paginator, and ModelBuilder wraps each
 * entity in a CustomerDestinationModel. Add opens a maximized dialog backed by its own database
 * context, saves that context only when the dialog's view model reports a save, and then raises
 * AfterAdd with the new id. GetSearchListWindow hosts this instance as the data context of the
 * search list view.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CustomersDestinations;
using ERP.Core.ViewModels.CustomersViews;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    public class CustomersDestinationsSearchListViewModel : BaseSearchListViewModel<CustomerDestinationModel, CustomerDestination>
    {
        #region Fields
        private bool disposedValue;
        #endregion
        #region Properties
        // Default Where Condition
        private List<Expression<Func<CustomerDestination, bool>>> _guestDefaultWhereExpressions;
        /// <summary>
        /// Built on first read and then cached, so the conditions reflect the session user at that
        /// moment. A missing user gets a single always-false condition that matches no row; a user
        /// of none of the three checked types leaves the list empty.
        /// </summary>
        public override List<Expression<Func<CustomerDestination, bool>>> GuestDefaultWhereExpressions
        {
            get
            {
                if (_guestDefaultWhereExpressions == null)
                {
                    _guestDefaultWhereExpressions = new List<Expression<Func<CustomerDestination, bool>>>();

                    var user = SessionHandler.GetUserType();
                    if (user == null)
                    {
                        _guestDefaultWhereExpressions.Add(x => false);
                    }
                    else
                    {
                        // A sales agent sees a link when it fills either agent slot of the
                        // destination or of its customer; agent 7 sees a row whose
                        // Customer.SalesAgent2Id is 7 even when the destination names other
                        // agents.
                        var salesAgent = user as SalesAgent;
                        if (salesAgent is not null)
                        {
                            _guestDefaultWhereExpressions.Add(entity => entity.Destination.SalesAgentId == salesAgent.Id
                                                                     || entity.Destination.SalesAgent2Id == salesAgent.Id
                                                                     || entity.Customer.SalesAgentId == salesAgent.Id
                                                                     || entity.Customer.SalesAgent2Id == salesAgent.Id);
                        }

                        var commercial = user as Commercial;
                        if (commercial is not null)
                        {
                            // A commercial is matched against the customer's three commercial
                            // slots only, never against the destination.
                            _guestDefaultWhereExpressions.Add(x => x.Customer.CommercialId == commercial.Id
                                                                || x.Customer.Commercial2Id == commercial.Id
                                                                || x.Customer.Commercial3Id == commercial.Id);
                        }

                        var customer = user as Customer;
                        if (customer is not null)
                        {
                            // A customer user is limited to links that carry its own customer id.
                            _guestDefaultWhereExpressions.Add(x => x.CustomerId == customer.Id);
                        }
                    }
                }
                return _guestDefaultWhereExpressions;
            }
        }
        #endregion
        #region Constructors
        public CustomersDestinationsSearchListViewModel(int id, DynaWindow dynaWindow = null)
        : base(id, dynaWindow, true)
        {
        }
        public CustomersDestinationsSearchListViewModel(DynaWindow dynaWindow = null)
        : base(dynaWindow, true)
        {
        }
        #endregion
        #region Methods

        #region Initializers
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // The filter view model receives a callback that runs this instance's Filter.
            this.FilterViewModel = new CustomersDestinationsFilterViewModel(() => this.Filter());

            // Destination.City is included so the City.Name sort field below has the related city
            // loaded.
            var includeProperties = new List<string>() { $"{nameof(CustomerDestination.Destination)}.{nameof(CustomerDestination.Destination.City)}" };
            IQueryBuilder<CustomerDestination> queryBuilder = new QueryBuilder<CustomerDestination>(DbContext.CustomersDestinations, includes: includeProperties);
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Destination code starts ascending; every other field starts unsorted.
            List<SortableField<CustomerDestination>> sortableFields = new()
            {
                new SortableField<CustomerDestination>(entity => entity.Destination.Code, SortableField<CustomerDestination>.Ascending, 0),
                new SortableField<CustomerDestination>(entity => entity.Destination.ExternalCode, SortableField<CustomerDestination>.None, 0),
                new SortableField<CustomerDestination>(entity => entity.Destination.Name1, SortableField<CustomerDestination>.None, 0),
                new SortableField<CustomerDestination>(entity => entity.Destination.Name2, SortableField<CustomerDestination>.None, 0),
                new SortableField<CustomerDestination>(entity => entity.Destination.Name3, SortableField<CustomerDestination>.None, 0),
                new SortableField<CustomerDestination>(entity => entity.Destination.City.Name, SortableField<CustomerDestination>.None, 0),
                new SortableField<CustomerDestination>(entity => entity.Destination.Cap, SortableField<CustomerDestination>.None, 0),
                new SortableField<CustomerDestination>(entity => entity.Destination.Address, SortableField<CustomerDestination>.None, 0),
                new SortableField<CustomerDestination>(entity => entity.Destination.IsActive, SortableField<CustomerDestination>.None, 0),
            };

            var sorter = new Sorter<CustomerDestination>(sortableFields);
            this.Paginator = new Paginator<CustomerDestination>(queryBuilder, 5, 7, sorter);
        }
        #endregion
        public override void Add()
        {
            // Returns before any context or window is created when CheckCanAdd refuses.
            if (!CustomersViewListViewModel.CheckCanAdd()) return;

            using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString);
            // Model
            CustomerDestination customerDestination = new CustomerDestination() { Destination = new Destination() { Code = "######" } };
            CustomerDestinationModel customerDestinationModel = new(customerDestination);

            // Before add action
            this.BeforeAdd(customerDestinationModel);

            // Read after BeforeAdd so that any customer it assigns to the new link is the one
            // loaded below.
            int customerId = customerDestinationModel.Entity.CustomerId;

            using CustomerModel customerModel = new(customerId, dbContext, includes: new() { nameof(Customer.CustomerDestinations) });
            using CustomersDestinationsInnerEditableListViewModel innerAddListViewModel = new(customerModel.Entity, customerModel.Entity.CustomerDestinations, dbContext);
            // The customer model and the inner editable list share the dbContext created above,
            // the same context the dialog callback saves; the using declarations dispose all three
            // when Add returns.
            CustomerDestinationAdd customerDestinationView = new(innerAddListViewModel, customerDestinationModel);

            WindowsManager.OpenWindowDialog(
                new AddWindow(customerDestinationView, shouldCenter: false) { SizeToContent = System.Windows.SizeToContent.Manual, WindowState = System.Windows.WindowState.Maximized },
                this.Window,
                "Destinations.DestinationAdd.Title.Label",
                () =>
                {
                    // Nothing is saved unless the add view model reports HasSaved, and a
                    // SaveChanges result of -1 counts as failure and skips AfterAdd.
                    if ((customerDestinationView.DataContext as CustomerDestinationAddViewModel).HasSaved)
                    {
                        bool success = dbContext.SaveChanges() != -1;
                        if (success)
                            this.AfterAdd?.Invoke(customerDestinationModel.Entity.Id);
                    }
                }
            );
        }
        public override CustomerDestinationModel ModelBuilder(CustomerDestination entity)
        {
            return new CustomerDestinationModel(entity);
        }
        public override SearchListWindow GetSearchListWindow()
        {
            // The view gets this instance as its DataContext, so it binds to this view model.
            return new SearchListWindow(
                new CustomersDestinationsSearchList() { DataContext = this }
            );
        }
        /// <summary>
        /// Base disposal runs first; the flag then marks this instance as disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                disposedValue = true;
            }
        }
        /// <summary>
        /// Method that checks if the apposite window can be opened.
        /// </summary>
        /// <returns></returns>
        public override bool CanOpenWindow(CustomerDestinationModel model)
        {
            // Always false, whatever model is passed.
            return false;
        }
        #endregion
    }
}
