/*
 * Shows reservations page by page, including their rows, measure units, products, product groups
 * and materials, sorted on document number and document date. The constructor connects the filter
 * view model to Filter, then builds the query builder, sorter and paginator and starts the first
 * load. Page changes and sort clicks reload through BuildListAsync with the same ModelBuilder.
 * Add, edit and delete open windows or a confirmation dialog that receive this list, so they can
 * refresh it after a change.
 */
namespace ERP.Core.ViewModels {
  using ERP.Core.Interfaces.ViewModels.Lists;
  using ERP.Core.Models;
  using ERP.Core.UserControls.ApplicationFunctionalities;
  using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
  using ERP.Core.UserControls.Dialogs;
  using ERP.Core.UserControls.Reservations;
  using ERP.Database;
  using ERP.Domain;
  using ERP.Domain.Components;
  using ERP.Domain.Components.Paginator;
  using ERP.Domain.Components.Queries;
  using ERP.Domain.Components.Sorter;
  using ERP.Domain.Interfaces.Queries;
  using ERP.Domain.Interfaces.Sorter;
  using System;
  using System.Collections.Generic;
  using System.Linq.Expressions;
  using System.Windows;
  using System.Windows.Threading;

  public class ReservationsEditableListViewModel : BaseEditableListViewModel<ReservationModel, Reservation> {
    #region Properties
    public bool _isFiltering;
    /// <summary>
    /// Bindable flag that raises a change notification on every set, even when the value is
    /// unchanged.
    /// </summary>
    public bool IsFiltering {
      get { return _isFiltering; }
      set {
        _isFiltering = value;
        NotifyPropertyChanged(nameof(IsFiltering));
      }
    }
    private ReservationFilterModel _baseFilterModel;
    public ReservationFilterModel BaseFilterModel {
      get {
        // Created with a null argument on the first read, so bindings never receive null unless
        // the setter assigns null.
        if (_baseFilterModel == null) {
          _baseFilterModel = new ReservationFilterModel(null);
        }
        return _baseFilterModel;
      }
      set { _baseFilterModel = value; NotifyPropertyChanged(nameof(BaseFilterModel)); }
    }
    #endregion
    #region Builder
    public ReservationsEditableListViewModel(bool shouldPaginate = true) : base(shouldPaginate) {
      List<string> includes = new List<string> {
        "ReservationRows",
        "ReservationRows.MainMeasureUnit",
        "ReservationRows.AlternativeMeasureUnit",
        "ReservationRows.Product",
        "ReservationRows.Product.ProductGroup",
        "ReservationRows.Product.ProductGroup.Material"
      };

      // The filter view model calls back into Filter, so changing a filter reloads this list.
      FilterViewModel = new ReservationsFilterViewModel(() => Filter());
      IQueryBuilder<Reservation> queryBuilder = new QueryBuilder<Reservation>(DbContext.Reservations, null, null, null, includes);
      // An always-true default condition leaves every reservation in the query until filters add
      // their own conditions.
      queryBuilder.DefaultWhereExpressions.Add(entity => true);
      List<SortableField<Reservation>> sortableFields = new List<SortableField<Reservation>>();
      sortableFields.Add(new SortableField<Reservation>(entity => entity.DocumentNumber, 2, 1));
      sortableFields.Add(new SortableField<Reservation>(entity => entity.DocumentDate, 2, 0));
      Sorter<Reservation> sorter = new Sorter<Reservation>(sortableFields);
      // The paginator joins the query builder and the sorter, and it must be assigned before
      // BuildListAsync uses it.
      Paginator = new Paginator<Reservation>(queryBuilder, 15, 7, sorter);
      // Starts the first load, and ModelBuilder wraps each fetched entity in a ReservationModel.
      BuildListAsync(ModelBuilder);
    }
    #endregion
    #region Event Handlers


    #region CommandsPrivateMethods
    #region ModelBuilder

    public override ReservationModel ModelBuilder(Reservation entity) {

      return new ReservationModel(entity);
    }
    #endregion
    #region AddCommand

    public override void Add(object param) {

      // The new reservation is not added to any context here. It only gets today's date as its
      // document date before the add window takes it.
      Reservation entity = new Reservation {
        DocumentDate = DateTime.Today
      };
      ReservationAdd reservationAdd = new ReservationAdd(this, new ReservationModel(entity));
      AddWindow addWindow = new AddWindow(reservationAdd);
      WindowsManager.OpenWindow(addWindow, "Reservations.ReservationAdd.Title.Label");
    }
    #endregion
    #region EditCommand

    public override void Edit(ReservationModel model) {

      ReservationEdit reservationEdit = new ReservationEdit(this, model.Entity.Id);
      EditWindow editWindow = new EditWindow(reservationEdit);
      WindowsManager.OpenWindow(editWindow, "Reservations.ReservationEdit.Title.Label");
    }
    #endregion
    #region DeleteCommand

    public override void Delete(ReservationModel model) {
      ReservationDeleteViewModel reservationDeleteViewModel = new ReservationDeleteViewModel(this, model);
      // The delete view model gets this list as its source, and its Delete calls Filter on that
      // source after removing the reservation.
      ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog { DataContext = reservationDeleteViewModel }), string.Empty);
    }
    #endregion
    #region UndockEditableListCommand

    public override void UndockEditableList(object param) {

      // The base undock logic runs first, then a new list control opens in a maximized child
      // window whose size does not follow its content.
      base.UndockEditableList(param);
      Child child = new Child(ContentPresenterTemplate.BuildContentPresenterTemplate(new ReservationsEditableList())) {
        WindowState = WindowState.Maximized,
        SizeToContent = SizeToContent.Manual
      };
      WindowsManager.OpenWindow(child, "Views.MainWindow.Menu.Items.Reservations.Text");
    }
    #endregion
    #region ChangePageCommand

    public override void ChangePage(Page page) {
      // The chosen page is passed on, so the same sorter and query are used for that page.
      BuildListAsync(ModelBuilder, page);
    }
    #endregion
    #region SortCommand

    public override void Sort(SortableField<Reservation> sortableField) {
      // The sorter's field directions are updated first, then the list is rebuilt without a page
      // argument.
      Paginator.Sorter.SetSortableFieldsDirection(sortableField);
      BuildListAsync(ModelBuilder);
    }
    #endregion
    #endregion

    private void ApplyFilter() {
      Filter();
    }
    #endregion
  }
}
