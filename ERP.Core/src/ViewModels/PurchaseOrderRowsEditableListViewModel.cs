/*
 * Manages the editable rows of one purchase order: loading, filtering, reordering, and opening
 * add, edit, view and delete windows. Rows load through a Paginator over PurchaseOrderRows that
 * eager-loads the order, supplier, production order row and product. The filter view model calls
 * back into Filter, which rebuilds the list from its where expressions. MoveUp and MoveDown
 * reorder ModelsList, renumber every row's RowNumber from 1, and refresh both move commands. Those
 * commands are also refreshed whenever the selection changes, because their availability depends
 * on the selected row's position.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.PurchaseOrderRows;
using ERP.Core.UserControls.Dialogs;
using ERP.Core.ViewModels.PurchaseOrderRows;
using ERP.Database;
using ERP.Domain.Components.Queries;
using ERP.Domain.Components.Sorter;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Models;
using Window = System.Windows.Window;
using UserControl = System.Windows.Controls.UserControl;
using ERP.Domain;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces.Sorter;

#endregion

namespace ERP.Core.ViewModels;

public class PurchaseOrderRowsEditableListViewModel : BaseEditableListViewModel<PurchaseOrderRowModel, PurchaseOrderRow>
{
  /// <summary>
  /// Backing field for IsFiltering; Filter sets it to false before each reload.
  /// </summary>
  public bool _isFiltering = default;
  private PurchaseOrderRowFilterModel _baseFilterModel = default;
  /// <summary>
  /// Created lazily from BaseFilterModel on the first read of FilterModel.
  /// </summary>
  private IFilterModel<PurchaseOrderRow, IGenericTable<ITableField>> _filterModel = default; 
  private DelegateCommand _viewCommand = default;
  private DelegateCommand _moveUpCommand = default;
  private DelegateCommand _moveDownCommand = default;
  private PurchaseOrderModel _purchaseOrderModel;

  public bool IsFiltering
  {
    get => _isFiltering;
    set
    {
      _isFiltering = value;
      NotifyPropertyChanged(nameof(IsFiltering));
    }
  }

  public PurchaseOrderRowFilterModel BaseFilterModel
  {
    get
    {
      if (_baseFilterModel == null)
        _baseFilterModel = new PurchaseOrderRowFilterModel();
      return _baseFilterModel;
    }
    set
    {
      _baseFilterModel = value;
      NotifyPropertyChanged(nameof(BaseFilterModel));
    }
  }

  /// <summary>
  /// The first read creates BaseFilterModel if needed and subscribes OnPropertyChanged to its
  /// PropertyChanged. After that, every property change on the base filter runs the filter
  /// callback. After ClearFilter nulls both fields, the next read builds and subscribes a fresh
  /// base filter.
  /// </summary>
  public override IFilterModel<PurchaseOrderRow, IGenericTable<ITableField>> FilterModel
  {
    get
    {
      if (_filterModel == null)
      {
        BaseFilterModel.PropertyChanged += OnPropertyChanged;
        _filterModel = BaseFilterModel;

      }
      return _filterModel;
    }
    set
    {
      _filterModel = value;
      NotifyPropertyChanged(nameof(FilterModel));
    }
  }

  /// <summary>
  /// Forwards each base-filter property change to the active filter model's callback.
  /// </summary>
  public void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
  {
    _filterModel.OnFilterCallback();
  }

  /// <summary>
  /// Setting both fields to null lets the lazy getters create a new, empty filter on next access,
  /// rather than clearing the old one's values.
  /// </summary>
  public override void ClearFilter(object param)
  {
    BaseFilterModel = null;
    FilterModel = null;
    IsFiltering = false;

    NotifyPropertyChanged(nameof(FilterModel));
    NotifyPropertyChanged(nameof(BaseFilterModel));

  }

  public DelegateCommand ViewCommand
  {
    get
    {
      // The command parameter must be a PurchaseOrderRowModel; the cast fails for any other type.
      if (_viewCommand == null) _viewCommand = new DelegateCommand(param => View((PurchaseOrderRowModel)param));

      return _viewCommand;
    }
  }

  public DelegateCommand MoveUpCommand
  {
    get
    {
      if (_moveUpCommand == null)
        _moveUpCommand = new DelegateCommand(
          param => MoveUp((PurchaseOrderRowModel)param),
          param => CanMoveUp());

      return _moveUpCommand;
    }
  }

  /// <summary>
  /// Checks the selected row, not the command parameter. For example, a selection at index 0
  /// returns false, and so does no selection.
  /// </summary>
  private bool CanMoveUp()
  {
    if (ModelsList == null || SelectedModel == null)
      return false;
    return ModelsList.IndexOf(SelectedModel) > 0;
  }

  /// <summary>
  /// For a row at index 2, Move places it at index 1. Renumbering then rewrites RowNumber for every
  /// row so that numbers follow list order.
  /// </summary>
  private void MoveUp(PurchaseOrderRowModel purchaseOrderRowModel)
  {
    var index = ModelsList.IndexOf(purchaseOrderRowModel);
    ModelsList.Move(index, index - 1);
    _reorderProductTransactionRows();
    NotifyPropertyChanged(nameof(ModelsList));
    ReloadCommands();
  }

  public DelegateCommand MoveDownCommand
  {
    get
    {
      if (_moveDownCommand == null)
        _moveDownCommand = new DelegateCommand(
          param => MoveDown((PurchaseOrderRowModel)param),
          param => CanMoveDown());

      return _moveDownCommand;
    }
  }

  private bool CanMoveDown()
  {
    if (ModelsList == null || SelectedModel == null)
      return false;
    // With three rows, a selection at index 2 gives 2 < 2, which is false, so the last row cannot
    // move down.
    return ModelsList.IndexOf(SelectedModel) < ModelsList.Count - 1;
  }

  private void MoveDown(PurchaseOrderRowModel purchaseOrderRowModel)
  {
    var index = ModelsList.IndexOf(purchaseOrderRowModel);
    ModelsList.Move(index, index + 1);
    _reorderProductTransactionRows();
    NotifyPropertyChanged(nameof(ModelsList));
    ReloadCommands();
  }

  /// <summary>
  /// Needed after each move because CanMoveUp and CanMoveDown depend on list positions that have
  /// just changed.
  /// </summary>
  public void ReloadCommands()
  {
    MoveUpCommand.RaiseCanExecuteChanged();
    MoveDownCommand.RaiseCanExecuteChanged();
  }

  private void _reorderProductTransactionRows()
  {
    // Sets RowNumber to position plus one, so rows [A, B, C] become 1, 2, 3. IndexOf is called
    // once for each row.
    foreach (var model in ModelsList) model.Entity.RowNumber = ModelsList.IndexOf(model) + 1;
  }

  public string BuilderFieldValueDetail { get; set; }

  public PurchaseOrderModel PurchaseOrderModel
  {
    get => _purchaseOrderModel;
    set
    {
      _purchaseOrderModel = value;
      NotifyPropertyChanged(nameof(PurchaseOrderModel));
    }
  }

  public PurchaseOrderRowsEditableListViewModel(PurchaseOrderModel purchaseOrderModel = null, bool shouldPaginate = true) :
    base(shouldPaginate)
  {
    // The filter view model gets a callback that runs Filter, so changes to the filter reload the
    // list.
    FilterViewModel = new PurchaseOrderRows.PurchaseOrderRowsProductStocksFilterViewModel(() => {Filter();});
    PurchaseOrderModel = purchaseOrderModel;
    // Navigation paths to eager-load with each row, so the grid can show supplier, order, product
    // and measure-unit data.
    var includes = new List<string>()
    {
      nameof(PurchaseOrderRow.PurchaseOrder),
      $"{nameof(PurchaseOrderRow.PurchaseOrder)}.{nameof(PurchaseOrder.Supplier)}",
      nameof(PurchaseOrderRow.ProductionOrderRow),
      $"{nameof(PurchaseOrderRow.ProductionOrderRow)}.{nameof(ProductionOrderRow.Order)}",
      nameof(PurchaseOrderRow.Product),
      $"{nameof(PurchaseOrderRow.Product)}.{nameof(Product.ProductGroup)}",
      $"{nameof(Product.ProductCategory)}",
      $"{nameof(Product.MainMeasureUnit)}",
      $"{nameof(Product.AlternativeMeasureUnit)}",
      $"{nameof(Product.InvoiceMeasureUnit)}"
    };
    IQueryBuilder<PurchaseOrderRow> queryBuilder = new QueryBuilder<PurchaseOrderRow>(DbContext.PurchaseOrderRows, includes: includes);
    // Description1 is the only field given a direction, ascending; every other field is listed
    // without one.
    List<SortableField<PurchaseOrderRow>> sortableFields = new()
    {
      new SortableField<PurchaseOrderRow>(entity => entity.Product.Description1),
      new(entity => entity.Description1, SortDirection.Ascending),
      new(entity => entity.Description2),
      new(entity => entity.Description3),
      new(entity => entity.Dimension1),
      new(entity => entity.MainMeasureUnit.Description),
      new(entity => entity.MainQuantity),
      new(entity => entity.ValuePerUnit),
      new(entity => entity.AlternativeMeasureUnit.Description),
      new(entity => entity.AlternativeQuantity),
      new(entity => entity.InvoiceMeasureUnit),
      new(entity => entity.InvoiceQuantity),
      new(entity => entity.InvoiceValuePerUnit),
      new(entity => entity.DeliveryDate),
      new(entity => entity.IsClosed)


    };
    var sorter = new Sorter<PurchaseOrderRow>(sortableFields);
    Paginator = new Paginator<PurchaseOrderRow>(queryBuilder, sorter: sorter);
  }

  public override PurchaseOrderRowModel ModelBuilder(PurchaseOrderRow entity)
  {
    var res = new PurchaseOrderRowModel(entity);
    return res;
  }

  /// <summary>
  /// Prepares a new row and opens the add window with it. The row is not put into ModelsList here;
  /// that is left to PurchaseOrderRowAdd, which receives this view model.
  /// </summary>
  public override void Add(object param)
  {
    var model = new PurchaseOrderRowModel();
    if (ModelsList != null && ModelsList.Any())
    {
      PurchaseOrderRowModel first = ModelsList.First();
      // A new row takes its delivery date from the first row, when rows exist.
      model.Entity.DeliveryDate = first.Entity.DeliveryDate;
    }

    // Looks up the order's supplier by SupplierId, so PurchaseOrderModel must be set. A null
    // Discount1 becomes 0 through GetValueOrDefault.
    Supplier? firstSupplier = App.DatabaseContext.Suppliers.Where(x => x.Id == PurchaseOrderModel.Entity.SupplierId).FirstOrDefault();
    if (firstSupplier != null)
      model.Entity.Discount1 = firstSupplier.Discount1.GetValueOrDefault();

    model.Entity.PurchaseOrder = PurchaseOrderModel.Entity;
    // Numbers the new row one past the current count, placing it last; for example, the fourth row
    // after three.
    model.Entity.RowNumber = ModelsList.Count + 1;

    WindowsManager.OpenWindow(new AddWindow(new PurchaseOrderRowAdd(this, model)),
      "PurchaseOrderRows.PurchaseOrderRowAdd.Title.Label");
  }

  public override void Edit(PurchaseOrderRowModel model)
  {
    WindowsManager.OpenWindow(new EditWindow(new PurchaseOrderRowEdit(this, model)),
      "PurchaseOrderRows.PurchaseOrderRowEdit.Title.Label");
  }

  public override void Delete(PurchaseOrderRowModel model)
  {
    // Only shows a confirmation dialog. Removing the row is left to
    // PurchaseOrderRowDeleteViewModel, which gets both this list and the model.
    ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new ConfirmDeletionDialog
    {
      DataContext = new PurchaseOrderRowDeleteViewModel(this, model)
    }));
  }

  /// <summary>
  /// Marks the model as view-only and opens it in a ViewWindow through OpenWindowDialog, inside a
  /// database container for the selected connection string.
  /// </summary>
  public void View(PurchaseOrderRowModel model)
  {
    UserControl userControl = null;
    var TitleLabel = string.Empty;
    model.IsView = true;

    // The container is disposed when OpenWindowDialog returns and the using block exits.
    using (new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
    {
      TitleLabel = "PurchaseOrderRows.PurchaseOrderRowView.Title.Label";
      userControl = new PurchaseOrderRowView(this, model);

      WindowsManager.OpenWindowDialog(new ViewWindow(userControl), Window, TitleLabel);
    }
  }

  public override void ChangePage(Page page)
  {
    BuildListAsync(ModelBuilder, page);
  }

  public override void Filter()
  {
    // Skips filtering when no Paginator exists.
    if (Paginator != null)
    {
      Paginator.QueryBuilder.ResetDefaults();
      // The where expressions come entirely from FilterViewModel; FilterModel is not read here.
      List<System.Linq.Expressions.Expression<Func<PurchaseOrderRow, bool>>> whereExpressions = FilterViewModel.GetWhereExpressions();
      Page page = null;
      IsFiltering=false;
      // Uses the synchronous BuildList with a null page, unlike ChangePage, which uses
      // BuildListAsync.
      BuildList(ModelBuilder, page, whereExpressions);
    }
  }

  public override void Sort(SortableField<PurchaseOrderRow> sortableField)
  {
  }
  /// <summary>
  /// Each time the selection changes, the move commands check again whether they can run.
  /// </summary>
  public override void OnSelectedModelSet()
  {
    ReloadCommands();
  }
}
