namespace ERP.Core.ViewModels
{
	using ERP.Core.UserControls.ApplicationFunctionalities;
	using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
	using ERP.Core.UserControls.Dialogs;
	using ERP.Core.UserControls.Finishings;
	using ERP.Domain.Components.Paginator;
	using ERP.Domain.Components.Queries;
	using ERP.Domain.Components.Sorter;
	using ERP.Domain.Interfaces.Queries;
	using Models;
	using ERP.Database;

	/// <summary>
	/// Represents the finishings list's view model.
	/// </summary>
	public class FinishingsEditableListViewModel : BaseEditableListViewModel<FinishingModel, Finishing>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FinishingsEditableListViewModel" /> class.
		/// </summary>
		/// <param name="shouldPaginate">Whether the list should be paginated or not.</param>
		public FinishingsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate)
		{
			// The filter view model calls back into this list so that applying a filter re-queries
			// here.
			this.FilterViewModel = new FinishingsFilterViewModel(() => this.Filter());
			IQueryBuilder<Finishing> queryBuilder = new QueryBuilder<Finishing>(this.DbContext.Finishings);
			// An always-true default condition puts no restriction on the rows.
			queryBuilder.DefaultWhereExpressions.Add(entity => true);

			// The description field is given extra arguments, 1 and 0, that the code field leaves
			// at their defaults.
			System.Collections.Generic.List<SortableField<Finishing>> sortableFields = new System.Collections.Generic.List<SortableField<Finishing>>
			{
				new SortableField<Finishing>(entity => entity.Description, 1, 0),
				new SortableField<Finishing>(entity => entity.Code)
			};

			var sorter = new Sorter<Finishing>(sortableFields);
			// Paging and sorting both run on this query builder, so filters and order apply before
			// a page is taken.
			this.Paginator = new Paginator<Finishing>(queryBuilder, sorter: sorter);
			// The list is built asynchronously and the constructor does not wait for it.
			this.BuildListAsync(this.ModelBuilder);
		}

		/// <inheritdoc/>
		public override FinishingModel ModelBuilder(Finishing entity)
		{
			return new FinishingModel(entity);
		}

		/// <inheritdoc />
		public override void Add(object param)
		{
			// a different window will be opened so the list will not be changed (only if changes are saved by the user)
			var window = new AddWindow(new FinishingAdd(this, new FinishingModel(new Finishing() { })), false);
			WindowsManager.OpenWindow(window, "Finishings.FinishingAdd.Title.Label");
		}

		/// <inheritdoc />
		public override void Edit(FinishingModel model)
		{
			// a different window will be opened so the list will not be changed (only if changes are saved by the user)
			var window = new EditWindow(new FinishingEdit(this, model.Entity.Id), false);
			WindowsManager.OpenWindow(window, "Finishings.FinishingEdit.Title.Label");
		}

		/// <inheritdoc />
		public override void View(FinishingModel model)
		{
			// a different window will be opened so the list will not be changed (only if changes are saved by the user)
			var window = new ViewWindow(new FinishingEdit(this, model.Entity.Id), false);
			WindowsManager.OpenWindow(window, "Finishings.FinishingView.Title.Label");
		}

		/// <inheritdoc />
		public override void Delete(FinishingModel model)
		{
			// Deletion happens only through the confirmation dialog, whose view model refreshes
			// the list afterwards.
			var content = ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog() { DataContext = new FinishingDeleteViewModel(this, model) });
			this.ShowDialog(content, string.Empty);
		}

		/// <inheritdoc/>
		public override void UndockEditableList(object param)
		{
			base.UndockEditableList(param);
			// The undocked window hosts a new list control, separate from this instance.
			var content = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new FinishingsEditableList()))
			{
				WindowState = System.Windows.WindowState.Maximized,
				SizeToContent = System.Windows.SizeToContent.Manual
			};

			WindowsManager.OpenWindow(content, "Views.MainWindow.Menu.Items.Finishings.Text");
		}

		/// <summary>
		/// Refreshes the list by applying the filter again.
		/// </summary>
		private void RefreshUndockedList()
		{
			this.Filter();
		}
	}
}
