/*
 * Search list over interventions. InitializeViewModel builds a query with eager-loaded navigation
 * paths, a three-field sorter and a paginator, and ModelBuilder wraps each entity in an
 * InterventionModel. FilterViewModel is created lazily with a callback to Filter, so changing a
 * filter reruns the search. Open shows an existing intervention by id in an editable or read-only
 * window. Add creates a new intervention, prefilled from an optional Problem, and then reports and
 * selects its id.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Interventions;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Domain;

namespace ERP.Core.ViewModels
{

    public class InterventionsSearchListViewModel : BaseSearchListViewModel<InterventionModel, Intervention>
    {

        /// <summary>
        /// Created on first read if nothing was assigned, so the getter never returns null. Only
        /// the setter raises change notification.
        /// </summary>
        InterventionFilterModel _baseFilterModel;
        public InterventionFilterModel BaseFilterModel
        {
            get
            {
                if (_baseFilterModel == null)
                    _baseFilterModel = new InterventionFilterModel();
                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                NotifyPropertyChanged("BaseFilterModel");
            }
        }

        /// <summary>
        /// Built on first access of FilterViewModel. The callback passed to it calls Filter, which
        /// ties filter changes to this list's search.
        /// </summary>
        public BaseFilterViewModel<InterventionModel, Intervention> _filterViewModel = null;
        public override BaseFilterViewModel<InterventionModel, Intervention> FilterViewModel
        {
            get
            {
                if (_filterViewModel == null)
                    _filterViewModel = new InterventionsFilterViewModel(() => Filter());
                return _filterViewModel;
            }
        }

        /// <summary>
        /// A new list is built on every read. Its single entry is the full type name of
        /// InterventionsEditableList.
        /// </summary>
        public override List<string> MenuItems => new List<string>()
        {
            typeof(InterventionsEditableList).FullName,

        };

        /// <summary>
        /// Set only by the id constructor. When it is non-null, Add copies its title, machine and
        /// machine section into the new intervention.
        /// </summary>
        public Problem Problem;

        /// <summary>
        /// Rows a page of the search window shows, as in the other search lists.
        /// </summary>
        private const int _itemsPerPage = 5;

        #region Constructors

        public InterventionsSearchListViewModel(int id, DynaWindow dynaWindow = null, Problem problem = null) : base(id, dynaWindow)
        {
            Problem = problem;
        }

        public InterventionsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow) { }
        #endregion

        #region Methods

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            // Navigation paths loaded with each intervention. A dotted path goes through a
            // collection; for example, InterventionRows.Product loads the product of every row.
            var includesProperties = new List<string> {
                "Machine",
                "MachineSection",
                "InterventionRows.Product",
                "InterventionRows.PurchaseOrderRow",
                "InterventionRows.PurchaseContractRow",
                "InterventionCheckList.InterventionCheckListRows.Product",
            };
            var defaultQueryBuilder = new QueryBuilder<Intervention>(DbSet, includes: includesProperties);
            // The predicate true keeps every intervention, so the default query does not narrow
            // the results.
            defaultQueryBuilder.DefaultWhereExpressions.Add(entity => true);

            var sorter = new Sorter<Intervention>(new List<SortableField<Intervention>>
            {
                new SortableField<Intervention>(entity => entity.Title, (int)SortDirection.Descending),
                new SortableField<Intervention>(entity => entity.ToDoDescription, (int)SortDirection.Descending),
                new SortableField<Intervention>(entity => entity.DoneDescription, (int)SortDirection.Descending),
            });
            // Shows _itemsPerPage rows per page and uses the three descending sort fields above.
            Paginator = new Paginator<Intervention>(defaultQueryBuilder, _itemsPerPage, 7, sorter);
        }

        public override InterventionModel ModelBuilder(Intervention entity)
        {
            return new InterventionModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new InterventionsSearchList() { DataContext = this });
        }

        public override void Open(InterventionModel model, bool canEdit)
        {
            DynaWindow dynaWindow = null;
            // Only the id is passed, so the edit control works from the id rather than this list's
            // loaded entity.
            var interventionEdit = new InterventionEdit(editableListViewModel: null, interventionId: model.Entity.Id);
            // The same control is used either way. canEdit only chooses between an edit window and
            // a view window around it.
            if (canEdit)
                dynaWindow = new EditWindow(interventionEdit);
            else
                dynaWindow = new ViewWindow(interventionEdit);

            WindowsManager.OpenWindow(dynaWindow, "Interventions.InterventionEdit.Title.Label");
        }

        public override void Add()
        {
            // Without a Problem, the new intervention starts with the entity's default values.
            var intervention = new Intervention();
            if (Problem != null)
            {
                intervention.Title = Problem.Title;
                intervention.MachineId = Problem.MachineId;
                intervention.MachineSectionId = Problem.MachineSectionId;
            }
            var model = new InterventionModel(intervention);

            // The callback reads model.Entity.Id from the same model given to InterventionAdd, so
            // it sees whatever id the add control leaves on that entity.
            WindowsManager.OpenWindow(new AddWindow(new InterventionAdd(editableListViewModel: null, model: model)), "Interventions.InterventionAdd.Title.Label", () =>
            {
                // AfterAdd is optional. The new row is selected whether or not anyone is
                // listening.
                AfterAdd?.Invoke(model.Entity.Id);
                SetSelectedModel(model.Entity.Id);
            });
        }

        #endregion

        #region Dispose
        #region fields

        private bool disposedValue;

        #endregion

        /// <summary>
        /// base.Dispose runs on every call. The local flag only records the first call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #endregion
    }
}
