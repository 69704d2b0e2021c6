/*
 * Drives the solution search list, which can be tied to a problem through the id constructor.
 * FilterViewModel creates its filter view model on first read. InitializeViewModel builds a
 * paginator over Solutions that eager-loads Machine and MachineSection. Open shows a solution in
 * an edit or read-only window. Add copies title, machine and section from the problem, when there
 * is one, into a new solution and opens the add form. After that window's callback, Add reports
 * the entity's id through AfterAdd and selects that row. MenuItems names the solutions editable
 * list control.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Solutions;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System;
using System.Collections.Generic;
using System.Web;
using System.Windows;
using static ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows.DynaWindow;

namespace ERP.Core.ViewModels
{
    public class SolutionsSearchListViewModel : BaseSearchListViewModel<SolutionModel, Solution>
    {
        private SolutionFilterModel _baseFilterModel;

        /// <summary>
        /// Filters of the searchlist when the user opens a black window
        /// </summary>
        public SolutionFilterModel BaseFilterModel
        {
            get
            {
                // A missing model is created on read, so the getter never returns null, even after
                // null is assigned.
                if (_baseFilterModel == null)
                    _baseFilterModel = new SolutionFilterModel();

                return _baseFilterModel;
            }
            set
            {
                _baseFilterModel = value;
                // The setter raises a change notice so bindings read the new filter model.
                NotifyPropertyChanged(nameof(BaseFilterModel));
            }
        }

        public BaseFilterViewModel<SolutionModel, Solution> _filterViewModel;
        public override BaseFilterViewModel<SolutionModel, Solution> FilterViewModel
        {
            get
            {
                // Created on the first read; its callback runs Filter only when the filter view
                // model invokes it.
                if (_filterViewModel == null)
                    _filterViewModel = new SolutionsFilterViewModel(() => Filter());

                return _filterViewModel;
            }
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new list holding one full type name.
        /// </summary>
        public override List<string> MenuItems => new List<string>()
        {
            "ERP.Core.UserControls.Solutions.SolutionsEditableList",
            
        };

        /// <summary>
        /// Set only by the id constructor; with null, Add opens an empty solution.
        /// </summary>
        public Problem Problem;

        public SolutionsSearchListViewModel(int id, DynaWindow dynaWindow = null, Problem problem = null) : base(id, dynaWindow)
        {
            Problem = problem;
        }

        public SolutionsSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow)
        {
        }

        public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true)
        {
            var includeExpressions = new List<string> { "Machine", "MachineSection" };
            IQueryBuilder<Solution> queryBuilder = new QueryBuilder<Solution>(DbContext.Solutions, includes: includeExpressions);
            // The predicate is true for each solution, so it removes nothing from the query.
            queryBuilder.DefaultWhereExpressions.Add(entity => true);

            // Only Title starts sorted, Ascending with 0 as third argument; the other four fields
            // start unsorted.
            List<SortableField<Solution>> sortableFields = new List<SortableField<Solution>>
            {
                new SortableField<Solution>(entity => entity.Title, SortDirection.Ascending, 0),
                new SortableField<Solution>(entity => entity.Description, SortDirection.None),
                new SortableField<Solution>(entity => entity.Machine.Description, SortDirection.None),
                new SortableField<Solution>(entity => entity.MachineSection.Name, SortDirection.None),
                new SortableField<Solution>(entity => entity.Date.ToString(), SortDirection.None),
            };
            Sorter<Solution> sorter = new Sorter<Solution>(sortableFields);

            Paginator = new Paginator<Solution>(queryBuilder, 5, 7, sorter);
        }

        public override SolutionModel ModelBuilder(Solution entity)
        { 
            return new SolutionModel(entity);
        }

        public override SearchListWindow GetSearchListWindow()
        {
            return new SearchListWindow(new SolutionsSearchList
            {
                DataContext = this,
            });
        }

        public override void Open(SolutionModel model, bool canEdit)
        {
            DynaWindow dynaWindow = null;
            // The same edit control backs both windows and gets no source list; canEdit only
            // decides between an EditWindow and a ViewWindow.
            SolutionEdit control = new SolutionEdit(null, model.Entity.Id);
            if (canEdit)
                dynaWindow = new EditWindow(control);
            else
                dynaWindow = new ViewWindow(control);
            WindowsManager.OpenWindow(dynaWindow, "Solutions.SolutionEdit.Title.Label");
        }

        public override void Add()
        {
            var entity = new Solution();
            // Without a problem, the new solution keeps the defaults of a fresh Solution.
            if (Problem != null)
            {
                entity.Title = Problem.Title;
                entity.MachineId = Problem.MachineId;
                entity.MachineSectionId = Problem.MachineSectionId;
            }
            SolutionModel model = new SolutionModel(entity);
            // The add form gets no source list, so its save refreshes nothing here. The callback
            // reads model.Entity.Id when it runs, so it sees whatever id the entity has by then,
            // and then passes it to AfterAdd, when set, and to SetSelectedModel.
            WindowsManager.OpenWindow(new AddWindow(new SolutionAdd(null, model)), "Solutions.SolutionAdd.Title.Label", () =>
            {
                AfterAdd?.Invoke(model.Entity.Id);
                SetSelectedModel(model.Entity.Id);
            });
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The base class disposes first, and the flag is then set so a second call finds it true.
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
