/*
 * Shows return reasons as a paged, sortable, filterable list and opens windows to add or edit
 * them. The constructor builds a filter view model whose callback re-runs Filter. It then sets up
 * a query over DbContext.ReturnReasons with a match-all default condition, a sorter on Code and
 * Description, and a paginator of 15 rows per page with a display limit of 7. Finally it starts
 * loading the list, with ModelBuilder wrapping each entity in a ReturnReasonModel. Add, Edit and
 * UndockEditableList each open a window through WindowsManager, titled by a resource key.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.Models;
using ERP.Core.UserControls.ReturnReasons;
using ERP.Core.ViewModels.ReturnReasons;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Linq.Expressions;
using ERP.Domain.Components.Sorter;

namespace ERP.Core.ViewModels
{
    public class ReturnReasonsEditableListViewModel : BaseEditableListViewModel<ReturnReasonModel, ReturnReason>
    {
        #region Constructors

        public ReturnReasonsEditableListViewModel(bool shouldPaginate = true)
            : base(shouldPaginate)
        {
            // Create a return reasons filter for "Filter" tab section.
            FilterViewModel = new ReturnReasonsFilterViewModel(() =>
            {
                // Any change reported by the filter view model simply re-queries the list.
                Filter();
            });


          
            var queryBuilder = new QueryBuilder<ERP.Database.ReturnReason>(
                        DbContext.ReturnReasons);
            // A condition that is true for every row, so with no filter set the list contains all
            // return reasons.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

           // Code and Description are the only columns the sorter accepts.
           var sortableFields = new List<SortableField<ERP.Database.ReturnReason>>(){
           new SortableField<ERP.Database.ReturnReason>(x =>  x.Code, 0, 0),
           new SortableField<ERP.Database.ReturnReason>(x =>  x.Description, 1, 0)
        };
            var sorter = new ERP.Domain.Components.Sorter.Sorter<ReturnReason>(sortableFields);
                
        // Pages hold 15 rows. Query, sorter and paginator must exist before BuildListAsync below
        // reads them.
        Paginator = new Paginator<ReturnReason>(
            queryBuilder: queryBuilder, pageSize: 15, pagesDisplayLimit: 7, sorter: sorter
            );
            // Loads the list, passing ModelBuilder as the mapping from entity to model.
            BuildListAsync(ModelBuilder);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The entity defaults to null and is passed on unchanged, so a null call still yields a
        /// ReturnReasonModel.
        /// </summary>
        public override ReturnReasonModel ModelBuilder(ReturnReason entity = null)
        {
            /// <summary>
            /// Build and return a new ReturnReasonModel instance.
            /// </summary>
            return new ReturnReasonModel(entity);
        }

        #endregion

        #region Management
        /// <summary>
        /// The model wraps a new, unsaved ReturnReason. The add control receives this list view
        /// model as its source.
        /// </summary>
        public override void Add(object param)
        {
            // Get new entity to be added.
            var model = new ReturnReasonModel(new ReturnReason());

            // Create the AddWindow dynamic window.
            DynaWindow dynaWindow = new AddWindow(
                new ReturnReasonAdd(this, model));

            WindowsManager.OpenWindow(dynaWindow, "ReturnReasons.ReturnReasonAdd.Title.Label");
        }

        /// <summary>
        /// Only the entity Id reaches the edit control, not the model instance passed in.
        /// </summary>
        public override void Edit(ReturnReasonModel model)
        {
            DynaWindow dynaWindow = new EditWindow(
                new ReturnReasonEdit(this, model.Entity.Id));

            WindowsManager.OpenWindow(dynaWindow, "ReturnReasons.ReturnReasonEdit.Title.Label");

        }

        public override void Delete(ReturnReasonModel model)
        {
        }
        #endregion

        #region UiControls

        /// <summary>
        /// The content template is built from a new ReturnReasonsEditableList before the base
        /// undock step runs.
        /// </summary>
        public override void UndockEditableList(object param)
        {
            ///<summary>
            ///When overridden in a derived class, allows to specify the undock size and tittle from there.
            /// </summary>
            var contentPresenterTemplate = ContentPresenterTemplate.BuildContentPresenterTemplate(new ReturnReasonsEditableList());

            base.UndockEditableList(param);

            // SizeToContent is Manual so the window keeps its maximized size instead of sizing
            // itself to its content.
            DynaWindow dynaWindow = new Child(contentPresenterTemplate)
            {
                WindowState = System.Windows.WindowState.Maximized,
                SizeToContent = System.Windows.SizeToContent.Manual
            };

            WindowsManager.OpenWindow(dynaWindow, "Views.MainWindow.Menu.Items.ReturnReasons.Text");
        }

        #endregion
    }
}
