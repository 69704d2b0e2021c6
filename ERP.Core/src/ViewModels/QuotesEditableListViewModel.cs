/*
 * Drives the paged, sortable list of quotes. The constructor builds the filter view model, a query
 * over quotes that have a customer with their related entities loaded, a sorter and a paginator,
 * then loads the first page. Add, edit, delete and undock each open their own window or dialog and
 * hand it this list. Export gathers the rows of every quote from the builder's query into an
 * export window, and a lazily built command opens a bulk editor for quote rows.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Quotes;
using ERP.Core.UserControls.QuotesView;
using ERP.Core.ViewModels.Filters;
using ERP.Core.ViewModels.Quotes;
using ERP.Core.ViewModels.QuotesView;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Notification.Wpf;
using ERP.Core.Interfaces.ViewModels;

namespace ERP.Core.ViewModels
{
    public class QuotesEditableListViewModel : BaseEditableListViewModel<QuoteModel, Quote>
    {
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, System.ComponentModel.PropertyChangedEventArgs args)
        {
        }

        public QuotesEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // These are property paths relative to Quote, given as strings. They point at the
            // customer's agents and commercials and at the customer itself.
            GuestSalesAgent1Path = "Customer.SalesAgentId";
            GuestSalesAgent2Path = "Customer.SalesAgent2Id";
            GuestCustomerPath = "CustomerId";
            GuestCommercial1Path = "Customer.CommercialId";
            GuestCommercial2Path = "Customer.Commercial2Id";
            GuestCommercial3Path = "Customer.Commercial3Id";

            // The filter calls back into Filter, so changing a filter value reloads the list.
            FilterViewModel = new QuotesFilterViewModel(() =>
            {
                Filter();
            });

            // These navigation properties are loaded with each quote, so the customer, payment,
            // carriage and transport descriptions and the quote's rows are at hand for columns,
            // sorting and export.
            List<string> includesProperties = new List<string> { "Customer", "PaymentMethod", "CarriageType", "TransportType", "QuoteRows"};
            IQueryBuilder<Quote> queryBuilder = new QueryBuilder<Quote>(DbContext.Quotes, includes: includesProperties);
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Quotes with no customer are never listed.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.CustomerId != null);

            // Dates and discounts are sorted by their own values, so the order is chronological
            // or numeric.
            ISorter<Quote> sorter = new Sorter<Quote>(new List<SortableField<Quote>> {
                new SortableField<Quote>(entity => entity.DocumentNumber ),

                new SortableField<Quote>(entity => entity.Date),
                new SortableField<Quote>(entity => entity.Customer.Name1),
                new SortableField<Quote>(entity => entity.CustomerReference),
                new SortableField<Quote>(entity => entity.PaymentMethod.Description),
                new SortableField<Quote>(entity => entity.CarriageType.Description),
                new SortableField<Quote>(entity => entity.TransportType.Description),
                new SortableField<Quote>(entity => entity.Discount1),
                new SortableField<Quote>(entity => entity.NoticeDate),
                new SortableField<Quote>(entity => entity.ExpirationDate),
                new SortableField<Quote>(entity => entity.Id, SortDirection.Descending),
            });

            // Pages hold 15 quotes, and the pager shows up to 7 page numbers.
            Paginator = new Paginator<Quote>(queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter);

            // Runs last, once FilterViewModel and Paginator are set, so the first page loads when
            // the list is built.
            Filter();
        }

        #region Override Methods

        public override QuoteModel ModelBuilder(Quote entity)
        {
            return new QuoteModel(entity);
        }

        public override void Add(object param)
        {
            // A new empty Quote is wrapped in a model, and this list is passed to the add view.
            WindowsManager.OpenWindow(new AddWindow(new QuoteAdd(this, new QuoteModel(new Quote())))
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            }, "Quotes.QuoteAdd.Title.Label");
        }

        public override void Edit(QuoteModel model)
        {
            // Only the quote's Id is passed to the edit view, not the list's model.
            WindowsManager.OpenWindow(new EditWindow(new QuoteEdit(this, model.Entity.Id))
            {
                SizeToContent = SizeToContent.Manual,
                WindowState = WindowState.Maximized
            }, "Quotes.QuoteEdit.Title.Label");
        }

        public override void Delete(QuoteModel model)
        {
            // The quote is not deleted here. A confirmation dialog is shown whose
            // QuoteDeleteViewModel holds this list and the model.
            var template = new ConfirmDeletionDialog
            {
                DataContext = new QuoteDeleteViewModel(this, model)
            };

            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(template), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            // The base handling runs first, then a fresh QuotesEditableList opens in its own
            // maximized window.
            base.UndockEditableList(param);

            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new QuotesEditableList()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.Quotes.Text");
        }

        /// <summary>
        /// Export is available only with the Excel export permission.
        /// </summary>
        public override bool IsExportEnabled => CanExportExcelPermission;

        public override void Export()
        {
            List<QuoteRowModel> quoteRowModels = new List<QuoteRowModel>();

            // The builder's query is read into memory, and every quote's row models are gathered
            // into one flat list. For example, two quotes with 3 and 4 rows give 7 export rows.
            List<Quote> quotes = Paginator.QueryBuilder.Query.ToList();
            foreach (QuoteModel quoteModel in quotes.Select(x => new QuoteModel(x)))
            {
                quoteRowModels.AddRange(quoteModel.QuoteRowModels);
            }

            var exportViewModel = new QuotesExportViewModel(quoteRowModels);
            var exportWindow = new DynaExportWindow(exportViewModel);
            // Opened as a dialog owned by this list's Window.
            WindowsManager.OpenWindowDialog(exportWindow, Window, "EXPORT EXCEL");
        }

        private UserControl _editableListActions;
        public override UserControl EditableListActions
        {
            get
            {
                // Created once and reused on every read.
                if (_editableListActions == null)
                {
                    _editableListActions = new QuotesViewListActions();
                }
                return _editableListActions;
            }
        }

        #endregion Override Methods

        #region New Commands for Excel

        private DelegateCommand _bulkQuoteRowsCloseCommand;
        public DelegateCommand BulkQuoteRowsCloseCommand
        {
            get
            {
                if (_bulkQuoteRowsCloseCommand == null)
                {
                    // Created on first read. The command parameter is ignored.
                    _bulkQuoteRowsCloseCommand = new DelegateCommand(param =>
                    {
                        BulkQuoteRowsClose();
                    });
                }
                return _bulkQuoteRowsCloseCommand;
            }

        }
        public void BulkQuoteRowsClose()
        {
            // The bulk editor gets its own new view model, not this list's filter or page.
            Child childWindow = new Child(
                new QuoteRowsBulkEdit
                {
                    DataContext = new QuoteRowsBulkEditViewModel()
                });

            childWindow.WindowState = WindowState.Normal;
            childWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // SizeToContent is set to Manual so the explicit size holds: half the work area's
            // width and 90% of its height. For example, a 1920x1040 work area gives 960x936.
            childWindow.SizeToContent = SizeToContent.Manual;
            childWindow.Width = SystemParameters.WorkArea.Width * 0.5;
            childWindow.Height = SystemParameters.WorkArea.Height * 0.9;

            WindowsManager.OpenWindow(childWindow, "Entities.QuoteRows.Actions.BulkQuoteRowsEdit.Label");
        }

        #endregion New Commands for Excel
    }
}
