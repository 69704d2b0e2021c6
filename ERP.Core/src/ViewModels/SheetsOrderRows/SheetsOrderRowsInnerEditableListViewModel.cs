/*
 * Keeps the production order rows of one sheets order and a single detail panel that shows either
 * an add or an edit control for one row. ModelsList is rebuilt from the parent collection on every
 * read, filtered by Predicate and sorted by RowNumber. Selecting a model opens an edit control for
 * that row's entity id, and clearing the selection closes the panel. Each change of CurrentContent
 * disposes the view model behind the previous add or edit control, passes the window to the new
 * one, calls the risk-refresh callback and raises notifications for the panel and the header flag.
 * Row notes open in a modal dialog whose callback saves the shared database context.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaSheetsOrderRows;
using ERP.Database;
using Humanizer;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.SheetsOrderRows
{
  public class SheetsOrderRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<DynaSheetsOrderRowModel, ProductionOrderRow>
  {
    private DelegateCommand _rowOpenNotesCommand;
    private UserControl _currentContent;

    private DynaSheetsOrderRowModel _selectedModel;

    /// <summary>
    /// Created once on first access. Both execute and can-execute receive the row given as the
    /// command parameter, and OnValidationTickElapsed asks for can-execute to be checked again on
    /// each tick.
    /// </summary>
    public DelegateCommand RowOpenNotesCommand => _rowOpenNotesCommand ??= new DelegateCommand(param => RowOpenNotes(param), param => CanRowOpenNotes(param));
    public UserControl CurrentContent
    {
      get => _currentContent;
      set
      {
        // Only the view model behind the outgoing control is disposed, and only when it is the add
        // or the edit type.
        if (_currentContent != null)
        {
          // Para evitar memory leaks
          // Controlamos que el usuario control no es nulo y que es de algún tipo de los DynaDocumentRowsViewModel
          if (_currentContent.DataContext is SheetsOrderRowAddViewModel) (_currentContent.DataContext as SheetsOrderRowAddViewModel).Dispose();
          if (_currentContent.DataContext is SheetsOrderRowEditViewModel) (_currentContent.DataContext as SheetsOrderRowEditViewModel).Dispose();
        }
        _currentContent = value;
        // The incoming control's DataContext has to derive from Base.BaseViewModel so it can
        // receive the window.
        if (_currentContent != null) (_currentContent.DataContext as Base.BaseViewModel).Window = Window;
        _refreshCustomerRisk?.Invoke();
        NotifyPropertyChanged("CurrentContent");
        // CanEditHeader reads CurrentContent, so it is notified together with it.
        NotifyPropertyChanged("CanEditHeader");
      }
    }

    /// <summary>
    /// With one row present this is false even when the panel is closed, and with no rows it is
    /// false while an add or edit panel is open.
    /// </summary>
    public bool CanEditHeader => ModelsList.Count == 0 && CurrentContent == null;

    public DynaSheetsOrderRowModel CurrentSheetsOrderRowModel
    {
      get
      {
        if (CurrentContent != null)
        {
          // Returns the model of whichever add or edit view model backs the open panel, or null
          // when the panel is closed or backed by another type.
          if (CurrentContent.DataContext is SheetsOrderRowAddViewModel) return (CurrentContent.DataContext as SheetsOrderRowAddViewModel).Model;
          if (CurrentContent.DataContext is SheetsOrderRowEditViewModel) return (CurrentContent.DataContext as SheetsOrderRowEditViewModel).Model;
        }
        return null;
      }
    }
    public DynaSheetsOrderRowModel SelectedModel
    {
      get
      {
        return _selectedModel;
      }
      set
      {
        _selectedModel = value;
        if (_selectedModel != null)
        {
          // This builds a new edit control from the entity id, and the CurrentContent setter then
          // disposes the previous panel's view model.
          SetEdit(value.Entity.Id);
        }
        else
        {
          CurrentContent = null;
        }
        NotifyPropertyChanged("SelectedModel");
      }
    }
    private DynaSheetsOrderModel _sheetsOrderModel;
    public DynaSheetsOrderModel SheetsOrderModel
    {
      get => _sheetsOrderModel;
      set
      {
        _sheetsOrderModel = value;
        NotifyPropertyChanged("SheetsOrderModel");
      }
    }
    public ObservableCollection<DynaSheetsOrderRowModel> ModelsList
    {
      get
      {
        // Each read creates a new collection and new wrapper models through ModelBuilder, so two
        // reads never return the same instances. Edits to FatherCollection appear on the next
        // read, and rows with equal RowNumber keep their source order.
        return new ObservableCollection<DynaSheetsOrderRowModel>(FatherCollection.Where(Predicate).OrderBy(x => x.RowNumber).Select(child => ModelBuilder(child)));
      }
    }
    public bool IsView { get; set; } = false;
    private Action _refreshCustomerRisk { get; set; }
    public Action UpdateHasSaved { get; set; }
    /// <summary>
    /// fatherCollection and dbContext go to the base class. refreshCustomerRisk is passed on to
    /// every add and edit control built here. UpdateHasSaved is not set here, but SetEdit and Add
    /// call it, so it must be assigned first.
    /// </summary>
    public SheetsOrderRowsInnerEditableListViewModel(ObservableCollection<ProductionOrderRow> fatherCollection, ErpDatabaseContainer dbContext, DynaSheetsOrderModel sheetsOrderModel, Action refreshCustomerRisk = null, bool isView = false) : base(fatherCollection, dbContext)
    {
      SheetsOrderModel = sheetsOrderModel;
      IsView = isView;
      _refreshCustomerRisk = refreshCustomerRisk;
    }
    /// <summary>
    /// A control supplied by the caller is shown as it is; without one, a new add control wraps an
    /// empty ProductionOrderRow.
    /// </summary>
    public void SetAdd(UserControl content = null)
    {
      if (content != null)
      {
        CurrentContent = content;
      }
      else
      {
        CurrentContent = new SheetsOrderRowAdd(this, new DynaSheetsOrderRowModel(new ProductionOrderRow()), SheetsOrderModel, _refreshCustomerRisk);
      }
    }
    public void SetEdit(int sheetsOrderRowId)
    {
      CurrentContent = new SheetsOrderRowEdit(this, sheetsOrderRowId, SheetsOrderModel, _refreshCustomerRisk, IsView);
      UpdateHasSaved();
    }

    /// <summary>
    /// Adding is blocked while the header model has errors or the list is view-only.
    /// </summary>
    public override bool CanAdd(object param) => !SheetsOrderModel.HasErrors && !IsView;

    public override void Add(object param)
    {
      SetAdd(null);
      UpdateHasSaved();
    }
    /// <summary>
    /// Each branch builds a temporary model that is disposed at the end of its block, only to read
    /// AreNotesSupported. Any other parameter, null included, gives false.
    /// </summary>
    public bool CanRowOpenNotes(object param)
    {
      if (param is ProductionOrderRow)
      {
        using var row = new Models.ProductionOrderRowModel(param as ProductionOrderRow);
        return row.AreNotesSupported;
      }
      else if (param is ERP.Database.SalesOrderRow)
      {
        using var row = new Models.SalesOrderRowModel(param as ERP.Database.SalesOrderRow);
        return row.AreNotesSupported;
      }
      else
      {
        return false;
      }
    }

    /// <summary>
    /// The two type checks cannot both match, and a null parameter opens nothing. Note changes are
    /// saved through the shared DbContext in the dialog callback.
    /// </summary>
    public void RowOpenNotes(object param)
    {
      // Miramos si la nueva fila seleccionada es de tipo ProductionOrderRow
      if (param is ProductionOrderRow)
      {
        using var row = new Models.ProductionOrderRowModel(param as ProductionOrderRow);
        var viewModel = new NotesViewModel<ProductionOrderRow, Models.ProductionOrderRowModel>(DbContext.NoteUsages, DbContext.Notes, row, IsView);
        var view = new NotesWindow(viewModel);
        WindowsManager.OpenWindowDialog(view, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"),
          () =>
          {
            DbContext.SaveChanges();
          }
        );
      }
      // Miramos si la nueva fila seleccionada es de tipo SalesOrderRow
      if (param is ERP.Database.SalesOrderRow)
      {
        using var salesOrderRow = new Models.SalesOrderRowModel(param as ERP.Database.SalesOrderRow);
        var viewModel = new NotesViewModel<ERP.Database.SalesOrderRow, Models.SalesOrderRowModel>(DbContext.NoteUsages, DbContext.Notes, salesOrderRow, IsView);
        var view = new NotesWindow(viewModel);
        WindowsManager.OpenWindowDialog(view, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"),
          () =>
          {
            DbContext.SaveChanges();
          }
        );
      }
    }
    /// <summary>
    /// Command availability is refreshed before the base tick work runs.
    /// </summary>
    public override System.Threading.Tasks.Task OnValidationTickElapsed()
    {
      RowOpenNotesCommand.RaiseCanExecuteChanged();
      return base.OnValidationTickElapsed();
    }

    public override void Delete(DynaSheetsOrderRowModel model)
    {

    }

    public override void Edit(DynaSheetsOrderRowModel model)
    {

    }
    public override DynaSheetsOrderRowModel ModelBuilder(ProductionOrderRow entity)
    {
      return new DynaSheetsOrderRowModel(entity);
    }
    #region IDisposable Support
    private bool disposedValue = false; // Para detectar llamadas redundantes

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
