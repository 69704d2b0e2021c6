/*
 * Search list over table-field/functionality links, sorted by Id and shown in a SearchListWindow
 * bound to this instance. InitializeViewModel builds the query with an always-true default
 * condition, a sorter on Id and the paginator. Sort and the list loading both use that paginator.
 * The shouldLoadAdvancedFilters argument is not used here. CanOpenWindow returns false for every
 * model, so no entry opens a window from this list.
 */
namespace ERP.Core.ViewModels {
  using ERP.Core.Models;
  using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
  using ERP.Core.UserControls.TableFieldsApplicationFunctionalities;
  using ERP.Database;
  using ERP.Domain.Components;
  using ERP.Domain.Components.Paginator;
  using ERP.Domain.Components.Queries;
  using ERP.Domain.Components.Sorter;
  using ERP.Domain.Interfaces.Queries;
  using ERP.Domain.Interfaces.Sorter;
  using System.Collections.Generic;
  using System.Linq.Expressions;

  public class TableFieldsApplicationFunctionalitiesSearchListViewModel : BaseSearchListViewModel<TableFieldApplicationFunctionalityModel, TableFieldApplicationFunctionality> {

    #region Properites
    #endregion
    #region Builder
    public TableFieldsApplicationFunctionalitiesSearchListViewModel(int id, DynaWindow dynaWindow = null) : base(id, dynaWindow) { }

    public TableFieldsApplicationFunctionalitiesSearchListViewModel(DynaWindow dynaWindow = null) : base(dynaWindow) { }
    #endregion
    #region Event Handlers
    #region InitializeViewModel
    public override void InitializeViewModel(bool shouldLoadAdvancedFilters = true) {
      IQueryBuilder<TableFieldApplicationFunctionality> queryBuilder = new QueryBuilder<TableFieldApplicationFunctionality>(DbContext.TableFieldsApplicationFunctionalities);
      // The always-true condition keeps every link in the results until other conditions are
      // added.
      queryBuilder.DefaultWhereExpressions.Add(entity => true);
      List<SortableField<TableFieldApplicationFunctionality>> sortableFields = new List<SortableField<TableFieldApplicationFunctionality>>();
      sortableFields.Add(new SortableField<TableFieldApplicationFunctionality>(entity => entity.Id, 1, 0));
      Sorter<TableFieldApplicationFunctionality> sorter = new Sorter<TableFieldApplicationFunctionality>(sortableFields);
      // Each call builds a new paginator, which replaces the previous one together with its sorter
      // state.
      Paginator = new Paginator<TableFieldApplicationFunctionality>(queryBuilder, 5, 7, sorter);
    }
    #endregion

    #region Commands
    #region ModelBuilder

    public override TableFieldApplicationFunctionalityModel ModelBuilder(TableFieldApplicationFunctionality entity) {
      return new TableFieldApplicationFunctionalityModel(entity);
    }
    #endregion
    #region GetSearchListWindow

    public override SearchListWindow GetSearchListWindow() {
      // The control's DataContext is this view model, so the window binds to this list's paginator
      // and commands.
      return new SearchListWindow(new TableFieldsApplicationFunctionalitiesSearchList { DataContext = this });
    }
    #endregion
    #region Dispose

    private bool disposedValue;
    /// <summary>
    /// The base disposal always runs first. The flag only records that disposal happened, since
    /// this class holds nothing else to release.
    /// </summary>
    protected override void Dispose(bool disposing) {
      base.Dispose(disposing);
      if (!disposedValue) {
        // Set once, and later calls leave it unchanged.
        disposedValue = true;
      }
    }
    #endregion
    #endregion
    #endregion

    #region Methods
    #region CanOpenWindow

    public override bool CanOpenWindow(TableFieldApplicationFunctionalityModel model) {
      // Returns false for every model, whatever its content.
      return false;
    }
    #endregion
    #region SortCommand

    public override void Sort(SortableField<TableFieldApplicationFunctionality> sortableField) {
      // The chosen field's direction is applied to the current sorter, then the list is rebuilt
      // without a page argument.
      Paginator.Sorter.SetSortableFieldsDirection(sortableField);
      BuildListAsync(ModelBuilder);
    }
    #endregion
    #endregion
  }
}
