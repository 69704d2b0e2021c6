/*
 * Edits a distance transport cost as a grid held in a DataTable: one row per distance, one column
 * per vehicle type description, and each cell holding the matching DistanceTransportCostRow
 * entity. The two axes, ParsedDistances and ParsedVehicleTypes, are read lazily from the entity's
 * undeleted rows, and the add and remove commands change an axis and then call BuildDataTable.
 * Each build first syncs the entity's rows with the axes, deleting rows off the grid and adding
 * zero-cost rows for empty cells. It then fills a new table on a background task. A build that is
 * replaced while still running does not publish its table.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.DistanceTransportCostRows
{
  public class DistanceTransportCostRowsViewModel : BaseViewModel
  {
    private DelegateCommand _addDistanceCommand;
    private DelegateCommand _removeDistanceCommand;
    private DelegateCommand _addVehicleCommand;
    private DelegateCommand _removeVehicleCommand;
    /// <summary>
    /// Undeleted vehicle types keyed by Id, loaded once for the vehicle picker; AddVehicle looks
    /// the chosen type up here.
    /// </summary>
    private Dictionary<int, VehicleType> _vehicleTypesComboItems;
    private ObservableCollection<decimal> _parsedDistances;
    private ObservableCollection<VehicleType> _parsedVechicleTypes;
    private DataTable _dataTable;
    private int? _vehicleTypeId;
    private int? _distance;
    /// <summary>
    /// Token of the build in progress; None means no build is pending, and BuildDataTable resets it
    /// only when its build completes.
    /// </summary>
    private CancellationToken _currentCancellationToken = CancellationToken.None;
    private CancellationTokenSource _cancellationTokenSource;
    private bool _isLoading;
    private bool disposedValue;
    #region > Properties ->
    public DelegateCommand AddDistanceCommand
    {
      get
      {
        if (_addDistanceCommand == null)
        {
          // The parameter is ignored; the command is enabled only while CanAddDistance holds, and
          // it is re-evaluated whenever Distance changes.
          _addDistanceCommand = new DelegateCommand(param => AddDistance(),
                                                    param => CanAddDistance());
        }

        return _addDistanceCommand;
      }
    }

    public DelegateCommand RemoveDistanceCommand
    {
      get
      {
        if (_removeDistanceCommand == null)
        {
          // The command parameter must be a boxed decimal axis value, because the cast unboxes it
          // directly; a boxed value of any other type throws.
          _removeDistanceCommand = new DelegateCommand((param) => RemoveDistance((decimal)param));
        }

        return _removeDistanceCommand;
      }
    }

    public DelegateCommand AddVehicleCommand
    {
      get
      {
        if (_addVehicleCommand == null)
        {
          _addVehicleCommand = new DelegateCommand(param => AddVehicle(),
                                                   param => CanAddVehicle());
        }

        return _addVehicleCommand;
      }
    }

    public DelegateCommand RemoveVehicleCommand
    {
      get
      {
        if (_removeVehicleCommand == null)
        {
          // The command parameter must be a boxed int vehicle type Id.
          _removeVehicleCommand = new DelegateCommand((param) => RemoveVehicle((int)param));
        }

        return _removeVehicleCommand;
      }
    }

    public Dictionary<int, VehicleType> VehicleTypesComboItems
    {
      get
      {
        if (_vehicleTypesComboItems == null)
        {
          // ToDictionary runs the query before the model is disposed at the end of the using
          // block.
          using (var vehicleTypeModel = new VehicleTypeModel())
          {
            var vehicleTypes = vehicleTypeModel.GetEntities(x => !x.IsDeleted);

            _vehicleTypesComboItems =
              vehicleTypes
                .Select(x => new
                             {
                               Key = x.Id,
                               Value = x,
                             }
                )
                .ToDictionary(kv => kv.Key, kv => kv.Value);
          }
        }

        return _vehicleTypesComboItems;
      }
    }

    public DistanceTransportCost DistanceTransportCost { get; set; }

    public ObservableCollection<decimal> ParsedDistances
    {
      get
      {
        if (_parsedDistances == null)
        {
          // Sorted ascending with duplicates dropped, and AddDistance relies on this order for its
          // binary search. Example: undeleted rows at distances 50, 10 and 50 give [10, 50].
          _parsedDistances =
            new ObservableCollection<decimal>(
            DistanceTransportCost.DistanceTransportCostRows
              .Where(x => !x.IsDeleted)
              .Select(x => x.Distance)
              .Distinct()
              .OrderBy(x => x)
            );
        }

        return _parsedDistances;
      }
    }

    public ObservableCollection<VehicleType> ParsedVehicleTypes
    {
      get
      {
        if (_parsedVechicleTypes == null)
        {
          // The Ids are collected in memory first so the database query below can filter on them
          // with Contains. The axis order is whatever the database returns, and added types go at
          // the end.
          var vehicleTypeIds =
            DistanceTransportCost.DistanceTransportCostRows
              .Where(x => !x.IsDeleted)
              .Select(x => x.VehicleTypeId)
              .Distinct()
              .ToList();

          _parsedVechicleTypes =
            new ObservableCollection<VehicleType>(
              DbContext.VehicleTypes.Where(x => vehicleTypeIds.Contains(x.Id))
            );
        }

        return _parsedVechicleTypes;
      }
    }

    public DataTable DataTable
    {
      get => _dataTable;
      set
      {
        _dataTable = value;
        NotifyPropertyChanged();
      }
    }

    public int? VehicleTypeId
    {
      get => _vehicleTypeId;
      set
      {
        _vehicleTypeId = value;
        // Re-evaluates the add command so the button follows the typed value.
        AddVehicleCommand.RaiseCanExecuteChanged();
        NotifyPropertyChanged();
      }
    }

    public int? Distance
    {
      get => _distance;
      set
      {
        _distance = value;
        AddDistanceCommand.RaiseCanExecuteChanged();
        NotifyPropertyChanged();
      }
    }

    public CancellationTokenSource CancellationTokenSource
    {
      get
      {
        if (_cancellationTokenSource == null)
        {
          // A fresh source is created here after a build has disposed and dropped the previous
          // one.
          _cancellationTokenSource = new CancellationTokenSource();
        }

        return _cancellationTokenSource;
      }
      set => _cancellationTokenSource = value;
    }

    public bool IsLoading
    {
      get => _isLoading;
      set
      {
        _isLoading = value;
        NotifyPropertyChanged();
      }
    }
    #endregion

    #region > Constructor ->
    public DistanceTransportCostRowsViewModel(
      DistanceTransportCost distanceTransportCost,
      ErpDatabaseContainer dbContext)
        : base(false)
    {
      DistanceTransportCost = distanceTransportCost;
      DbContext = dbContext;
    }
    #endregion

    #region > Methods ->
    public async Task BuildDataTable()
    {
      // A build that has not finished is cancelled, and its source is disposed and dropped, so the
      // next read of CancellationTokenSource makes a new one. Example: with two edits within 200
      // ms, the first build is still in its delay when the second cancels it, and it returns
      // without touching the table or IsLoading.
      if( _currentCancellationToken != CancellationToken.None )
      {
        CancellationTokenSource.Cancel();
        CancellationTokenSource.Dispose();
        _cancellationTokenSource = null;
      }

      // The new table is filled in a local and only goes into the field at the end, after it is
      // filled. The view is told through the DataTable notification at that point.
      var dataTable = new DataTable();
      var cancellationToken = CancellationTokenSource.Token;
      _currentCancellationToken = cancellationToken;

      // The flag is set through the window's dispatcher so its binding updates on the UI thread;
      // with no window it is left alone.
      if (Window != null)
        Window.Dispatcher.Invoke(() => IsLoading = true);

      // The short wait lets a burst of edits collapse into the last one before any work is done.
      await Task.Delay(200);

      if (cancellationToken.IsCancellationRequested)
        return;

      // The rows are set up on the calling thread, and the task only reads copies of the lists.
      // The token stops the task from starting, and the loop checks it so a replaced build stops.
      _parseSetupAndBuildRows();
      var distances = ParsedDistances.ToList();
      var vehicleTypes = ParsedVehicleTypes.ToList();
      // Taken after the setup step, so it includes the zero-cost rows that step just added.
      var rows = DistanceTransportCost.DistanceTransportCostRows.Where(x => !x.IsDeleted).ToList();
      await Task.Run(
      () =>
      {
        foreach (var distance in distances)
        {
          // Checked once per distance row, so a replaced build stops within one row.
          if (cancellationToken.IsCancellationRequested)
            return;

          var rowContent = new List<object>();

          foreach (var vehicleType in vehicleTypes)
          {
            // Columns are added while the first distance row is built and are typed as the row
            // entity, so each cell holds the entity itself rather than its cost.
            if (!dataTable.Columns.Contains(vehicleType.Description))
            {
              dataTable.Columns.Add(vehicleType.Description, typeof(DistanceTransportCostRow));
            }

            // First finds a row for every pair because the setup step added one for each missing
            // distance and vehicle type.
            rowContent.Add(
              rows
                .Where(x => !x.IsDeleted
                            && x.Distance == distance
                            && x.VehicleTypeId == vehicleType.Id
                )
                .First()
            );
          }

          // Values go in vehicle type order, which matches the order in which the columns were
          // added.
          dataTable.Rows.Add(rowContent.ToArray());
        }
      },
      cancellationToken);

      // A build replaced by a newer one leaves the token, the table and the loading state to it.
      if (cancellationToken.IsCancellationRequested)
        return;

      _currentCancellationToken = CancellationToken.None;
      // The field is set directly and the change is raised inside the dispatcher call, so the view
      // reads the new table on the UI thread at the same moment IsLoading goes false.
      _dataTable = dataTable;
      if (Window != null)
        Window.Dispatcher.Invoke(
          () =>
          {
            IsLoading = false;
            NotifyPropertyChanged(nameof(DataTable));
          }
        );
    }

    /// <summary>
    /// Makes the entity's undeleted rows match the axes: one row for each distance and vehicle type
    /// pair, and no others.
    /// </summary>
    private void _parseSetupAndBuildRows()
    {
      // Remove distance rows and data that are no longer present
      var distanceTransportCostRows =
        DistanceTransportCost.DistanceTransportCostRows
          .Where(
            x => !x.IsDeleted
                 && (!ParsedDistances.Contains(x.Distance)
                     || !ParsedVehicleTypes.Select(y => y.Id).Contains(x.VehicleTypeId)
                 )
          )
          .ToList();

      // The rows are listed first because _removeRow changes the collection being filtered.
      foreach (var distanceTransportCostRow in distanceTransportCostRows)
      {
        _removeRow(distanceTransportCostRow);
      }

      // Creates new firsts rows to represent the menu at time the window was oppened, if possible
      foreach (var vehicleType in ParsedVehicleTypes)
      {
        foreach (var distance in ParsedDistances)
        {
          if (!DistanceTransportCost.DistanceTransportCostRows.Any(
                 x => !x.IsDeleted
                      && x.Distance == distance
                      && x.VehicleTypeId == vehicleType.Id
               )
              )
          {
            // Example: with distances {10, 20} and types {A, B} where only A has rows, rows (10,
            // B) and (20, B) are added with cost zero.
            DistanceTransportCost.DistanceTransportCostRows.Add(
              new DistanceTransportCostRow
              {
                VehicleTypeId = vehicleType.Id,
                Distance = distance,
                Cost = decimal.Zero
              }
            );
          }
        }
      }
    }

    private void _removeRow(DistanceTransportCostRow distanceTransportCostRow)
    {
      DistanceTransportCost.DistanceTransportCostRows.Remove(distanceTransportCostRow);
      // A row the context tracks in any state is also removed from its DbSet, so saving does not
      // keep it; a detached row only leaves the collection.
      if (DbContext.Entry(distanceTransportCostRow).State != EntityState.Detached)
      {
        DbContext.DistanceTransportCostRows.Remove(distanceTransportCostRow);
      }
    }

    private bool CanAddDistance()
    {
      // Null and zero are refused, as is a value already on the axis, so AddDistance never finds
      // an exact match.
      return !Distance.IsNullOrZero()
             && !ParsedDistances.Contains(Distance.Value);
    }

    private async Task AddDistance()
    {
      // Example: with axis [10, 50, 100] and Distance 30, BinarySearch returns ~1, index becomes
      // 1, and the axis becomes [10, 30, 50, 100], so it stays sorted.
      var index =
        ParsedDistances
          .ToList()
          .BinarySearch(Distance.Value);

      if (index < 0)
        index = ~index;

      ParsedDistances.Insert(index, Distance.Value);
      // Clearing the input also disables the command until another value is typed.
      Distance = null;

      await BuildDataTable();
    }

    private async Task RemoveDistance(decimal distance)
    {
      // Only the axis changes here; the build's setup step then removes the entity's rows at that
      // distance.
      ParsedDistances.Remove(distance);
      await BuildDataTable();
    }

    private bool CanAddVehicle()
    {
      return !VehicleTypeId.IsNullOrZero()
             && !ParsedVehicleTypes.Select(x => x.Id).Contains(VehicleTypeId.Value);
    }

    private async Task AddVehicle()
    {
      // Update source list
      var vehicleType = VehicleTypesComboItems.Where(x => x.Key == VehicleTypeId.Value)
                                              .Select(x => x.Value)
                                              .First();

      ParsedVehicleTypes.Add(vehicleType);
      VehicleTypeId = null;

      await BuildDataTable();
    }

    private async Task RemoveVehicle(int vehicleTypeId)
    {
      // Update source list
      var vehicleType = ParsedVehicleTypes.Where(x => x.Id == vehicleTypeId)
                                          .First();

      // The next build's setup step removes this type's rows from the entity.
      ParsedVehicleTypes.Remove(vehicleType);

      await BuildDataTable();
    }
    #endregion

    #region > Dispose ->
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      if (!disposedValue)
      {
        if (disposing)
        {
          // DataTable is still null until a build has finished.
          DataTable?.Dispose();

          // Cleared directly, so no property change is raised during disposal.
          _dataTable = null;

          _addDistanceCommand = null;
          _removeDistanceCommand = null;

          _addVehicleCommand = null;
          _addDistanceCommand = null;
        }
        disposedValue = true;
      }
    }
    #endregion
  }
}
