/*
 * Lists AvailableHeight rows page by page, sorted by CombinationHeight, and opens the add, edit,
 * delete and undocked windows for them. The constructor hands Filter to a filter view model and
 * builds a query over DbContext.AvailableHeights. It wraps that query with a sorter in the
 * Paginator and then loads the first list, so the Paginator must exist before BuildListAsync runs.
 * The add, edit and delete view models opened here receive this list and call its Filter after a
 * successful save or delete, which reloads the rows.
 */
using System.Collections.Generic;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.AvailableHeights;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces.Queries;
using System.Linq.Expressions;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Sorter;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// View model for the <see cref="AvailableHeightsEditableList"/>
    /// </summary>
    public class AvailableHeightsEditableListViewModel : BaseEditableListViewModel<AvailableHeightModel, AvailableHeight>
    {
        #region Constructors

        /// <summary>
        /// Constructor for <see cref="AvailableHeightsEditableListViewModel"/>
        /// </summary>
        /// <param name="shouldPaginate"></param>
        /// <returns></returns>
        public AvailableHeightsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Filter is passed in as a callback so the filter controls can trigger a reload of
            // this list.
            FilterViewModel = new AvailableHeightsFilterViewModel(Filter);

            IQueryBuilder<AvailableHeight> queryBuilder = new QueryBuilder<AvailableHeight>(DbContext.AvailableHeights);
            // The always-true default condition matches every row, so with no user filter the
            // whole table is listed.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            List<SortableField<AvailableHeight>> sortableFields = new();
            sortableFields.Add(new SortableField<AvailableHeight>(entity => entity.CombinationHeight, 1, 0));

            Paginator = new Paginator<AvailableHeight>(queryBuilder, sorter: new Sorter<AvailableHeight>(sortableFields));

            // Relies on the Paginator set just above; ModelBuilder wraps each loaded entity in an
            // AvailableHeightModel.
            BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Model builder for <see cref="AvailableHeightModel"/>
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override AvailableHeightModel ModelBuilder(AvailableHeight entity)
        {
            return new AvailableHeightModel(entity);
        }
        /// <summary>
        /// Add an entity
        /// </summary>
        public override void Add(object param)
        {
            // The add form starts from a new, empty AvailableHeight entity and keeps a reference
            // to this list so it can refresh it after saving.
            WindowsManager.OpenWindow(new AddWindow(new AvailableHeightAdd(this, new AvailableHeightModel(new AvailableHeight()))), "AvailableHeights.AvailableHeightAdd.Title.Label");
        }

        /// <summary>
        /// Edit an entity
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(AvailableHeightModel model)
        {
            // Only the Id is passed; the edit view model builds its own AvailableHeightModel from
            // that Id through its DbContext.
            WindowsManager.OpenWindow(new EditWindow(new AvailableHeightEdit(this, model.Entity.Id)), "AvailableHeights.AvailableHeightEdit.Title.Label");
        }

        /// <summary>
        /// Delete an entity
        /// </summary>
        /// <param name="model"></param>
        public override void Delete(AvailableHeightModel model)
        {
            // The dialog's AvailableHeightDeleteViewModel performs the deletion and then calls
            // Filter on this list to refresh it.
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new AvailableHeightDeleteViewModel(this, model) }), string.Empty);
        }

        public override void UndockEditableList(object param)
        {
            base.UndockEditableList(param);
            // After the base handling, a new AvailableHeightsEditableList is opened in a maximized
            // child window with manual sizing.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new AvailableHeightsEditableList())) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual }, "Views.MainWindow.Menu.Items.AvailableHeights.Text");
        }

        #endregion
    }
}
