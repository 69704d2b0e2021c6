using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents the QuoteRows view model.
    /// </summary>
    public class QuoteRowsSearchListViewModel : BaseSearchListViewModel<QuoteRowModel, QuoteRow>
    {
        /// <summary>
        /// A value indicating whether this instance has already been disposed
        /// </summary>
        private bool disposedValue;

        #region Constructors

        /// <summary>
        /// Initializes a new instance
        /// <see cref="QuoteRowsSearchListViewModel"/>, which will have to search for
        /// a specific quote product with the associated identifier.
        /// </summary>
        /// <param name="id">The identifier</param>
        /// <param name="dynaWindow">The window related to this view model</param>
        public QuoteRowsSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow)
        {
        }

        /// <summary>
        /// Initializes a new instance
        /// <see cref="QuoteRowsSearchListViewModel"/> class that doesn't need any search identifier.
        /// </summary>
        /// <param name="dynaWindow">The window related to this view model</param>
        public QuoteRowsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Initializes the view model
        /// </summary>
        /// <param name="shouldLoadAdvancedFilters">A value indicating whether the advanced filters should be loaded or not</param>
        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // These paths are relative to QuoteRow, going through the quote to its customer, so
            // the base class can limit rows to those tied to the current sales agent or commercial
            // user.
            this.GuestSalesAgent1Path = "Quote.Customer.SalesAgentId";
            this.GuestSalesAgent2Path = "Quote.Customer.SalesAgent2Id";
            this.GuestCommercial1Path = "Quote.Customer.CommercialId";
            this.GuestCommercial2Path = "Quote.Customer.Commercial2Id";
            this.GuestCommercial3Path = "Quote.Customer.Commercial3Id";
            this.GuestCustomerPath = "Quote.CustomerId";

            this.FilterViewModel = new QuoteRowsFilterViewModel(() => this.Filter());

            // Product is loaded together with each row because the default sort and the row
            // display read the product description.
            var includePaths = new List<string>()
            {
                "Product"
            };

            var query = new QueryBuilder<QuoteRow>(
                 this.DbContext.QuoteRows,
                 null,
                 null,
                 null,
                 includePaths);

            // An always-true default clause; any narrowing comes from the guest paths and the
            // filter view model.
            query.DefaultWhereExpressions.Add(entity => true);

            var sortableFields = new List<SortableField<QuoteRow>>()
            {
              new SortableField<QuoteRow>(entity => entity.Product.Description1, 1, 0),
            };

            var sorter = new Sorter<QuoteRow>(sortableFields);

            // Pages of 5 rows, with up to 7 page buttons visible.
            this.Paginator = new Paginator<QuoteRow>(query, 5, 7, sorter);
        }

        /// <summary>
        /// QuoteRows specific builder
        /// </summary>
        /// <param name="entity">The entity</param>
        /// <returns>Returns the model</returns>
        public override QuoteRowModel ModelBuilder(QuoteRow entity)
        {
            return new QuoteRowModel(entity);
        }

        /// <summary>
        /// The search window's list control uses this instance as its data context, so it shares
        /// this paginator and filters.
        /// </summary>
        public override SearchListWindow GetSearchListWindow()
        {
            var searchListWindow = new SearchListWindow(new Core.UserControls.QuoteRows.QuoteRowsSearchList()
            {
                DataContext = this
            });

            return searchListWindow;
        }

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// The base runs first so the shared parent resources are released before this class marks
        /// itself disposed. The flag only prevents repeated disposal work; this class holds nothing
        /// of its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Call base before this method's operation to fulfill the parent object disposal required to access child within this
            // class
            base.Dispose(disposing);

            if (!this.disposedValue)
            {
                this.disposedValue = true;
            }
        }

        #endregion Protected Methods

        #region Public Methods

        /// <summary>
        /// Quote Rows overrides the can open window method
        /// </summary>
        /// <param name="model">The model to open</param>
        /// <returns>Returns false as this will never open a window</returns>
        public override bool CanOpenWindow(QuoteRowModel model)
        {
            // Quote rows are only picked from this list, so a row never opens a detail window.
            return false;
        }

        /// <summary>
        /// The direction is changed first, then the list is rebuilt from the first page, because
        /// the sorter change alone does not refresh the rows.
        /// </summary>
        public override void Sort(SortableField<QuoteRow> sortableField)
        {
            this.Paginator.Sorter.SetSortableFieldsDirection(sortableField);

            // Need to reload
            this.BuildListAsync(this.ModelBuilder);
        }

        #endregion Public Methods
    }
}
