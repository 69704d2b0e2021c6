/*
 * Lists transport areas in a searchable, paged, sortable grid and opens a single area for viewing
 * or editing. InitializeViewModel must run before listing or sorting, because it creates the
 * filter view model, the query over the context's TransportAreas set and the paginator that Sort
 * and the list rebuild later read. Sort changes the direction on the shared sorter and rebuilds
 * rows through ModelBuilder, which wraps each entity in a TransportAreaModel. Open hands the
 * selected entity's Id to a detail control shown in an edit or a read-only window.
 */
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.TransportAreas;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;

namespace ERP.Core.ViewModels.TransportAreas
{
    public class TransportAreasSearchListViewModel : BaseSearchListViewModel<TransportAreaModel, TransportArea>
    {
        private bool disposedValue;

        /// <summary>
        /// Built anew on each read; it holds the single type name of the editable transport-area
        /// list control.
        /// </summary>
        public override List<string> MenuItems => new List<string> { "ERP.Core.UserControls.TransportAreas.TransportAreasEditableList" };

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="TransportAreasSearchListViewModel" /> class.
        /// </summary>
        public TransportAreasSearchListViewModel(UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null)
            : base(dynaWindow)
        {

        }
        public TransportAreasSearchListViewModel(int id, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null)
            : base(id, dynaWindow)
        {
        }
        public TransportAreasSearchListViewModel(int id, ErpDatabaseContainer dbContext, UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow dynaWindow = null)
            : base(id, dbContext, dynaWindow)
        {
        }
        #endregion

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Filter() is passed as a delegate, so the filter control can run this view model's
            // filtering when it applies its criteria.
            FilterViewModel = new TransportAreasFilterViewModel(() => Filter());

            // Initialize the Query Builder
            List<string> includePropertyExpressions = new List<string> { };

            IQueryBuilder<TransportArea> queryBuilder = new QueryBuilder<TransportArea>(DbContext.TransportAreas, null, null, null, includePropertyExpressions);
            // This predicate is true for every entity, so by default no transport area is excluded
            // from the query.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);
            AuthenticationEntityModel authenticationEntityModel = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity());
            // Initialize the Paginator
            List<SortableField<TransportArea>> sortableFields = new List<SortableField<TransportArea>>
            {
                new SortableField<TransportArea>(entity => entity.Description, 1)
            };
            // Description is the only sortable column here, and the sorter built from it is the
            // one Sort later reaches through Paginator.Sorter.
            var sorter = new Sorter<TransportArea>(sortableFields);
            Paginator = new Paginator<TransportArea>(queryBuilder, 5, 7, sorter);
        }
        public override TransportAreaModel ModelBuilder(TransportArea entity)
        {
            return new TransportAreaModel(entity);
        }

        public override SearchListWindow GetSearchListWindow() { return new SearchListWindow(new TransportAreasSearchList() { DataContext = this }); }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Base disposal runs first, and the flag only records that this instance has already
            // been disposed.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        public override void Open(TransportAreaModel model, bool canEdit)
        {
            DynaWindow detailWindow = null;

            // Both branches load the same control for the entity's Id, and only the wrapper
            // differs: EditWindow when canEdit is true, ViewWindow otherwise.
            if (canEdit)
            {
                TransportAreaEdit transportAreaEdit = new TransportAreaEdit(null, model.Entity.Id);
                detailWindow = new EditWindow(transportAreaEdit);
            }
            else
            {
                TransportAreaEdit transportAreaEdit = new TransportAreaEdit(null, model.Entity.Id);
                detailWindow = new ViewWindow(transportAreaEdit);
            }

            WindowsManager.OpenWindow(detailWindow, "TransportAreas.TransportAreaEdit.Title.Label");
        }
        public override void Sort(SortableField<TransportArea> sortableField)
        {
            // The direction is changed on the paginator's own sorter, so the list rebuilt below
            // picks up the new order.
            Paginator.Sorter.SetSortableFieldsDirection(sortableField);
            BuildListAsync(ModelBuilder);
        }

        #endregion
    }
}
