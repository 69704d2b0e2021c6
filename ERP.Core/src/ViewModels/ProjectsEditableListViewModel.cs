/*
 * Paged list of projects sorted by description, with add, edit and delete shown as dialogs. The
 * constructor builds its query over the shared BaseModel DbSet for projects, with a default
 * condition that matches every project, and loads the first page. Filter turns the free-text
 * filter into one description condition per word. ChangePage and Sort rebuild the list through the
 * same ModelBuilder.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Customers;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.UserControls.Projects;
using ERP.Database;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using System.Collections.Generic;
using System.Linq.Expressions;


namespace ERP.Core.ViewModels
{
	public class ProjectsEditableListViewModel : BaseEditableListViewModel<ProjectModel, Project>
	{
		public ProjectsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
		{

			// The query reads the static DbSet on BaseModel rather than this view model's
			// DbContext.
			IQueryBuilder<Project> queryBuilder = new QueryBuilder<Project>(ERP.Domain.BaseModel<Project, IGenericTable<ITableField>>.DbSet);

			queryBuilder.DefaultWhereExpressions.Add(entity => true);

			List<SortableField<Project>> listSortableField = new List<SortableField<Project>>()
			{
                new SortableField<Project>(entity => entity.Description,1,0),
			};

			Sorter<Project> sorter = new Sorter<Project>(listSortableField);

			Paginator = new Paginator<Project>(queryBuilder, 15, 7, sorter);

			this.BuildListAsync(ModelBuilder);
		}
        public override ProjectModel ModelBuilder(Project entity)
        {
            return new ProjectModel(entity);
        }
        public override void Add(object param)
        {
            // The clear-filter command is told to re-check whether it can run before the add
            // dialog opens.
            ClearFilterCommand.RaiseCanExecuteChanged();

			ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProjectAdd(this, new ProjectModel())), string.Empty);
		}
		public override void Edit(ProjectModel model)
		{
			ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ProjectEdit(this,model)), string.Empty);
        }
		public override void Delete(ProjectModel model)
        {
		    ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
		        {
		            DataContext = new ProjectDeleteViewModel(this, model)
		        }
		    ), string.Empty);
		}
		public override void Filter()
		{
			// The builder's defaults are reset before each filter run.
			this.Paginator.QueryBuilder.ResetDefaults();

			List<Expression<System.Func<Project, bool>>> whereExpressions = new List<Expression<System.Func<Project, bool>>>();
			Page page = null;

			if (!string.IsNullOrEmpty(FilterModel.MixedFilterString))
			{
				// Splitting on single spaces gives one condition per word: "alpha beta" gives
				// Description.Contains("alpha") and Description.Contains("beta"). Two spaces in a
				// row produce an empty word, whose Contains("") matches every description.
				var mixedFilters = this.FilterModel.MixedFilterString.Split(' ');

				foreach (string mixedFilter in mixedFilters)
				{
					// Each foreach iteration has its own mixedFilter variable, so every expression
					// keeps its own word.
					Expression<System.Func<Project, bool>> where = entity => entity.Description.Contains(mixedFilter);
					whereExpressions.Add(where);
				}
				// A text filter restarts at the first page. With no text, page stays null and an
				// empty condition list is passed.
				page = Page.FirstPage;
			}
			this.BuildListAsync(this.ModelBuilder, page, whereExpressions);
		}
		public override void ChangePage(Page page)
		{
			// Only the page is passed here, with no where conditions.
			this.BuildListAsync(this.ModelBuilder, page);
		}
		public override void Sort(SortableField<Project> sortableField)
		{
			this.Paginator.Sorter.SetSortableFieldsDirection(sortableField);
			this.BuildListAsync(this.ModelBuilder);
		}
	}
}
