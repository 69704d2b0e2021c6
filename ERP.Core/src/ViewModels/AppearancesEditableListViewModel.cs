/*
 * Lists appearances with paging, sorting and a filter panel, and opens the add, edit and delete
 * windows for them. The constructor wires a filter view model whose callback calls Filter, builds
 * a query over the Appearances set and a sorter, and hands both to a paginator. It then starts
 * loading the list, with ModelBuilder wrapping each entity in an AppearanceModel.
 */
namespace ERP.Core.ViewModels
{
  using System.Collections.Generic;
  using System.Linq.Expressions;
  using ERP.Core.Models;
  using ERP.Core.UserControls.Appearances;
  using ERP.Core.UserControls.ApplicationFunctionalities;
  using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
  using ERP.Core.UserControls.Dialogs;
  using ERP.Database;
  using ERP.Domain.Components.Paginator;
  using ERP.Domain.Components.Queries;
  using ERP.Domain.Components.Sorter;
  using ERP.Domain.Interfaces.Queries;
  using ERP.Domain.Interfaces.Sorter;

  public class AppearancesEditableListViewModel : BaseEditableListViewModel<AppearanceModel, Appearance>
  {
    public AppearancesEditableListViewModel(bool shouldPaginate = true)
      : base(shouldPaginate)
    {
      this.FilterViewModel = new AppearancesFilterViewModel(() => { this.Filter(); });

      IQueryBuilder<Appearance> queryBuilder = new QueryBuilder<Appearance>(this.DbContext.Appearances);
      // An always-true default condition, so the query starts with no restriction.
      queryBuilder.DefaultWhereExpressions.Add(entity => true);

      // Only Code gets the extra argument 1; IsDefault is sorted by its string form rather than as
      // a boolean.
      var sortableFields = new List<SortableField<Appearance>>
      {
        new SortableField<Appearance>(entity => entity.Code, 1),
        new SortableField<Appearance>(entity => entity.Description),
        new SortableField<Appearance>(entity => entity.IsDefault.ToString()),
      };
      ISorter<Appearance> sorter = new Sorter<Appearance>(sortableFields);

      this.Paginator = new Paginator<Appearance>(queryBuilder, 15, 7, sorter);
      // The load is started without await, so the constructor can return before the list is
      // filled.
      this.BuildListAsync(this.ModelBuilder);
    }

    public override AppearanceModel ModelBuilder(Appearance entity)
    {
      return new AppearanceModel(entity);
    }

    public override void Add(object param)
    {
      // Add gives the add view a new, unsaved Appearance wrapped in a model. Edit passes only the
      // id, so the edit view model loads its own copy.
      WindowsManager.OpenWindow(new AddWindow(new AppearanceAdd(this, new AppearanceModel(new Appearance())), false), "Appearances.AppearanceAdd.Title.Label");
    }

    public override void Edit(AppearanceModel model)
    {
      WindowsManager.OpenWindow(new EditWindow(new AppearanceEdit(this, model.Entity.Id), false), "Appearances.AppearanceEdit.Title.Label");
    }

    public override void Delete(AppearanceModel model)
    {
      // Deletion goes through a confirmation dialog whose view model gets this list and the chosen
      // model.
      ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = new AppearanceDeleteViewModel(this, model) }), string.Empty);
    }

    public override void UndockEditableList(object param)
    {
      base.UndockEditableList(param);
      // After the base step, a maximized child window is opened with a new list view;
      // SizeToContent is Manual so the window does not shrink to fit its content.
      WindowsManager.OpenWindow(new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new AppearancesEditableList())) { WindowState = System.Windows.WindowState.Maximized, SizeToContent = System.Windows.SizeToContent.Manual }, "Views.MainWindow.Menu.Items.Appearances.Text");
    }
  }
}
