/*
 * Backs the editable, paginated list of purchase quotes. The constructor gives a filter view model
 * a callback that reruns Filter and builds a query over PurchaseQuotes with eager includes and
 * default conditions. It also sets up the sortable columns and the paginator, then runs Filter
 * once. Add and Edit open windows sized to part of the work area. UndockEditableList reopens the
 * list in its own maximized window. Export flattens the rows of every quote returned by the query
 * into an export dialog.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseQuotes;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class PurchaseQuotesEditableListViewModel : BaseEditableListViewModel<PurchaseQuoteModel, PurchaseQuote>
    {
        public PurchaseQuotesEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // The callback makes any filter change rerun Filter on this list.
            FilterViewModel = new PurchaseQuotesFilterViewModel(() => { Filter(); });

            // Includes PurchaseQuoteRows, which the search list omits; Export uses this same query
            // and reads each model's row models.
            var navigationProperties = new List<string>
            {
                nameof(PurchaseQuote.Supplier),
                nameof(PurchaseQuote.PaymentMethod),
                nameof(PurchaseQuote.CarriageType),
                nameof(PurchaseQuote.TransportType),
                nameof(PurchaseQuote.PurchaseQuoteRows),
            };

            IQueryBuilder<PurchaseQuote> queryBuilder =
                new QueryBuilder<PurchaseQuote>(DbContext.PurchaseQuotes, includes: navigationProperties);

            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            // Only quotes that have a supplier are listed.
            queryBuilder.DefaultWhereExpressions.Add(entity => entity.SupplierId != null);

            // Document number starts in descending order and Id ascending; the other columns use
            // the SortableField defaults.
            List<SortableField<PurchaseQuote>> sortableFields = new List<SortableField<PurchaseQuote>>()
            {
                new SortableField<PurchaseQuote>(entity => entity.DocumentNumber, SortDirection.Desc),
                new SortableField<PurchaseQuote>(entity => entity.Date.ToString()),
                new SortableField<PurchaseQuote>(entity => entity.PaymentMethod.Description),
                new SortableField<PurchaseQuote>(entity => entity.CarriageType.Description),
                new SortableField<PurchaseQuote>(entity => entity.TransportType.Description),
                new SortableField<PurchaseQuote>(entity => entity.Id, SortDirection.Asc, 2),
            };

            Sorter<PurchaseQuote> sorter = new Sorter<PurchaseQuote>(sortableFields);

            // Filter is called only after both FilterViewModel and Paginator have been assigned
            // above.
            Paginator = new Domain.Components.Paginator.Paginator<PurchaseQuote>(queryBuilder, 15, 7, sorter);
            Filter();
        }

        #region Methods

        public override PurchaseQuoteModel ModelBuilder(PurchaseQuote entity)
        {
            return new PurchaseQuoteModel(entity);
        }

        public override void Add(object param)
        {
            // The add control gets this list view model and a model wrapping a new, empty
            // PurchaseQuote.
            var addWindow = new AddWindow(new UserControls.PurchaseQuotes.PurchaseQuoteAdd(this, new PurchaseQuoteModel(new PurchaseQuote())));
            // Manual sizing lets the explicit Width and Height take effect; a 1920x1040 work area
            // gives a 1152x624 window.
            addWindow.SizeToContent = System.Windows.SizeToContent.Manual;
            addWindow.Width = System.Windows.SystemParameters.WorkArea.Width * 0.6;
            addWindow.Height = System.Windows.SystemParameters.WorkArea.Height * 0.6;
            WindowsManager.OpenWindow(addWindow, nameResourceKey: "PurchaseQuotes.PurchaseQuoteAdd.Title.Label");
        }

        public override void Edit(PurchaseQuoteModel model)
        {
            // Only the entity's Id is passed to the edit control, not the model itself.
            var editWindow = new EditWindow(new UserControls.PurchaseQuotes.PurchaseQuoteEdit(this, model.Entity.Id));
            editWindow.SizeToContent = System.Windows.SizeToContent.Manual;
            editWindow.Width = System.Windows.SystemParameters.WorkArea.Width * 0.6;
            editWindow.Height = System.Windows.SystemParameters.WorkArea.Height * 0.6;

            WindowsManager.OpenWindow(editWindow, nameResourceKey: "PurchaseQuotes.PurchaseQuoteEdit.Title.Label");
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // After the base undock step, a new PurchaseQuotesEditableList control is hosted in a
            // maximized child window.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new PurchaseQuotesEditableList())) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual }, nameResourceKey: "Views.MainWindow.Menu.Items.Quotes.Text");
        }

        #endregion


        #region Exports

        /// <summary>
        /// Export is available only when the Excel export permission is granted.
        /// </summary>
        public override bool IsExportEnabled => CanExportExcelPermission;

        public override void Export()
        {
            List<PurchaseQuoteRowModel> rows = new List<PurchaseQuoteRowModel>();
            // Materializes the query builder's query and wraps each quote in a model.
            var result = Paginator.QueryBuilder.Query.ToList();
            var models = result.Select(x => new PurchaseQuoteModel(x));
            // Joins the row models of all quotes into one list; two quotes with 3 and 2 rows give
            // 5 export rows.
            foreach (var model in models)
            {
                rows.AddRange(model.PurchaseQuoteRowModels);
            }
            var viewModel = new ViewModels.Quotes.PurchaseQuotesExportViewModel(rows);
            DynaExportWindow ventanaAuxiliar = new DynaExportWindow(viewModel);
            // Opened as a dialog owned by this view model's window.
            WindowsManager.OpenWindowDialog(ventanaAuxiliar, owner: this.Window, nameResourceKey: "EXPORT EXCEL");
        }

        public override void Delete(PurchaseQuoteModel model)
        {

        }

        #endregion
    }
}
