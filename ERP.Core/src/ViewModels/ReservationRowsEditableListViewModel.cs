/*
 * Lists reservation lines in pages and opens add, edit, view and delete dialogs for them. The
 * constructor wires the pieces in order: a filter view model whose callback reruns Filter, then a
 * query builder over the shared context's ReservationRows with eager includes, then a sorter on
 * Id, and last the paginator that ties them together. Filter rebuilds the list synchronously from
 * the filter's where expressions, while ChangePage loads the requested page asynchronously. Each
 * dialog receives this list as its source.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.ReservationRows;
using ERP.Core.ViewModels.ReservationRows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using static ERP.Domain.DatabaseContextManager;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using System.Windows.Controls;
using System;
using Page = ERP.Domain.Components.Paginator.Page;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Paged list of reservation lines with add, edit, view and delete dialogs, sorted by Id.
    /// </summary>
    public class ReservationRowsEditableListViewModel : BaseEditableListViewModel<ReservationRowModel, ReservationRow>
    {
        #region Commands

        private DelegateCommand _viewCommand;

        public DelegateCommand ViewCommand
        {
            get
            {
                // The command parameter is cast straight to ReservationRowModel, so a parameter of
                // any other type throws when the command runs.
                if (_viewCommand == null)
                    _viewCommand = new DelegateCommand(myParam => View((ReservationRowModel)myParam));
                return _viewCommand;
            }
        }

        #endregion Commands

        #region Properties

        private ReservationModel _reservationModel;

        public ReservationModel ReservationModel
        {
            get { return _reservationModel; }
            set
            {
                _reservationModel = value;
                NotifyPropertyChanged(nameof(ReservationModel));
            }
        }

        #endregion Properties

        #region Constructors

        public ReservationRowsEditableListViewModel(ReservationModel reservationModel = null, bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Filter does nothing while Paginator is null, so a filter callback that fires before
            // the paginator is assigned below has no effect.
            FilterViewModel = new ReservationRowsFilterViewModel(() => this.Filter());
            // The value goes through the property setter so a change notification is raised; it is
            // null when the list is built without a reservation.
            ReservationModel = reservationModel;

            // Eager-loads the navigation properties the list shows, including the product's group,
            // so they are not loaded one by one.
            List<string> includeProperties = new()
            {
                nameof(ReservationRow.Reservation),
                nameof(ReservationRow.Product),
                $"{nameof(ReservationRow.Product)}.{nameof(Product.ProductGroup)}",
                $"{nameof(ReservationRow.MainMeasureUnit)}",
                $"{nameof(ReservationRow.AlternativeMeasureUnit)}"
            };

            // No where or order expressions are set here; where expressions arrive with each
            // Filter call and ordering comes from the sorter.
            IQueryBuilder<ReservationRow> queryBuilder = new QueryBuilder<ReservationRow>(
                dbSet: DbContext.ReservationRows,
                whereExpressions: null,
                orderAscExpressions: null,
                orderDescExpressions: null,
                includes: includeProperties
            );

            // Id is the only sort field, so pages come in a stable order.
            SortableField<ReservationRow> sortableField = new SortableField<ReservationRow>(entity => entity.Id, 1, 0);
            List<SortableField<ReservationRow>> sortableFields = new List<SortableField<ReservationRow>>() { sortableField };

            Sorter<ReservationRow> sorter = new Sorter<ReservationRow>(sortableFields);

            // Assigned last, so the query builder and sorter exist before any paging can run.
            Paginator = new Paginator<ReservationRow>(queryBuilder, sorter: sorter);
        }

        #endregion Constructors

        #region Overrides
        public override ReservationRowModel ModelBuilder(ReservationRow entity) =>
            new ReservationRowModel(entity);

        public override void Add(object param)
        {
            // Each add starts from a new, empty model, and this list is passed so the dialog can
            // reach its source list.
            var reservationModel = new ReservationRowModel();
            WindowsManager.OpenWindow(new AddWindow(new ReservationRowAdd(this, reservationModel)), "ReservationRows.ReservationRowAdd.Title.Label");
        }

        public override void Edit(ReservationRowModel model)
        {
            WindowsManager.OpenWindow(new EditWindow(new ReservationRowEdit(this, model)), "ReservationRows.ReservationRowEdit.Title.Label");
        }

        public override void Delete(ReservationRowModel model)
        {
            // Only the confirmation is shown here; the removal itself is left to
            // ReservationRowDeleteViewModel, which gets both this list and the model.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new ReservationRowDeleteViewModel(this, model) }));
        }

        public void View(ReservationRowModel model)
        {
            UserControl userControl = null;
            var title = string.Empty;
            // Marks the model read-only before the view is built.
            model.IsView = true;

            using (var dbContext = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
            {
                title = "ReservationRows.ReservationRowView.Title.Label";
                userControl = new ReservationRowView(this, model);
                // Unlike Add and Edit, which use OpenWindow, this opens through OpenWindowDialog
                // and passes this list's Window.
                WindowsManager.OpenWindowDialog(new ViewWindow(userControl), Window, title);
            }
        }

        public override void Filter()
        {
            if (Paginator != null)
            {
                // Defaults are reset so filters from a previous run do not add up.
                Paginator.QueryBuilder.ResetDefaults();
                List<Expression<System.Func<ReservationRow, bool>>> whereExpressions = FilterViewModel.GetWhereExpressions();
                // A null page with filtering restarts the listing from its default page.
                Page page = null;
                IsFiltering = false;
                // Runs synchronously with the filter's where expressions, so the rebuilt list
                // reflects the current filter values.
                BuildList(ModelBuilder, page, whereExpressions: whereExpressions);
            }
        }

        public override void ChangePage(Page page)
        {
            // BuildListAsync is not awaited, so this returns before the page is loaded, and no
            // where expressions are passed with the page.
            BuildListAsync(ModelBuilder, page);
        }

        /// <summary>
        /// Left empty, so sort requests do nothing and the order stays by Id.
        /// </summary>
        public override void Sort(SortableField<ReservationRow> sortableField)
        {
        }

        #endregion Overrides
    }
}
