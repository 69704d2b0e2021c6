/*
 * Manages the editable list of production rows on a roll-cut order and opens the related sales-row
 * dialogs. Each production row is wrapped in a model that is paired with a sales row. Add and
 * Delete keep three collections in step: the order's SalesOrderRows, the father collection of
 * entities, and the list of item view models. Item view models get RollCutValueCallbackAction,
 * which rebuilds the preview Image from the rows' roll-cut values. The deliveries dialog runs a
 * closing handler that validates the sales row and checks tolerances before it lets the window
 * close.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows;
using ERP.Core.ViewModels.Deliveries;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using FluentValidation;
using FluentValidation.Results;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace ERP.Core.ViewModels.RollCutProductionOrderRows;

/// <summary>
/// List view model for the roll-cut rows of one order; it shares the order's DbContext with the row
/// models and their item view models.
/// </summary>
public class RollCutProductionOrderRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<RollCutProductionOrderRowModel, ProductionOrderRow>
{
    #region Properties

    /// <summary>
    /// The order the rows belong to; Add, Delete and ModelBuilder read its entity and its
    /// SalesOrderRows.
    /// </summary>
    public RollCutOrderModel RollCutOrderModel { get; set; }

    private ObservableCollection<RollCutProductionOrderRowCollectionItemViewModel> _rollCutProductionOrderRowCollectionItemViewModels;
    /// <summary>
    /// Built once, on first read, from the father collection rows that pass the base Predicate,
    /// sorted by RowNumber; it is not rebuilt later, so Add and Delete also add and remove items
    /// here by hand.
    /// </summary>
    public ObservableCollection<RollCutProductionOrderRowCollectionItemViewModel> RollCutProductionOrderRowCollectionItemViewModels
    {
        get
        {
            if (_rollCutProductionOrderRowCollectionItemViewModels == null)
                _rollCutProductionOrderRowCollectionItemViewModels = new ObservableCollection<RollCutProductionOrderRowCollectionItemViewModel>(FatherCollection.Where(Predicate).OrderBy(x => x.RowNumber).Select(child => CollectionItemViewModelBuilder(child)));
            return _rollCutProductionOrderRowCollectionItemViewModels;
        }
    }

    private Dictionary<int, string> _measureUnitComboItems;
    /// <summary>
    /// Loaded once from the measure units that are not deleted and are marked available on sheets
    /// orders. The key is the unit Id and the value is its Code, with a null Code shown as "".
    /// </summary>
    public Dictionary<int, string> MeasureUnitComboItems
    {
        get
        {
            if (_measureUnitComboItems == null)
                using (MeasureUnitModel measureUnitModel = new MeasureUnitModel())
                    _measureUnitComboItems = measureUnitModel.GetEntities(predicate: x => !x.IsDeleted && x.IsAvailableOnSheetsOrders)
                                                             .Select(x => new
                                                             {
                                                                 Key = x.Id,
                                                                 Value = x.Code ?? ""
                                                             }).ToDictionary(x => x.Key, x => x.Value);
            return _measureUnitComboItems;
        }
    }

    private DelegateCommand _deleteCommand;
    /// <summary>
    /// The command parameter is cast to an item view model, so both Delete and CanDelete receive
    /// the row item the view bound to the command.
    /// </summary>
    public DelegateCommand DeleteCommand
    {
        get
        {
            if (_deleteCommand == null)
                _deleteCommand = new DelegateCommand(param => Delete(param as RollCutProductionOrderRowCollectionItemViewModel), param => CanDelete(param as RollCutProductionOrderRowCollectionItemViewModel));
            return _deleteCommand;
        }
    }

    private DelegateCommand _openSalesConditionsCommand;
    /// <summary>
    /// The parameter is passed on unchanged; OpenSalesConditions reads it as a
    /// RollCutProductionOrderRowModel.
    /// </summary>
    public DelegateCommand OpenSalesConditionsCommand
    {
        get
        {
            if (_openSalesConditionsCommand == null)
                _openSalesConditionsCommand = new DelegateCommand(param => OpenSalesConditions(param));
            return _openSalesConditionsCommand;
        }
    }

    private DelegateCommand _openDeliveriesCommand;
    /// <summary>
    /// The parameter is passed on unchanged; OpenDeliveries reads it as a
    /// RollCutProductionOrderRowModel.
    /// </summary>
    public DelegateCommand OpenDeliveriesCommand
    {
        get
        {
            if (_openDeliveriesCommand == null)
                _openDeliveriesCommand = new DelegateCommand(param => OpenDeliveries(param));
            return _openDeliveriesCommand;
        }
    }

    private DelegateCommand _rowOpenNotesCommand;
    /// <summary>
    /// Execution and availability both depend on whether the parameter is a ProductionOrderRow or a
    /// SalesOrderRow entity.
    /// </summary>
    public DelegateCommand RowOpenNotesCommand
    {
        get
        {
            if (_rowOpenNotesCommand == null)
                _rowOpenNotesCommand = new DelegateCommand(param => RowOpenNotes(param), param => CanRowOpenNotes(param));
            return _rowOpenNotesCommand;
        }
    }

    private BitmapImage _image;

    /// <summary>
    /// Preview bitmap of the roll cuts, set by RollCutValueCallbackAction; the setter raises a
    /// change notification so the bound view redraws.
    /// </summary>
    public BitmapImage Image
    {
        get { return _image; }
        set
        {
            _image = value;
            NotifyPropertyChanged();
        }
    }
    #endregion

    #region Constructors / Destructor
    /// <summary>
    /// The order model passed in is kept in RollCutOrderModel; the father collection and context go
    /// to the base class.
    /// </summary>
    public RollCutProductionOrderRowsInnerEditableListViewModel(ObservableCollection<ProductionOrderRow> fatherCollection,
                                                           ErpDatabaseContainer dbContext,
                                                           RollCutOrderModel sheetsOrderModel) : base(fatherCollection, dbContext)
    {
        RollCutOrderModel = sheetsOrderModel;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Adding a row is never blocked for this list.
    /// </summary>
    public override bool CanAdd(object param)
    {
        return true;
    }

    /// <summary>
    /// Rebuilds the preview from every row, taken in RowNumber order, adding one value per unit of
    /// the row's Quantity. For example, row 1 with Quantity 2 and value 300.4, followed by row 2
    /// with Quantity 1 and value 150.6, gives [300, 300, 151]. A row whose Quantity is 0 adds
    /// nothing. Item view models receive this method as their callback.
    /// </summary>
    public async Task RollCutValueCallbackAction()
    {
        // A separate context opened on the selected connection string is used for the value
        // lookups instead of the list's shared DbContext.
        using (var dbContext = new Database.ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
            var values = new List<int>();

            foreach (var rollCutProductionOrderRowModel in RollCutProductionOrderRowCollectionItemViewModels.OrderBy(x => x.Model.Entity.RowNumber))
            {
                // GetRollCutValue is awaited again for each unit, so a row with Quantity n costs n
                // lookups.
                for (int i = 0; i < rollCutProductionOrderRowModel.Model.Quantity; i++)
                {
                    decimal rollCutValue = await rollCutProductionOrderRowModel.Model.GetRollCutValue(dbContext);
                    // Convert.ToInt32 rounds to the nearest integer, and an exact half goes to the
                    // even number (300.5 becomes 300, 301.5 becomes 302).
                    values.Add(Convert.ToInt32(rollCutValue));
                }
            }
            Image = RollCutPreviewer.GetBitmap(values);
            NotifyPropertyChanged(nameof(Image));
        }
    }
    /// <summary>
    /// Creates the row through ModelBuilder, which sets up the paired sales row. That sales row
    /// goes into the order, the entity into the father collection, and a new item into the visible
    /// list; Delete reverses all three.
    /// </summary>
    public override void Add(object param)
    {
        var model = ModelBuilder(new ProductionOrderRow());
        RollCutOrderModel.Entity.SalesOrderRows.Add(model.SalesOrderRow);
        FatherCollection.Add(model.Entity);
        RollCutProductionOrderRowCollectionItemViewModels.Add(CollectionItemViewModelBuilder(model));
    }

    /// <summary>
    /// A new row can always be deleted. Because &amp;&amp; binds tighter than ||, a stored row can
    /// be deleted only when HasNoRoutingStatus returns true and CanViewPallets returns false for
    /// its Id.
    /// </summary>
    public bool CanDelete(RollCutProductionOrderRowCollectionItemViewModel rollCutProductionOrderRowCollectionItemViewModel)
    {
        return rollCutProductionOrderRowCollectionItemViewModel.Model.Entity.IsNew || OrderModel.HasNoRoutingStatus(rollCutProductionOrderRowCollectionItemViewModel.Model.Entity) && !OrderRowsView.OrderWindowActionsViewModel.CanViewPallets(rollCutProductionOrderRowCollectionItemViewModel.Model.Entity.Id);
    }

    /// <summary>
    /// Remove detaches rows still in the Added state, so they are not inserted on save, and marks
    /// stored rows for deletion. The sales row is also taken out of the order so it is not saved as
    /// an orphan.
    /// </summary>
    public override void Delete(RollCutProductionOrderRowModel rollCutProductionOrderRowModel)
    {
        //Remove from the context if the entity is tracked
        if (DbContext.Entry(rollCutProductionOrderRowModel.Entity).State != EntityState.Detached)
            DbContext.ProductionOrderRows.Remove(rollCutProductionOrderRowModel.Entity);
        //Remove from the context if the entity is tracked
        if (DbContext.Entry(rollCutProductionOrderRowModel.SalesOrderRow).State != EntityState.Detached)
            DbContext.SalesOrderRows.Remove(rollCutProductionOrderRowModel.SalesOrderRow);
        // Runs whether or not the sales row was tracked, so an unsaved row also leaves the order's
        // collection.
        RollCutOrderModel.Entity.SalesOrderRows.Remove(rollCutProductionOrderRowModel.SalesOrderRow);
        FatherCollection.Remove(rollCutProductionOrderRowModel.Entity);
    }

    /// <summary>
    /// Removes the row's data through the model overload first, then drops the item from the
    /// visible list, which Delete(model) does not touch.
    /// </summary>
    public void Delete(RollCutProductionOrderRowCollectionItemViewModel rollCutProductionOrderRowCollectionItemViewModel)
    {
        Delete(rollCutProductionOrderRowCollectionItemViewModel.Model);
        RollCutProductionOrderRowCollectionItemViewModels.Remove(rollCutProductionOrderRowCollectionItemViewModel);
    }

    public override void Edit(RollCutProductionOrderRowModel model)
    {
    }

    /// <summary>
    /// Wraps an existing model in an item view model; Add uses this overload. The item shares the
    /// window, DbContext, order entity and view mode, and gets RollCutValueCallbackAction so that
    /// edits can refresh the preview.
    /// </summary>
    public RollCutProductionOrderRowCollectionItemViewModel CollectionItemViewModelBuilder(RollCutProductionOrderRowModel model)
    {
        return new RollCutProductionOrderRowCollectionItemViewModel(model: model,
                                                                   window: Window,
                                                                   dbContext: DbContext,
                                                                   rollCutOrder: RollCutOrderModel.Entity,
                                                                   isOpenedInView: IsOpenedInView,
                                                                   RollCutValueCallbackAction);
    }

    /// <summary>
    /// Same as the model overload, but first builds the model from the entity with ModelBuilder;
    /// the lazy list uses this overload.
    /// </summary>
    public RollCutProductionOrderRowCollectionItemViewModel CollectionItemViewModelBuilder(ProductionOrderRow entity)
    {
        return new RollCutProductionOrderRowCollectionItemViewModel(model: ModelBuilder(entity),
                                                                   window: Window,
                                                                   dbContext: DbContext,
                                                                   rollCutOrder: RollCutOrderModel.Entity,
                                                                   isOpenedInView: IsOpenedInView,
                                                                    RollCutValueCallbackAction);
    }

    /// <summary>
    /// A row whose IsNew holds is initialized against the order with today's date. For any other
    /// row, SetOrGetSalesOrderRow is called so the model gets its paired sales row from the context
    /// and the order.
    /// </summary>
    public override RollCutProductionOrderRowModel ModelBuilder(ProductionOrderRow entity)
    {
        var result = new RollCutProductionOrderRowModel(entity);

        if (entity.IsNew)
            result.Initialize(RollCutOrderModel, DateTime.Today, DbContext);
        else
            result.SetOrGetSalesOrderRow(DbContext, rollCutOrderModel: RollCutOrderModel);

        return result;
    }


    /// <summary>
    /// Shows the deliveries editor for the row's paired sales row in a maximized dialog. The using
    /// block disposes the sales row model when the method leaves it.
    /// </summary>
    private void OpenDeliveries(object param)
    {
        var rollCutProductionOrderRowModel = param as RollCutProductionOrderRowModel;

        using (var salesOrderRowModel = new SalesOrderRowModel(rollCutProductionOrderRowModel.SalesOrderRow))
        {
            var control = new UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows.Deliveries();
            var salesOrderRowViewModel = new SalesOrderRowCollectionItemViewModel(salesOrderRowModel, Window, DbContext, null, false, false);
            // The deliveries list takes its customer and date from the order, not from the sales
            // row.
            salesOrderRowViewModel.DeliveriesInnerEditableListViewModel.CustomerId = RollCutOrderModel.Entity.CustomerId;
            salesOrderRowViewModel.DeliveriesInnerEditableListViewModel.Date = RollCutOrderModel.Entity.Date;
            control.DataContext = salesOrderRowViewModel;

            var childWindow = new Child(control)
            {
                SizeToContent = SizeToContent.Manual,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            };
            
            // OnWindowOpened runs before the dialog opens, and OnWindowClosed runs in the close
            // callback, so the two calls pair up around the dialog's lifetime.
            salesOrderRowViewModel.DeliveriesInnerEditableListViewModel.OnWindowOpened();
            WindowsManager.OpenWindowDialog(
                childWindow,
                Window,
                Properties.Resources.Views_MainWindow_Menu_Items_Deliveries_Text ?? "",
                () =>
                {
                    salesOrderRowViewModel.DeliveriesInnerEditableListViewModel.OnWindowClosed();
                }
                , OnDeliveriesWindowClosing);
        }
    }

    /// <summary>
    /// Decides whether the deliveries window may close. The handler is async void, so the window
    /// reads e.Cancel as soon as the first await yields. For that reason every branch that awaits
    /// sets e.Cancel to true before awaiting, and closes the window itself later if closing is
    /// allowed.
    /// </summary>
    private static async void OnDeliveriesWindowClosing(object sender, CancelEventArgs e)
    {
        // The handler reads the item view model from the window's DataContext.
        var window = sender as Child;
        var salesOrderRowCollectionItemViewModel = window.DataContext as SalesOrderRowCollectionItemViewModel;
        string errors = String.Empty;
        // Blocking errors come first; each ValidationFailure is turned into its message text and
        // joined with new lines, so failures "A" and "B" give "A", a new line, then "B".
        ValidationResult result = salesOrderRowCollectionItemViewModel.Model.SalesOrderRowDeliveryValidator.Validate(salesOrderRowCollectionItemViewModel.Model);
        if (result != null && result.Errors.Any())
        {
            e.Cancel = true;
            foreach (var failure in result.Errors)
            {
                if (!String.IsNullOrEmpty(errors))
                    errors += Environment.NewLine;
                errors += failure;
            }
        }

        // When blocking errors exist, the user sees them with only an OK button and the window
        // stays open; no warnings are checked.
        if (!String.IsNullOrEmpty(errors))
        {
            var mySettings = new MetroDialogSettings();
            MessageDialogResult mSD = await DialogManager.ShowMessageAsync(window,
                                                                        App.Resources.GetByKey("Default.Actions.Warning.Confirm.Text"),
                                                                        errors,
                                                                        MessageDialogStyle.Affirmative,
                                                                        mySettings);
            return;
        }

        // Non-blocking warnings are collected into the same text; they only cancel the close until
        // the user confirms.
        result = salesOrderRowCollectionItemViewModel.Model.SalesOrderRowDeliveryWarningValidator.Validate(salesOrderRowCollectionItemViewModel.Model);
        if (result != null && result.Errors.Any())
        {
            e.Cancel = true;
            foreach (var failure in result.Errors)
            {
                if (!String.IsNullOrEmpty(errors))
                    errors += Environment.NewLine;
                errors += failure;
            }
        }

        // When tolerance can be checked, the close is cancelled at once, because the checks below
        // are awaited and a later change to e.Cancel would come too late.
        if (ToleranceHelper.CanCheckSalesOrderRowDeliveries(salesOrderRowCollectionItemViewModel.Model.Entity))
        {
            e.Cancel = true;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var hasProductionOrderRowToleranceWarning = await ToleranceHelper.HasProductionOrderRowToleranceWarning(salesOrderRowCollectionItemViewModel.Model.Entity,
                                                                                                                    salesOrderRowCollectionItemViewModel.Model.Entity.Quantity,
                                                                                                                    dbContext);

                if (hasProductionOrderRowToleranceWarning)
                {
                    e.Cancel = true;

                    // A null produced amount counts as 0 when the tolerance percentages are
                    // computed.
                    decimal? produced = await ToleranceHelper.GetProductionOrderRowProduced(salesOrderRowCollectionItemViewModel.Model.Entity,
                                                                                      dbContext);

                    var tolerance = ToleranceHelper.GetSalesOrderRowToleranceWarning(salesOrderRowCollectionItemViewModel.Model.Entity,
                                                                                     produced ?? 0,
                                                                                     dbContext);

                    // Adds the produced-out-of-tolerance label and the allowed and current
                    // percentages, each formatted with two decimals (5 becomes "5.00" in an
                    // invariant-style culture).
                    errors += Environment.NewLine +
                              Properties.Resources.Entities_Delivery_Properties_ProductedOutTolerance_Label + ". " +
                              String.Format(Properties.Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label,
                                            tolerance.TolerancePercentage.ToString("N2"),
                                            tolerance.CurrentPercentage.ToString("N2"));
                }

                // A second check compares the quantity scheduled to be sent with the tolerance,
                // and adds its own planned-out-of-tolerance message.
                decimal scheduled = await ToleranceHelper.GetSalesOrderRowScheduledToSend(salesOrderRowCollectionItemViewModel.Model.Entity,
                                                                                    dbContext);
                if (ToleranceHelper.HasSalesOrderRowToleranceWarning(salesOrderRowCollectionItemViewModel.Model.Entity,
                                                                     scheduled,
                                                                     dbContext))
                {
                    e.Cancel = true;

                    var tolerance = ToleranceHelper.GetSalesOrderRowToleranceWarning(salesOrderRowCollectionItemViewModel.Model.Entity,
                                                                                     scheduled,
                                                                                     dbContext);
                    errors += Environment.NewLine +
                              Properties.Resources.Entities_Delivery_Properties_PlannedOutTolerance_Label + ". " +
                              String.Format(Properties.Resources.Entities_Delivery_Properties_PermittedToleranceWarning_Label,
                                            tolerance.TolerancePercentage.ToString("N2"),
                                            tolerance.CurrentPercentage.ToString("N2"));
                }
            }
        }

        // If any warnings were gathered, the user chooses Yes or No. Yes closes the window and No
        // keeps it open.
        if (!String.IsNullOrEmpty(errors))
        {
            MetroDialogSettings metroDialogSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text")
            };
            MessageDialogResult result1 = await DialogManager.ShowMessageAsync(window,
                                                       App.Resources.GetByKey("Default.Messages.WarningContinue.Label"),
                                                       errors,
                                                       MessageDialogStyle.AffirmativeAndNegative,
                                                       metroDialogSettings);

            if (result1 == MessageDialogResult.Affirmative)
            {
                // The handler detaches itself before Close, so the programmatic close does not run
                // these checks again.
                window.Closing -= OnDeliveriesWindowClosing;
                window.Close();
            }
        }
        else if (e.Cancel)
        {
            window.Closing -= OnDeliveriesWindowClosing;
            window.Close();
        }
    }

    /// <summary>
    /// Shows the sales conditions editor for the row's paired sales row in a normal-size dialog
    /// without the maximize button.
    /// </summary>
    private void OpenSalesConditions(object param)
    {
        var rollCutProductionOrderRowModel = param as RollCutProductionOrderRowModel;

        using (var salesOrderRowModel = new SalesOrderRowModel(rollCutProductionOrderRowModel.SalesOrderRow))
        {
            var control = new SalesConditions();
            var salesOrderRowViewModel = new SalesOrderRowCollectionItemViewModel(salesOrderRowModel, Window, DbContext, null, false, false);
            control.DataContext = salesOrderRowViewModel;

            var childWindow = new Child(control)
            {
                ShowMaxRestoreButton = false,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Normal
            };

            WindowsManager.OpenWindowDialog(childWindow, Window, Properties.Resources.Entities_SalesOrderRow_Properties_SalesConditions_Label, () =>
            {
                // After the dialog closes, the measure unit chosen on the sales row is copied back
                // to the production row. A change is raised for ParsedPriceDecimalsNumber so bound
                // price displays refresh.
                rollCutProductionOrderRowModel.MeasureUnitId = rollCutProductionOrderRowModel.SalesOrderRow.MeasureUnitId;
                rollCutProductionOrderRowModel.NotifyPropertyChanged("ParsedPriceDecimalsNumber");
            });
        }
    }
    /// <summary>
    /// Accepts either a ProductionOrderRow or a SalesOrderRow entity and asks a short-lived model
    /// of that type whether it supports notes. Any other parameter, including null, gives false.
    /// </summary>
    public bool CanRowOpenNotes(object param)
    {
        bool areNotesSupported;
        if (param is ProductionOrderRow productionOrderRow)
        {
            using (ProductionOrderRowModel productionOrderRowModel = new ProductionOrderRowModel(productionOrderRow))
                areNotesSupported = productionOrderRowModel.AreNotesSupported;
        }
        else
        {
            if (!(param is Database.SalesOrderRow salesOrderRow))
                return false;
            using (SalesOrderRowModel salesOrderRowModel = new SalesOrderRowModel(salesOrderRow))
                areNotesSupported = salesOrderRowModel.AreNotesSupported;
        }
        return areNotesSupported;
    }

    /// <summary>
    /// Opens the notes dialog for whichever of the two entity types the parameter is. The two
    /// checks are separate ifs, but a parameter can match at most one of the types, so at most one
    /// dialog opens.
    /// </summary>
    public void RowOpenNotes(object param)
    {
        if (param is ProductionOrderRow productionOrderRow)
        {
            using (ProductionOrderRowModel productionOrderRowModel = new ProductionOrderRowModel(productionOrderRow))
            {
                // The notes view model works on the NoteUsages and Notes sets of the shared
                // DbContext, so note changes are saved along with the order.
                ERP.Core.UserControls.ApplicationFunctionalities.ViewModels.NotesViewModel<ProductionOrderRow, ProductionOrderRowModel> control = new ERP.Core.UserControls.ApplicationFunctionalities.ViewModels.NotesViewModel<ProductionOrderRow, ProductionOrderRowModel>(DbContext.NoteUsages, DbContext.Notes, productionOrderRowModel);
                NotesWindow notesWindow = new NotesWindow(control);
                WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
            }
        }
        if (param is Database.SalesOrderRow salesOrderRow)
        {
            using (SalesOrderRowModel salesOrderRowModel = new SalesOrderRowModel(salesOrderRow))
            {
                ERP.Core.UserControls.ApplicationFunctionalities.ViewModels.NotesViewModel<Database.SalesOrderRow, SalesOrderRowModel> control = new ERP.Core.UserControls.ApplicationFunctionalities.ViewModels.NotesViewModel<Database.SalesOrderRow, SalesOrderRowModel>(DbContext.NoteUsages, DbContext.Notes, salesOrderRowModel);
                NotesWindow notesWindow = new NotesWindow(control);
                WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
            }
        }
    }
    #endregion

    #region IDisposable Support

    private bool disposedValue = false;

    /// <summary>
    /// The base class is disposed first; the local flag only records that disposal has happened.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposedValue)
            disposedValue = true;
    }
    #endregion
}
