using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// ViewModel to handle the logic related to the list of FluteMachineCatalogs.
    /// Derived from BaseEditableListViewModel with specific type parameters for FluteMachineCatalogModel and FluteMachineCatalog.
    /// This ViewModel is used within Views that display lists of FluteMachineCatalogs and provide associated functionalities like Add, Edit, and Delete.
    /// </summary>
    public class FluteMachineCatalogsEditableListViewModel : BaseEditableListViewModel<FluteMachineCatalogModel, FluteMachineCatalog>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FluteMachineCatalogsEditableListViewModel class with the option to paginate.
        /// </summary>
        /// <param name="shouldPaginate">Indicates whether the list should be paginated. Default value is true.</param>
        public FluteMachineCatalogsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // This predicate is always true, so the default filter keeps every row; ResetDefaults
            // in Filter relies on this entry being present.
            IQueryBuilder<FluteMachineCatalog> queryBuilder = new QueryBuilder<FluteMachineCatalog>(DbSet);
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // The default sort is by flute definition code, and this same expression is what the
            // text filter searches.
            Paginator = new Paginator<FluteMachineCatalog>(queryBuilder, sorter: new Sorter<FluteMachineCatalog>(new List<SortableField<FluteMachineCatalog>> { new SortableField<FluteMachineCatalog>(entity => entity.FluteDefinition.Code, 1) }));

            // The first page is built at construction, so the list is filled before the view
            // binds.
            BuildList(ModelBuilder);
        }
        #endregion Constructors

        #region Methods

        /// <summary>
        /// Builds a FluteMachineCatalogModel from a given FluteMachineCatalog entity.
        /// </summary>
        /// <param name="entity">FluteMachineCatalog entity to convert.</param>
        /// <returns>FluteMachineCatalogModel built from the provided entity.</returns>
        public override FluteMachineCatalogModel ModelBuilder(FluteMachineCatalog entity)
            => new FluteMachineCatalogModel(entity);

        /// <summary>
        /// Refreshes the executable state of the clear filter command.
        /// </summary>
        public override void Add(object param)
            => ClearFilterCommand.RaiseCanExecuteChanged();

        /// <summary>
        /// Edits the specified FluteMachineCatalogModel.
        /// </summary>
        public override void Edit(FluteMachineCatalogModel model)
        {
        }

        /// <summary>
        /// Shows the dialog for deleting a specific FluteMachineCatalog.
        /// </summary>
        /// <param name="model">The FluteMachineCatalogModel containing the information of the FluteMachineCatalog to delete.</param>
        public override void Delete(FluteMachineCatalogModel model)
            => ShowDialog(new ConfirmDeletionDialog()
            {
                DataContext = new FluteMachineCatalogDeleteViewModel(this, model)
            }.BuildContentPresenterTemplate());

        /// <summary>
        /// Filters the FluteMachineCatalog list based on provided filter criteria.
        /// </summary>
        public override void Filter()
        {
            // The defaults are reset before each filter so that conditions from an earlier search
            // do not pile up.
            Paginator.QueryBuilder.ResetDefaults();
            List<Expression<System.Func<FluteMachineCatalog, bool>>> filterExpressions = new List<Expression<System.Func<FluteMachineCatalog, bool>>>();

            Page page = null;

            if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
            {
                // Each word separated by a space becomes its own condition, and all of them must
                // match. For example "B C" keeps only codes that contain both "B" and "C".
                // Consecutive spaces give empty words, and those match every row.
                string[] splittedMixedFilter = FilterModel.MixedFilterString.Split(' ');

                foreach (string mixedFilter in splittedMixedFilter)
                {
                    Expression<System.Func<FluteMachineCatalog, bool>> mixedFilterExpression = entity => entity.FluteDefinition.Code.Contains(mixedFilter);

                    filterExpressions.Add(mixedFilterExpression);
                }

                // The list goes back to the first page only when a search text is set; with no
                // text, the page stays as the base class leaves it.
                page = Page.FirstPage;
            }
            BuildList(FluteMachineCatalog => new FluteMachineCatalogModel(FluteMachineCatalog), page, filterExpressions );
        }

        /// <summary>
        /// Changes the current page of the FluteMachineCatalog list.
        /// </summary>
        /// <param name="page">Page object representing the destination.</param>
        public override void ChangePage(Page page)
            => BuildList(ModelBuilder, page);

        /// <summary>
        /// Sorts the FluteMachineCatalog list based on the specified sortable field.
        /// </summary>
        /// <param name="sortableField">SortableField representing the field and direction to sort by.</param>
        public override void Sort(SortableField<FluteMachineCatalog> sortableField)
        {
            // This sets the direction of the chosen field, and the true argument is passed through
            // to the sorter, then the list is rebuilt.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField, true);

            BuildList(ModelBuilder);
        }

        #endregion
    }
}
