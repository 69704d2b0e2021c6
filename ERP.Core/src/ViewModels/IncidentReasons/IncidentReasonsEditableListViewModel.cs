using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.IncidentReason;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.IncidentReasons
{
    /// <summary>
    /// ViewModel for CRUD and querying <see cref="IncidentReason"/> Entities
    /// </summary>
    public class IncidentReasonsEditableListViewModel : BaseEditableListViewModel<IncidentReasonModel, IncidentReason>
    {
        /// <summary>
        /// Initialize an instance of the <see cref="IncidentReasonsEditableListViewModel"/> class
        /// </summary>
        /// <param name="shouldPaginate">Flag indicating if the list should be paginated or not</param>
        public IncidentReasonsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
        {
            // Initialize Filter ViewModel
            FilterViewModel = new IncidentReasonsFilterViewModel(() => Filter());

            // The list starts empty, so ordering comes from the sorter below rather than from the
            // query builder.
            var orderByExpressions = new List<Expression<Func<IncidentReason, object>>>();

            // Initialize default queryBuilder
            IQueryBuilder<IncidentReason> queryBuilder = new QueryBuilder<IncidentReason>(dbSet: DbContext.IncidentReasons,
                                                                                          orderAscExpressions: orderByExpressions);

            // Add default where expression to query
            queryBuilder.DefaultWhereExpressions.Add(entity => true); // Can be used to give an initial filter to the queryBuilder

            // Code carries the extra argument 1, which the other two fields do not, so it is set
            // apart as the initial sort field.
            var sorter = new Sorter<IncidentReason>(new List<SortableField<IncidentReason>>
            {
                new SortableField<IncidentReason>(entity => entity.Code, 1),
                new SortableField<IncidentReason>(entity => entity.Description),
                new SortableField<IncidentReason>(entity => entity.ExternalCode)
            });

            // The paginator takes the query builder and sorter, so every page load applies the
            // default where expressions and the current sort.
            Paginator = new Paginator<IncidentReason>(queryBuilder: queryBuilder,
                                                      pageSize: 15,
                                                      pagesDisplayLimit: 7,
                                                      sorter: sorter);
            // Not awaited, so the constructor returns before the first page is loaded.
            BuildListAsync(onResult: ModelBuilder);
        }

        /// <summary>
        /// Command Actions
        /// </summary>
        #region Command Actions
        /// <summary>
        /// Opens the AddEntity child editable window <see cref="AddWindow"/>
        /// </summary>
        /// <param name="param"></param>
        public override void Add(object param)
        {
            // The add window receives a model around a new, unsaved entity, and this list view
            // model, so the child can refresh this list.
            var addWindow = new AddWindow(content: new IncidentReasonAdd(editableListViewModel: this,
                                                               model: new IncidentReasonModel(new IncidentReason())));

            WindowsManager.OpenWindow(childWindow: addWindow, nameResourceKey: "Incidents.IncidentReasonAdd.Title.Label");
        }

        /// <summary>
        /// Opens the EditEntity child editable window <see cref="EditWindow"/>
        /// </summary>
        /// <param name="model"></param>
        public override void Edit(IncidentReasonModel model)
        {
            // Only the Id is passed, so the edit window loads the entity itself instead of editing
            // the instance shown in the list.
            var editWindow = new EditWindow(content: new IncidentReasonEdit(editableList: this,
                                                                          model: model.Entity.Id));

            WindowsManager.OpenWindow(childWindow: editWindow, nameResourceKey: "Incidents.IncidentReasonEdit.Title.Label");
        }

        /// <summary>
        /// Deletes the reason and reloads the list without it.
        /// </summary>
        public override void Delete(IncidentReasonModel model)
        {
            model.Delete(DbContext);
            BuildListAsync(ModelBuilder);
        }

        /// <summary>
        /// Uses the received <paramref name="entity"/> to initialize a new instance of the <see cref="IncidentReasonModel"/> class
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public override IncidentReasonModel ModelBuilder(IncidentReason entity)
        {
            return new IncidentReasonModel(entity: entity);
        }

        public override void UndockEditableList(object param)
        {
            // The undocked copy builds a new editable list control rather than moving this
            // instance, so the two views do not share state.
            WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new IncidentReasonEditableList())) 
                                  { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual }, "Views.MainWindow.Menu.Items.IncidentReasons.Text");
        }

        #endregion
    }
}
