/*
 * Wraps a Trip entity for binding and reporting. Setters write through to Entity and raise change
 * notifications. Many read-only properties open a fresh ErpDatabaseContainer on each read to query
 * trip rows, carriers and product transactions, so repeated reads hit the database again; only a
 * few lookups are cached in fields. Cost figures form a chain: CalculatedCost may compute a cost
 * and store its extra part in CalculatedExtraCost, so totals read CalculatedCost first. Static
 * Build methods create trips numbered from the Trips counter. Save numbers placeholder trips,
 * normalizes row sequences and writes sync log entries, and Delete soft-deletes the trip and what
 * hangs from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq.Expressions;
using ERP.Core.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.DynaEstimates;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using ERP.Core.Helpers;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using Infralution.Localization.Wpf;

namespace ERP.Core.Models
{
    public class TripModel : BaseModel<Trip, IGenericTable<ITableField>>
    {
        #region Constants

        /// <summary>
        /// Each status id is read from AppSettings on every access rather than captured once. The
        /// constructor gives new trips EditingStatusId, and Build gives its trips
        /// ScheduledStatusId.
        /// </summary>
        public static int EditingStatusId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Editing"); }
        }

        public static int ScheduledStatusId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Scheduled"); }
        }

        public static int PickingStatusId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Picking"); }
        }

        public static int ClosedStatusId
        {
            get { return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TripStatus:Closed"); }
        }

        #endregion

        /// <summary>
        /// Hides the base DefaultIncludes with string Include paths for the status combo item and
        /// the trip rows' deposit, destination, delivery chain and pallets. GetEntity and
        /// GetEntities apply any paths passed to them one by one. TripStatusTranslated needs the
        /// StatusIdComboBoxItem path loaded to return a name.
        /// </summary>
        public static new List<string> DefaultIncludes
        {
            get
            {
                return new List<string>
                {
                    "StatusIdComboBoxItem",
                    "TripRows.Deposit",
                    "TripRows.Destination",
                    "TripRows.Delivery.DeliveryMode",
                    "TripRows.Delivery.Product",
                    "TripRows.Delivery.SalesOrderRow.Order",
                    "TripRows.Delivery.SalesOrderRow.Product.ProductGroup",
                    "TripRows.Delivery.ProductionOrderRow.Order",
                    "TripRows.Delivery.ProductionOrderRow.Product.ProductGroup",
                    "TripRows.TripRowPallets.Pallet"
                };
            }
        }

        /// <summary>
        /// Placeholder number for unsaved trips: seven '#' characters followed by the current
        /// session's UserId, or 0 with no session; user 42 gives "#######42". Save recomputes this
        /// value when it runs, so the placeholder is replaced only when the saving session has the
        /// same UserId as the one that built it.
        /// </summary>
        public static string EmptyDocumentNumber => "#######" + (SessionHandler.CurrentSession?.UserId ?? 0).ToString();

        public string PrintedBy => AuthenticationHelper.PrintedByName;

        #region Properties

        /// <summary>
        /// Builds a new TableModel on every read; the 'as' cast hands it null when Table is not a
        /// Table instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        #region TransportDateTime

        /// <summary>
        /// Holds the last value passed through the setter. It starts at DateTime's default, so the
        /// first assignment of any other value goes through even if Entity already holds that
        /// value.
        /// </summary>
        private DateTime _transportDateTime;

        public DateTime TransportDateTime
        {
            get { return Entity.TransportDateTime; }
            // Setting the transport time also overwrites LoadDateTime with the same value, so any
            // load time chosen earlier is lost. DatePart and TimePart are notified because they
            // read the same value.
            set
            {
                if (_transportDateTime != value)
                {
                    _transportDateTime = value;
                    Entity.TransportDateTime = value;
                    LoadDateTime = value;
                    NotifyPropertyChanged("TransportDateTime");
                    NotifyPropertyChanged("DatePart");
                    NotifyPropertyChanged("TimePart");
                }
            }
        }

        /// <summary>
        /// DatePart takes only the day from the picked value and keeps the current hour, minute and
        /// second. The new value goes through the TransportDateTime setter, which also resets
        /// LoadDateTime.
        /// </summary>
        public DateTime DatePart
        {
            get { return TransportDateTime; }
            set { TransportDateTime = new DateTime(value.Year, value.Month, value.Day, TransportDateTime.Hour, TransportDateTime.Minute, TransportDateTime.Second); }
        }

        /// <summary>
        /// Keeps the current day and takes hour, minute and second from the picked value. The
        /// constructor used has no milliseconds, so they are dropped here and in DatePart.
        /// </summary>
        public DateTime TimePart
        {
            get { return TransportDateTime; }
            set { TransportDateTime = new DateTime(TransportDateTime.Year, TransportDateTime.Month, TransportDateTime.Day, value.Hour, value.Minute, value.Second); }
        }

        #endregion

        #region LoadDateTime

        /// <summary>
        /// Compares against Entity's own value, unlike TransportDateTime, which compares against
        /// its private field.
        /// </summary>
        public DateTime LoadDateTime
        {
            get { return Entity.LoadDateTime; }
            set
            {
                if (Entity.LoadDateTime != value)
                {
                    Entity.LoadDateTime = value;
                    NotifyPropertyChanged("LoadDateTime");
                    NotifyPropertyChanged("LoadDatePart");
                    NotifyPropertyChanged("LoadTimePart");
                }
            }
        }

        public DateTime LoadDatePart
        {
            get { return LoadDateTime; }
            // Lets the load day be only on or before the transport day. On the same day, the
            // current load time is kept if it is not after the transport time; otherwise it is
            // clamped to the transport time. An earlier day keeps the load time, and a later day
            // changes nothing. Example: with transport at 14:00 and load at 16:00, picking the
            // transport day gives a load at 14:00 on that day.
            set
            {
                if (value.Date == TransportDateTime.Date)
                {
                    if (LoadDateTime.TimeOfDay <= TransportDateTime.TimeOfDay)
                        LoadDateTime = new DateTime(value.Year, value.Month, value.Day, LoadDateTime.Hour, LoadDateTime.Minute, LoadDateTime.Second);
                    else
                        LoadDateTime = new DateTime(value.Year, value.Month, value.Day, TransportDateTime.Hour, TransportDateTime.Minute, TransportDateTime.Second);
                }
                if (value.Date < TransportDateTime.Date)
                    LoadDateTime = new DateTime(value.Year, value.Month, value.Day, LoadDateTime.Hour, LoadDateTime.Minute, LoadDateTime.Second);
                // Raised even when the picked day was rejected, so a bound picker reads
                // LoadDateTime again and shows the stored day.
                NotifyPropertyChanged("LoadDatePart");
            }
        }

        public DateTime LoadTimePart
        {
            get { return LoadDateTime; }
            set
            {
                // Accepts the time only when the picked value, date included, is not later than
                // TransportDateTime. The time is then applied to LoadDateTime's current day, not
                // to the picker's day. Example: with transport today at 14:00, today 15:00 is
                // rejected and today 13:30 sets the load time to 13:30.
                if (value.Date < TransportDateTime.Date || (value.Date == TransportDateTime.Date && value.TimeOfDay <= TransportDateTime.TimeOfDay))
                    LoadDateTime = new DateTime(LoadDateTime.Year, LoadDateTime.Month, LoadDateTime.Day, value.Hour, value.Minute, value.Second);
                // Notified in both outcomes, so a rejected time goes back to the stored one in the
                // bound control.
                NotifyPropertyChanged("LoadTimePart");
            }
        }

        #endregion

        #region SealApplicationDateTime

        public DateTime? SealApplicationDateTime
        {
            get { return null; }
            set
            {
            }
        }

        public DateTime? SealApplicationDateTimeDatePart
        {
            get { return SealApplicationDateTime; }
            set
            {
                if (value == null)
                    SealApplicationDateTime = null;
                else if (SealApplicationDateTime == null)
                    SealApplicationDateTime = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 0, 0, 0);
                else if (SealApplicationDateTime.Value.Date != value.Value.Date)
                    SealApplicationDateTime = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, SealApplicationDateTime.Value.Hour, SealApplicationDateTime.Value.Minute, SealApplicationDateTime.Value.Second);
            }
        }

        public DateTime? SealApplicationDateTimeTimePart
        {
            get { return SealApplicationDateTime; }
            set
            {
                if (value == null)
                    SealApplicationDateTime = null;
                else if (SealApplicationDateTime == null)
                    SealApplicationDateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, value.Value.Hour, value.Value.Minute, value.Value.Second);
                else if (SealApplicationDateTime.Value.TimeOfDay != value.Value.TimeOfDay)
                    SealApplicationDateTime = new DateTime(SealApplicationDateTime.Value.Year, SealApplicationDateTime.Value.Month, SealApplicationDateTime.Value.Day, value.Value.Hour, value.Value.Minute, value.Value.Second);
            }
        }

        #endregion

        #region SealBreakDateTime

        public DateTime? SealBreakDateTime
        {
            get { return null; }
            set
            {
            }
        }

        public DateTime? SealBreakDateTimeDatePart
        {
            get { return SealBreakDateTime; }
            set
            {
                if (value == null)
                    SealBreakDateTime = null;
                else if (SealBreakDateTime == null)
                    SealBreakDateTime = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, 0, 0, 0);
                else if (SealBreakDateTime.Value.Date != value.Value.Date)
                    SealBreakDateTime = new DateTime(value.Value.Year, value.Value.Month, value.Value.Day, SealBreakDateTime.Value.Hour, SealBreakDateTime.Value.Minute, SealBreakDateTime.Value.Second);
            }
        }

        public DateTime? SealBreakDateTimeTimePart
        {
            get { return SealBreakDateTime; }
            set
            {
                if (value == null)
                    SealBreakDateTime = null;
                else if (SealBreakDateTime == null)
                    SealBreakDateTime = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, value.Value.Hour, value.Value.Minute, value.Value.Second);
                else if (SealBreakDateTime.Value.TimeOfDay != value.Value.TimeOfDay)
                    SealBreakDateTime = new DateTime(SealBreakDateTime.Value.Year, SealBreakDateTime.Value.Month, SealBreakDateTime.Value.Day, value.Value.Hour, value.Value.Minute, value.Value.Second);
            }
        }

        #endregion

        #region HaveRowEdited

        /// <summary>
        /// Only live rows count; a deleted row with HasBeenEdited set is ignored.
        /// </summary>
        public bool HaveRowsBeenEdited => Entity.TripRows.Any(x => x.IsDeleted == false && x.HasBeenEdited);

        #endregion

        #region LastDestination

        /// <summary>
        /// Set once a destination is found and reused after that; while none is found, each read
        /// queries again.
        /// </summary>
        private DestinationModel _lastDestinationModel;

        public DestinationModel LastDestinationModel
        {
            get
            {
                if (_lastDestinationModel == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Reads trip rows from the database by TripId rather than from
                        // Entity.TripRows, so unsaved rows are not considered. The row whose
                        // destination city has the greatest Distance is taken, not the row with
                        // the highest Sequence.
                        var firstTripRow = dbContext.TripRows
                            .Where(x => x.IsDeleted == false && x.TripId == this.Entity.Id)
                            .OrderByDescending(x => x.Destination.City.Distance)
                            .FirstOrDefault();
                        if (firstTripRow != null)
                        {
                            // Eager-loads the city, province, region and country so those levels
                            // are already filled when this context is disposed.
                            var entity = dbContext.Destinations
                              .Where(x => x.Id == firstTripRow.DestinationId)
                              .Include("City.Province.Region.Country")
                              .FirstOrDefault();

                            if (entity != null)
                                _lastDestinationModel = new DestinationModel(entity);
                        }
                    }
                return _lastDestinationModel;
            }
        }

        #endregion

        #region FirstDestination

        private DestinationModel _firstDestinationModel;

        public DestinationModel FirstDestinationModel
        {
            get
            {
                if (_firstDestinationModel == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Unlike LastDestinationModel, the first row comes from the in-memory
                        // Entity.TripRows, taking the lowest Sequence among live rows. If that row
                        // has a plant instead of a destination, the query finds nothing and the
                        // property stays null.
                        var firstTripRow = Entity.TripRows
                            .Where(x => x.IsDeleted == false)
                            .OrderBy(x => x.Sequence)
                            .FirstOrDefault();
                        if (firstTripRow != null)
                        {
                            var entity = dbContext.Destinations
                                .Where(x => x.Id == firstTripRow.DestinationId)
                                .Include(x => x.City.Province.Region.Country)
                                .FirstOrDefault();
                            if (entity != null)
                                _firstDestinationModel = new DestinationModel(entity);
                        }
                    }
                return _firstDestinationModel;
            }
        }

        #endregion

        #region FirstPlant

        private PlantModel _firstPlantModel;

        public PlantModel FirstPlantModel
        {
            get
            {
                if (_firstPlantModel == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Uses the same first row as FirstDestinationModel, resolved to a plant.
                        // The property stays null, and is queried again on the next read, when
                        // that row has no plant.
                        var firstTripRow = Entity.TripRows
                            .Where(x => x.IsDeleted == false)
                            .OrderBy(x => x.Sequence)
                            .FirstOrDefault();
                        if (firstTripRow != null)
                        {
                            var entity = dbContext.Plants
                                .Where(x => x.Id == firstTripRow.PlantId)
                                .Include(x => x.City.Province.Region.Country)
                                .FirstOrDefault();
                            if (entity != null)
                                _firstPlantModel = new PlantModel(entity);
                        }
                    }
                return _firstPlantModel;
            }
        }

        #endregion

        #region FirstDestinationName1

        public string FirstDestinationName1
        {
            get
            {
                var firstTripRow = Entity.TripRows
                            .Where(x => x.IsDeleted == false)
                            .OrderBy(x => x.Sequence)
                            .FirstOrDefault();
                if (firstTripRow != null)
                {
                    // When the first row has both, the destination wins over the plant. A row with
                    // neither, or a trip with no live rows, yields an empty string. The name comes
                    // from FirstDestinationModel or FirstPlantModel, which resolve the same first
                    // row.
                    if (!firstTripRow.DestinationId.IsNullOrZero())
                        return FirstDestinationModel.Entity.Name1;
                    else if (!firstTripRow.PlantId.IsNullOrZero())
                        return FirstPlantModel.Entity.Name1;
                }
                return string.Empty;
            }
        }

        #endregion

        #region FirstDestinationCityName

        public string FirstDestinationCityName
        {
            get
            {
                var firstTripRow = Entity.TripRows
                            .Where(x => x.IsDeleted == false)
                            .OrderBy(x => x.Sequence)
                            .FirstOrDefault();
                if (firstTripRow != null)
                {
                    // Uses the same branching as FirstDestinationName1 and returns the first
                    // stop's city name. City is available because both models load it with
                    // Include.
                    if (!firstTripRow.DestinationId.IsNullOrZero())
                        return FirstDestinationModel.Entity.City.Name;
                    else if (!firstTripRow.PlantId.IsNullOrZero())
                        return FirstPlantModel.Entity.City.Name;
                }
                return string.Empty;
            }
        }

        #endregion

        #region ParsedTripRows

        /// <summary>
        /// key: Destination, value: TripRows - viene restituito un dizionario dove per ogni possibile destination vengono presentati i vari tripRows.
        /// </summary>
        public Dictionary<object, List<TripRowModel>> ParsedTripRows
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Rebuilt on every read. Destinations are added first, then plants, then
                    // holder deposits; each key is a newly made model holding its live rows sorted
                    // by Sequence. A row with both a destination and a plant appears under both
                    // keys. First() throws if a row carries an id with no matching record.
                    var parsedTripRows = new Dictionary<object, List<TripRowModel>>();

                    //Comincio con le Destination

                    //Mi prendo tutte le tripRows che hanno una destinazione e ne estraggo i Destination.Id -> nel caso siano distinct posso avviarmi per generare le Destinations nel giusto ordine in quanto mi sono preso un sottoinsieme della lista di tutte le tripRow e ne ho ricavato i Destination.Id
                    var distinctDestinationIds = Entity.TripRows
                        .Where(x => x.IsDeleted == false)
                        .Where(x => x.DestinationId != null)
                        .Select(x => x.DestinationId)
                        .Distinct();

                    foreach (var id in distinctDestinationIds)
                    {
                        var destination = dbContext.Destinations
                          .Where(x => x.Id == id)
                          .Include(x => x.City.Province.Region.Country)
                          .First();

                        var destinationModel = new DestinationModel(destination);

                        // The row filter runs over Entity.TripRows for each id, so groups reflect
                        // in-memory rows, unsaved edits included. The key entity comes from the
                        // database.
                        parsedTripRows.Add(destinationModel, Entity.TripRows.Where(x => x.IsDeleted == false && x.DestinationId == id).Select(x => new TripRowModel(x)).OrderBy(x => x.Entity.Sequence).ToList());
                    }

                    //Faccio lo stesso per le plant
                    var distinctPlantIds = Entity.TripRows
                        .Where(x => x.IsDeleted == false)
                        .Where(x => x.PlantId != null)
                        .Select(x => x.PlantId)
                        .Distinct();

                    foreach (var id in distinctPlantIds)
                    {
                        var plant = dbContext.Plants
                            .Where(x => x.Id == id)
                            .Include(x => x.City.Province.Region.Country)
                            .First();

                        var plantModel = new PlantModel(plant);

                        parsedTripRows.Add(plantModel, Entity.TripRows.Where(x => x.IsDeleted == false && x.PlantId == id).Select(x => new TripRowModel(x)).OrderBy(x => x.Entity.Sequence).ToList());
                    }

                    //Faccio il medesimo con i deposits
                    var distinctHolderDepositIds = Entity.TripRows
                      .Where(x => x.IsDeleted == false)
                      .Where(x => x.HolderDepositId != null)
                      .Select(x => x.HolderDepositId)
                      .Distinct();

                    foreach (var id in distinctHolderDepositIds)
                    {
                        var deposit = dbContext.Deposits
                            .Where(x => x.Id == id)
                            .Include(x => x.City.Province.Region.Country)
                            .First();

                        var depositModel = new DepositModel(deposit);

                        // Deposits are grouped by HolderDepositId, not by the rows' DepositId.
                        parsedTripRows.Add(depositModel, Entity.TripRows.Where(x => x.IsDeleted == false && x.HolderDepositId == id).Select(x => new TripRowModel(x)).OrderBy(x => x.Entity.Sequence).ToList());
                    }

                    return parsedTripRows;
                }

            }
        }

        #endregion

        #region TripRows

        public List<TripRow> TripRows
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Runs a fresh query on each read, returning live rows with Delivery
                    // eager-loaded. Rows added to Entity but not yet saved are absent. The context
                    // is disposed on return, so the rows carry only what this query loaded.
                    return dbContext.TripRows.Include(x => x.Delivery).Where(x => x.TripId == Entity.Id && x.IsDeleted == false).ToList();
                }
            }
        }

        /// <summary>
        /// Runs the TripRows query again on each read; a caller looping over it twice queries
        /// twice.
        /// </summary>
        public List<TripRowModel> TripRowModels => TripRows.Select(x => new TripRowModel(x)).ToList();

        #endregion

        #region ParsedTripRowsList

        public List<object> ParsedTripRowsList
        {
            get
            {
                // Flattens ParsedTripRows into one list, each key followed by its rows.
                // Destination A with rows r1 and r2, then plant P with r3, gives [A, r1, r2, P,
                // r3], mixing model types in one list.
                var list = new List<object>();
                foreach (var x in ParsedTripRows)
                {
                    list.Add(x.Key);
                    foreach (var y in x.Value)
                        list.Add(y);
                }
                return list;
            }
        }

        #endregion

        #region Driver

        public Driver Driver
        {
            get
            {
                // Null when DriverId is null or 0. Otherwise each read runs a new query, which
                // also gives null if no driver has that id.
                if (Entity.DriverId.IsNullOrZero() == false)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        return dbContext.Drivers.Where(x => x.Id == Entity.DriverId).FirstOrDefault();
                else
                    return null;
            }
        }

        #endregion

        #region Carrier

        #region Carrier

        public Carrier Carrier
        {
            get
            {
                // Runs a new query on every read. CarrierModel, CarrierDescription,
                // CarrierLicensePlate and CarrierSupplier each call it again.
                if (Entity.CarrierId.IsNullOrZero() == false)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        return dbContext.Carriers.Where(x => x.Id == Entity.CarrierId).FirstOrDefault();
                else
                    return null;
            }
        }

        #endregion

        #region CarrierModel

        public CarrierModel CarrierModel
        {
            get
            {
                // Wraps a freshly loaded Carrier, so each read costs a query.
                if (Entity.CarrierId.IsNullOrZero() == false)
                    return new CarrierModel(Carrier);
                return null;
            }
        }

        #endregion

        /// <summary>
        /// Both properties load Carrier when CarrierId is set and return an empty string without
        /// one.
        /// </summary>
        public string CarrierDescription => Entity.CarrierId.IsNullOrZero() == false ? Carrier.Description : string.Empty;

        public string CarrierLicensePlate => Entity.CarrierId.IsNullOrZero() == false ? Carrier.LicensePlate : string.Empty;

        #region ParsedLicensePlate

        public string ParsedLicensePlate
        {
            get
            {
                // The plate typed on the trip takes priority. Only when it is null or empty is the
                // carrier's plate loaded, and First expects that carrier row to exist. The
                // CarrierId setter copies the carrier's plates onto the entity, so the first
                // branch usually answers.
                if (!string.IsNullOrEmpty(Entity.LicensePlate))
                    return Entity.LicensePlate;

                if (Entity.CarrierId.IsNullOrZero() == false)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        return dbContext.Carriers.Where(x => x.Id == Entity.CarrierId).First().LicensePlate;
                else
                    return string.Empty;
            }
        }

        #endregion

        #region ParsedTrailerLicensePlate

        public string ParsedTrailerLicensePlate
        {
            get
            {
                // Applies the same priority rule as ParsedLicensePlate to the trailer plate.
                if (!string.IsNullOrEmpty(Entity.TrailerLicensePlate))
                    return Entity.TrailerLicensePlate;

                if (Entity.CarrierId.IsNullOrZero() == false)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        return dbContext.Carriers.Where(x => x.Id == Entity.CarrierId).First().TrailerLicensePlate;
                else
                    return string.Empty;
            }
        }

        #endregion

        #region CarrierTransportType

        public string CarrierTransportType
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // TypeId comes from the Entity.Carrier navigation, not from a query in this
                    // context. The type's name is looked up among non-deleted combo box items and
                    // becomes an empty string when none matches.
                    if (Entity.CarrierId.IsNullOrZero() == false)
                        return dbContext.ComboBoxItems.Where(x => x.Id == Entity.Carrier.TypeId && x.IsDeleted == false).FirstOrDefault()?.Name ?? string.Empty;
                    else
                        return string.Empty;
                }
            }
        }

        #endregion

        #region CarrierM3

        public int CarrierM3
        {
            get
            {
                // Returns the volume available on the carrier's vehicle type, or 0 without a
                // carrier. The string Include loads VehicleType in the same query.
                if (Entity.CarrierId.IsNullOrZero() == false)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        return dbContext.Carriers.Include("VehicleType").Where(x => x.Id == Entity.CarrierId).First().VehicleType.AvailableM3;
                else
                    return 0;
            }
        }

        #endregion

        public int? CarrierId
        {
            get
            {
                return Entity.CarrierId;
            }
            set
            {
                // Choosing a carrier overwrites both plates on the entity with the carrier's,
                // replacing any typed earlier; clearing it to null or 0 leaves the plates
                // unchanged. The carrier must exist and not be deleted, or First throws. Only
                // CarrierId is notified.
                Entity.CarrierId = value;
                if (Entity.CarrierId.IsNullOrZero() == false)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var carrier = dbContext.Carriers.First(x => x.Id == Entity.CarrierId && x.IsDeleted == false);
                        Entity.LicensePlate = carrier.LicensePlate;
                        Entity.TrailerLicensePlate = carrier.TrailerLicensePlate;
                    }
                }
                NotifyPropertyChanged("CarrierId");
            }
        }

        #region CarrierSupplier

        public Supplier CarrierSupplier
        {
            get
            {
                if (Entity.CarrierId.IsNullOrZero() == false)
                {
                    // Carrier runs its own query before the supplier query, so a read costs two
                    // round trips. The result is null when either id is missing.
                    var supplierId = Carrier.SupplierId;
                    if (supplierId.IsNullOrZero() == false)
                        using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                            return dbContext.Suppliers.First(x => x.Id == supplierId);
                }
                return null;
            }
        }

        #endregion

        #region CarrierSupplierName1

        /// <summary>
        /// Evaluates CarrierSupplier twice when a supplier exists, once for the test and once for
        /// the name, and each evaluation queries again.
        /// </summary>
        public string CarrierSupplierName1 => CarrierSupplier != null ? CarrierSupplier.Name1 : string.Empty;

        #endregion

        #region CarrierVehicleTypeDescription

        public string CarrierVehicleTypeDescription
        {
            get
            {
                // The lookup reads without change tracking. The description comes from the vehicle
                // type loaded with Include.
                if (Entity.CarrierId.IsNullOrZero() == false)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        return dbContext.Carriers
                        .Include(x => x.VehicleType)
                        .AsNoTracking()
                        .Where(x => x.Id == Entity.CarrierId)
                        .FirstOrDefault().VehicleType.Description;
                else
                    return string.Empty;
            }
        }

        #endregion

        #endregion// Carrier

        public bool IsWMSAutoDocAvailable => WMSAutoDocHelper.IsWMSAutoDocAvailable;

        #region DynaOutboundProductTransactions

        /// <summary>
        /// Returns this trip's non-deleted transactions whose transaction type has TreatmentId
        /// equal to DynaTransactionTypeModel.OutboundTreatmentId. ToList materializes the entities
        /// with their includes before the models are built in memory.
        /// </summary>
        public ObservableCollection<DynaOutboundProductTransactionModel> DynaOutboundProductTransactions
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return new ObservableCollection<DynaOutboundProductTransactionModel>(dbContext.ProductTransactions
                        .Include(x => x.TransportType)
                        .Include(x => x.TransactionType)
                        .Include(x => x.Customer.City)
                        .Include(x => x.Supplier)
                        .Include(x => x.HolderDeposit.City)
                        .Include(x => x.Deposit.City)
                        .Include(x => x.Driver)
                        .Where(x => x.TripId == Entity.Id && x.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId && x.IsDeleted == false)
                        .ToList().Select(x => new DynaOutboundProductTransactionModel(x)));
                }
            }
        }

        #endregion
        public ObservableCollection<ProductTransactionModel> TripProductTransactions
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Returns every live product transaction linked to the trip, queried again on
                    // each read. FirstProductTransaction, TotalPallets, TripValue and the other
                    // totals below each read this property, so each costs its own query.
                    return new ObservableCollection<ProductTransactionModel>(dbContext.ProductTransactions
                        .Include(x => x.TransportType)
                        .Include(x => x.TransactionType)
                        .Include(x => x.Customer.City)
                        .Include(x => x.HolderDeposit.City)
                        .Include(x => x.Deposit.City.Province)
                        .Where(x => x.TripId == Entity.Id && x.IsDeleted == false)
                        .ToList().Select(x => new ProductTransactionModel(x)));
                }
            }
        }

        #region FirstProductTransaction

        /// <summary>
        /// Takes whatever comes first from the query; no sort is applied.
        /// </summary>
        public ProductTransactionModel FirstProductTransaction => TripProductTransactions.FirstOrDefault();

        #endregion

        #region TotalPallets

        /// <summary>
        /// Summing an empty set gives 0, so a trip without transactions reports 0 pallets.
        /// </summary>
        public int TotalPallets => TripProductTransactions.Sum(x => x.PalletNumber);

        #endregion

        #region TotalProductTransactionsQuantity

        public decimal TotalProductTransactionsQuantity => TripProductTransactions.Sum(x => x.TotalQuantity);

        #endregion

        #region TripM3

        public decimal TripM3
        {
            get
            {
                // A non-zero TruckloadM3 stored on the trip overrides the computed figure.
                // Otherwise the transactions' TripM3 values are summed, giving 0 when there are
                // none. TotalM3 uses the same override but sums trip rows instead.
                if (!Entity.TruckloadM3.IsNullOrZero())
                    return Entity.TruckloadM3.Value;
                else
                    return TripProductTransactions.Select(x => x.TripM3).DefaultIfEmpty(0).Sum();
            }
        }

        #endregion

        #region TripValue

        public decimal TripValue => TripProductTransactions.Select(x => x.TripValue).DefaultIfEmpty(0).Sum();

        #endregion

        #region TripUdcNumber

        /// <summary>
        /// Gives the same sum as TotalPallets, returned as a decimal.
        /// </summary>
        public decimal TripUdcNumber => TripProductTransactions.Select(x => x.PalletNumber).DefaultIfEmpty(0).Sum();

        #endregion

        #region ValuePercentage

        public decimal ValuePercentage
        {
            get
            {
                // Gives the cost as a percentage of the goods' value. CalculatedCost is read
                // first, and its getter may store the computed extra cost, so the second operand
                // sees the fresh value. Example: cost 150, extra 50 and value 1000 give 200 / 1000
                // * 100 = 20. A value of 0 or less returns 0 instead of dividing.
                if (TripValue > 0)
                    return (CalculatedCost + CalculatedExtraCost) / TripValue * 100;
                return 0;
            }
        }

        #endregion

        #region TotalReturnedPallets

        public decimal TotalReturnedPallets => TripProductTransactions.Select(x => x.ReturnedPallets).DefaultIfEmpty(0).Sum();

        #endregion

        #region TotalPalletMovementsCount

        public decimal TotalPalletMovementsCount => TripProductTransactions.Select(x => x.PalletMovementsCount).DefaultIfEmpty(0).Sum();

        #endregion

        #region CalculatedCost

        /// <summary>
        /// Holds the user-entered cost. A value of 0 means not set, which lets the getter fall back
        /// to the stored or computed cost.
        /// </summary>
        private decimal _calculatedCost;

        /// <summary>
        /// Questo valore può essere sia calcolato sia editato dall'utente
        /// </summary>
        public decimal CalculatedCost
        {
            get
            {
                // The cost is computed only when the trip stores neither a transport nor an extra
                // cost and no user value is set. The computation uses the carrier (0 when none),
                // ActualDistance and this trip's transactions. It returns the extra part through
                // cachedCost, which is pushed into CalculatedExtraCost and notified. The result is
                // not kept, so every read repeats those queries.
                if (Entity.TransportCost.IsNullOrZero() && Entity.ExtraCost.IsNullOrZero() && ((decimal?)_calculatedCost).IsNullOrZero())
                {
                    decimal cachedCost;
                    var cost = TransportCostModel.CalculateTripTransportCost(Entity.CarrierId ?? 0, ActualDistance, this, TripProductTransactions, out cachedCost);
                    CalculatedExtraCost = cachedCost;
                    return cost;
                }
                else
                    return !((decimal?)_calculatedCost).IsNullOrZero() ? _calculatedCost : Entity.TransportCost.GetValueOrDefault();
            }
            set
            {
                _calculatedCost = value;
                NotifyPropertyChanged("CalculatedCost");
            }
        }

        #endregion

        #region CalculatedExtraCost

        /// <summary>
        /// Holds the extra cost produced by the last CalculatedCost computation, or one typed by
        /// the user.
        /// </summary>
        private decimal _calculatedExtraCost;

        /// <summary>
        /// Questo valore può essere sia calcolato sia editato dall'utente
        /// </summary>
        public decimal CalculatedExtraCost
        {
            get
            {
                // The field is used only while the trip stores no costs. It is then only as fresh
                // as the last CalculatedCost read, so reading this property first can return 0.
                // When any cost is stored, the stored ExtraCost is returned and the field is
                // ignored.
                if (Entity.TransportCost.IsNullOrZero() && Entity.ExtraCost.IsNullOrZero())
                    return _calculatedExtraCost;
                else
                    return Entity.ExtraCost.GetValueOrDefault();
            }
            set
            {
                _calculatedExtraCost = value;
                NotifyPropertyChanged("CalculatedExtraCost");
            }
        }

        #endregion

        #region TotalCalculatedCost

        /// <summary>
        /// Reads CalculatedCost before CalculatedExtraCost, so the extra cost is current when it is
        /// added.
        /// </summary>
        public decimal TotalCalculatedCost => CalculatedCost + CalculatedExtraCost;

        #endregion

        #region M3TotalCost

        /// <summary>
        /// Gives the stored costs per cubic metre, or 0 when TotalM3 is 0. Example: transport 250
        /// plus extra 50 over 60 m3 gives 5.
        /// </summary>
        public decimal M3TotalCost => TotalM3 != 0 ? TotalCost / TotalM3 : 0;

        #endregion

        #region TotalCost

        /// <summary>
        /// Uses only the costs stored on the entity, reading null as 0, unlike TotalCalculatedCost.
        /// </summary>
        public decimal TotalCost => Entity.TransportCost.GetValueOrDefault() + Entity.ExtraCost.GetValueOrDefault();

        #endregion

        #region ActualDistance

        public decimal ActualDistance
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // The distance is the largest found among the trip's live transactions'
                    // destinations, plants, suppliers, customers and holder deposits. Suppliers
                    // count only on transactions without a plant, and customers only on
                    // transactions without a destination. Missing distances count as 0, and an
                    // empty set gives 0.
                    var destinationsDistance = dbContext.ProductTransactions
                        .Include(x => x.Destination)
                        .Where(x => x.TripId == Entity.Id && x.IsDeleted == false && x.DestinationId != null).Select(x => x.Destination.Distance ?? 0).DefaultIfEmpty(0).Max();

                    var plantsDistance = dbContext.ProductTransactions
                        .Include(x => x.Plant)
                        .Where(x => x.TripId == Entity.Id && x.IsDeleted == false && x.PlantId != null).Select(x => x.Plant.Distance ?? 0).DefaultIfEmpty(0).Max();

                    var supplierDistance = dbContext.ProductTransactions
                        .Include(x => x.Supplier)
                        .Where(x => x.TripId == Entity.Id && x.IsDeleted == false && x.PlantId == null && x.SupplierId != null).Select(x => x.Supplier.Distance ?? 0).DefaultIfEmpty(0).Max();

                    var customerDistance = dbContext.ProductTransactions
                        .Include(x => x.Customer)
                        .Where(x => x.TripId == Entity.Id && x.IsDeleted == false && x.DestinationId == null && x.CustomerId != null).Select(x => x.Customer.Distance ?? 0).DefaultIfEmpty(0).Max();

                    var holderDepositDistance = dbContext.ProductTransactions
                        .Include(x => x.HolderDeposit)
                        .Where(x => x.TripId == Entity.Id && x.IsDeleted == false && x.HolderDepositId != null).Select(x => x.HolderDeposit.Distance ?? 0).DefaultIfEmpty(0).Max();


                    // Example: destinations 120, customers 80, holder deposits 200, plants 0 and
                    // suppliers 90 give 200.
                    var maxDestinationDistance = Math.Max(customerDistance, destinationsDistance);

                    maxDestinationDistance = Math.Max(maxDestinationDistance, holderDepositDistance);

                    maxDestinationDistance = Math.Max(maxDestinationDistance, plantsDistance);

                    return Math.Max(supplierDistance, maxDestinationDistance);
                }
            }
        }

        #endregion

        #region ActualTotalDestinations

        public int ActualTotalDestinations
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // Collects distinct ids for each kind of location, with the same exclusions as
                    // ActualDistance: customers only where the transaction has no destination, and
                    // suppliers only where it has no plant.
                    var destinationIds = dbContext.ProductTransactions.Include(x => x.Destination).Where(x => x.TripId == Entity.Id && x.IsDeleted == false && x.DestinationId != null).Select(x => x.DestinationId.Value).Distinct().ToList();

                    var customerIds = dbContext.ProductTransactions.Include(x => x.Customer).Where(x => x.TripId == Entity.Id && x.IsDeleted == false && x.DestinationId == null && x.CustomerId != null).Select(x => x.CustomerId.Value).Distinct().ToList();

                    var plantIds = dbContext.ProductTransactions.Include(x => x.Plant).Where(x => x.TripId == Entity.Id && x.IsDeleted == false && x.PlantId != null).Select(x => x.PlantId.Value).Distinct().ToList();

                    var supplierIds = dbContext.ProductTransactions.Include(x => x.Supplier).Where(x => x.TripId == Entity.Id && x.IsDeleted == false && x.PlantId == null && x.SupplierId != null).Select(x => x.SupplierId.Value).Distinct().ToList();

                    var depositIds = dbContext.ProductTransactions.Include(x => x.HolderDeposit).Where(x => x.TripId == Entity.Id && x.IsDeleted == false && x.HolderDepositId != null).Select(x => x.HolderDepositId.Value).Distinct().ToList();

                    // In this customized-code branch, the deposit with code MPF is removed from
                    // the deposits counted. When no such deposit exists, mpfId is 0 and nothing is
                    // removed unless a deposit id is 0.
                    if (CustomizedCode.IsBRAVIVIO())
                    {
                        var mpfId = dbContext.Deposits.Where(x => x.Code == "MPF").Select(x => x.Id).FirstOrDefault();
                        if (depositIds.Contains(mpfId))
                            depositIds.Remove(mpfId);
                    }

                    var addresses = new List<string>();

                    // Each location becomes a string of trimmed address, a comma, trimmed Cap and
                    // CityId, and the count is taken over distinct strings. Two records of any
                    // kinds with the same trimmed address, Cap and CityId therefore count as one
                    // stop.
                    addresses.AddRange(dbContext.Destinations.Where(x => destinationIds.Contains(x.Id)).Select(x => x.Address.Trim() + ", " + x.Cap.Trim() + " " + x.CityId).ToList());
                    addresses.AddRange(dbContext.Customers.Where(x => customerIds.Contains(x.Id)).Select(x => x.Address.Trim() + ", " + x.Cap.Trim() + " " + x.CityId).ToList());
                    addresses.AddRange(dbContext.Plants.Where(x => plantIds.Contains(x.Id)).Select(x => x.Address.Trim() + ", " + x.Cap.Trim() + " " + x.CityId).ToList());
                    addresses.AddRange(dbContext.Suppliers.Where(x => supplierIds.Contains(x.Id)).Select(x => x.Address.Trim() + ", " + x.Cap.Trim() + " " + x.CityId).ToList());
                    addresses.AddRange(dbContext.Deposits.Where(x => depositIds.Contains(x.Id)).Select(x => x.Address.Trim() + ", " + x.Cap.Trim() + " " + x.CityId).ToList());

                    return addresses.Distinct().Count();
                }
            }
        }

        #endregion

        #region ActualTotalDeposits

        public int ActualTotalDeposits
        {
            get
            {
                // Counts distinct DepositId values among live transactions. Unlike
                // ActualTotalDestinations, no customized exclusion applies.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    return dbContext.ProductTransactions.Where(x => x.TripId == Entity.Id && x.IsDeleted == false).Select(x => x.DepositId).Distinct().Count();
            }
        }

        #endregion

        #region ActualReturnJourneys

        public int ActualReturnJourneys
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    // Counts non-deleted transactions linked to the trip's live transactions.
                    // SelectMany does not remove duplicates, so a linked transaction reached from
                    // two trip transactions counts twice.
                    return dbContext.ProductTransactions
                        .Include(x => x.LinkedProductTransactions)
                        .Where(x => x.IsDeleted == false && x.TripId == Entity.Id)
                        .SelectMany(x => x.LinkedProductTransactions)
                        .Where(x => x.IsDeleted == false)
                        .Count();
                }
            }
        }

        #endregion

        #region ActualVehicleTypeCode

        public string ActualVehicleTypeCode
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    dbContext.Configuration.LazyLoadingEnabled = false;
                    // Projects the code of the carrier's vehicle type in one query. It is null
                    // when the trip does not exist or has no carrier or vehicle type.
                    return dbContext.Trips
                        .Where(x => x.Id == Entity.Id)
                        .Include(x => x.Carrier.VehicleType)
                        .Select(x => x.Carrier.VehicleType.Code)
                        .FirstOrDefault();
                }
            }
        }

        #endregion

        #region CostInWords

        public string CostInWords
        {
            get
            {
                // The addition is lifted over nullable decimals: the sum is null when either
                // stored cost is null, and GetValueOrDefault then reads it as 0.
                var cost = Entity.TransportCost + Entity.ExtraCost;
                var numberToText = Convert.ToInt32(Math.Truncate(cost.GetValueOrDefault()));
                // The fraction is scaled by 10 to the power of the currency decimals, which depend
                // on the default currency and the first trip row's product (0 when there are no
                // rows); Convert.ToInt32 then rounds it. Example: 1234.5 with 2 decimals gives
                // integer 1234 and fraction 50. These are written as the words for 1234, the UI
                // culture's decimal separator, then the words for 50.
                var decimalsToText = Convert.ToInt32((cost.GetValueOrDefault() - Math.Truncate(cost.GetValueOrDefault())) * (decimal)Math.Pow(10, CurrencyModel.GetCurrencyDecimals(CurrencyModel.GetDefaultCurrency().Id, TripRowModels.FirstOrDefault()?.DeliveryModel.ProductModel.Entity.Id ?? 0)));
                // A zero fraction prints the integer words alone.
                if (decimalsToText == 0)
                    return $"{numberToText.ToWords(null)}";
                else
                    return $"{numberToText.ToWords(null)}{CultureManager.UICulture.NumberFormat.NumberDecimalSeparator} {decimalsToText.ToWords(null)}";
            }
        }

        #endregion

        #region TotalM3

        /// <summary>
        /// Falls back to summing TruckloadM3 of the live rows in the in-memory Entity.TripRows.
        /// </summary>
        public decimal TotalM3
        {
            get
            {
                if (!Entity.TruckloadM3.IsNullOrZero())
                    return Entity.TruckloadM3.Value;
                else
                    return Entity.TripRows.Where(x => x.IsDeleted == false).Select(x => x.TruckloadM3).DefaultIfEmpty(0).Sum();
            }
        }

        #endregion

        #region TotalUdc

        public int TotalUdc
        {
            get
            {
                var n = 0;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Counts the pallet status records of locked orders behind each live trip row.
                    // A sales order row is matched to the production order row with the same
                    // RowNumber whose ProductionOrderId equals its SalesOrderId. A delivery from a
                    // production order row uses that row directly. Rows whose order is not locked
                    // add nothing.
                    foreach (var rowModel in TripRowModels)
                        if (rowModel.DeliveryModel.Entity.SalesOrderRowId != null)
                        {
                            if (rowModel.DeliveryModel.Entity.SalesOrderRow.Order.IsLocked)
                            {
                                // The production order row model is disposed after counting.
                                // FirstOrDefault hands the constructor null when no matching row
                                // exists.
                                using (var productionOrderRowModel = new ProductionOrderRowModel(
                                dbContext.ProductionOrderRows.Where(x => x.RowNumber == rowModel.DeliveryModel.Entity.SalesOrderRow.RowNumber && x.ProductionOrderId == rowModel.DeliveryModel.Entity.SalesOrderRow.SalesOrderId && x.IsDeleted == false).FirstOrDefault()))
                                {
                                    // Summing per distinct quantity adds every pallet status once,
                                    // so the result equals their total count: quantities 10, 10
                                    // and 20 give 2 + 1 = 3.
                                    foreach (var x in productionOrderRowModel.PalletStatusModels.Select(y => y.Entity.Quantity).Distinct())
                                        n += productionOrderRowModel.PalletStatusModels.Where(y => y.Entity.Quantity == x).Count();
                                }
                            }
                        }
                        else if (rowModel.DeliveryModel.Entity.ProductionOrderRowId != null)
                        {
                            if (rowModel.DeliveryModel.Entity.ProductionOrderRow.Order.IsLocked)
                            {
                                using (var productionOrderRowModel = new ProductionOrderRowModel(rowModel.DeliveryModel.Entity.ProductionOrderRow))
                                {
                                    foreach (var x in productionOrderRowModel.PalletStatusModels.Select(y => y.Entity.Quantity).Distinct())
                                        n += productionOrderRowModel.PalletStatusModels.Where(y => y.Entity.Quantity == x).Count();
                                }
                            }
                        }
                }
                return n;
            }
        }

        #endregion

        #region TheoricUdc

        public int TheoricUdc
        {
            get
            {
                var n = 0;
                // Estimates the expected pallet count from in-memory live rows. A non-zero
                // UdcNumber on the row is taken as it is. Otherwise the delivery's product is
                // looked up, using the production order row's product when there is no sales order
                // row. The shipping quantity is then divided by the product's quantity per pallet
                // and rounded up.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    foreach (var tripRow in Entity.TripRows.Where(x => x.IsDeleted == false))
                        if (tripRow.UdcNumber.IsNullOrZero() == false)
                            n += tripRow.UdcNumber.Value;
                        else if (((int?)tripRow.DeliveryId).IsNullOrZero() == false)
                        {
                            var productId = dbContext.Deliveries.Where(x => x.IsDeleted == false && x.Id == tripRow.DeliveryId).Select(
                                       x => x.SalesOrderRowId == null ? x.ProductionOrderRow.ProductId : x.SalesOrderRow.ProductId).FirstOrDefault();
                            if (((int?)productId).IsNullOrZero() == false)
                            {
                                var quantityPerPallet = BomModel.GetQuantityPerPallet(productId);
                                if (((int?)quantityPerPallet).IsNullOrZero() == false)
                                {
                                    // Example: 250 units at 100 per pallet give 2.5, rounded up to
                                    // 3. A row whose product or quantity per pallet is missing or
                                    // 0 adds nothing.
                                    var b = tripRow.ShippingQuantity / (decimal)quantityPerPallet;
                                    n += decimal.ToInt32(Math.Ceiling(b));
                                }
                            }
                        }
                return n;
            }
        }

        #endregion

        #region RealM3Truck

        public decimal RealM3Truck
        {
            get
            {
                decimal m3 = 0;
                // Adds the delivery's TotalM3 only for rows whose sales order is locked;
                // production order deliveries and unlocked orders are skipped.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    foreach (var rowModel in TripRowModels)
                        if (rowModel.DeliveryModel.Entity.SalesOrderRow != null && rowModel.DeliveryModel.Entity.SalesOrderRow.Order.IsLocked)
                            m3 = m3 + rowModel.DeliveryModel.TotalM3;
                return m3;
            }
        }

        #endregion

        #region RealPalletizzazion

        public int RealPalletizzazion
        {
            get
            {
                var n = 0;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Counts the same as the sales order branch of TotalUdc. Production order
                    // deliveries are not counted here, and the row model is not disposed.
                    foreach (var rowModel in TripRowModels)
                        if (rowModel.DeliveryModel.Entity.SalesOrderRow != null && rowModel.DeliveryModel.Entity.SalesOrderRow.Order.IsLocked)
                        {
                            var productionOrderRowModel = new ProductionOrderRowModel(dbContext.ProductionOrderRows.Where(x => x.RowNumber == rowModel.DeliveryModel.Entity.SalesOrderRow.RowNumber && x.ProductionOrderId == rowModel.DeliveryModel.Entity.SalesOrderRow.SalesOrderId && x.IsDeleted == false).FirstOrDefault());
                            foreach (var x in productionOrderRowModel.PalletStatusModels.Select(y => y.Entity.Quantity).Distinct())
                                n += productionOrderRowModel.PalletStatusModels.Where(y => y.Entity.Quantity == x).Count();
                        }
                }
                return n;
            }
        }

        #endregion

        #region TotalDestinations

        public int TotalDestinations
        {
            get
            {
                // Counts distinct non-zero destination ids and distinct non-zero plant ids over
                // in-memory live rows and adds the two counts. A row with both a destination and a
                // plant adds to each count.
                var customerCount = Entity.TripRows
                    .Where(x => !x.IsDeleted && x.DestinationId != null && x.DestinationId != 0)
                    .Select(x => x.DestinationId)
                    .Distinct()
                    .Count();

                var plantCount = Entity.TripRows
                    .Where(x => !x.IsDeleted && x.PlantId != null && x.PlantId != 0)
                    .Select(x => x.PlantId)
                    .Distinct()
                    .Count();
                return customerCount + plantCount;
            }
        }

        #endregion

        #region TotalDeposits

        /// <summary>
        /// Leaves DepositId 0 out of the distinct count.
        /// </summary>
        public int TotalDeposits => Entity.TripRows.Where(x => x.IsDeleted == false && x.DepositId != 0).Select(x => x.DepositId).Distinct().Count();

        #endregion

        #region HasTripRows

        public bool HasTripRows => Entity.TripRows.Where(x => x.IsDeleted == false).Any();

        #endregion

        /// <summary>
        /// Loaded on first read, with transaction type, row products and the rows' sales orders
        /// eager-loaded, and reused after that. Later changes in the database are not seen by this
        /// instance.
        /// </summary>
        private List<ProductTransactionModel> _productTransactionModels;

        public List<ProductTransactionModel> ProductTransactionModels
        {
            get
            {
                if (_productTransactionModels == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        _productTransactionModels = dbContext.ProductTransactions
                            .Include(x => x.TransactionType)
                            .Include(x => x.ProductTransactionRows.Select(y => y.Product))
                            .Include(x => x.ProductTransactionRows.Select(y => y.Delivery.SalesOrderRow.Order))
                            .Include(x => x.Customer)
                            .Where(x => x.TripId == Entity.Id && x.IsDeleted == false)
                            .ToList().Select(x => new ProductTransactionModel(x)).ToList();

                return _productTransactionModels;
            }
        }

        /// <summary>
        /// Empty when the status combo item was not loaded, for example when the entity came
        /// without the StatusIdComboBoxItem include.
        /// </summary>
        public string TripStatusTranslated => Entity.StatusIdComboBoxItem != null ? App.Resources.GetByKey(Entity.StatusIdComboBoxItem.NameResourceKey) : string.Empty;

        #endregion

        #region Constructors

        /// <summary>
        /// A call to new TripModel() binds to this constructor, not to the one taking an optional
        /// entity, because C# prefers an overload that needs no defaulted arguments. The new-trip
        /// defaults in that constructor therefore do not run here.
        /// </summary>
        public TripModel()
        {
        }

        public TripModel(int tripId, ErpDatabaseContainer dbContext)
            : base(tripId, dbContext)
        {
        }

        public TripModel(int tripId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(tripId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null entity becomes a new Trip. New trips start in the editing status with the
        /// placeholder document number and both times set to now; Save later exchanges the
        /// placeholder for a counter number.
        /// </summary>
        public TripModel(Trip entity = null)
            : base(entity ?? new Trip())
        {
            if (Entity.IsNew)
            {
                Entity.StatusId = EditingStatusId;
                Entity.DocumentNumber = EmptyDocumentNumber;
                Entity.TransportDateTime = DateTime.Now;
                Entity.LoadDateTime = DateTime.Now;
            }
        }

        #endregion

        #region Build

        public static Trip Build(ProductTransactionModel productTransactionModel)
        {
            // Copies the time, carrier, driver and plates from the transaction. The trip is never
            // marked as groupage and is always saved.
            return Build(productTransactionModel.Entity.TransportDateTime, productTransactionModel.Entity.CarrierId, productTransactionModel.Entity.DriverId, productTransactionModel.Entity.LicensePlate, productTransactionModel.Entity.TrailerLicensePlate, false, true);
        }

        public static Trip Build(ProductTransaction outboundProductTransaction, ErpDatabaseContainer dbContext)
        {
            var isGroupage = false;
            // The trip counts as groupage when the customer, or its destination if one is given,
            // resolves to a non-zero transport area id. Without a customer it is not groupage.
            if (outboundProductTransaction.CustomerId.IsNullOrZero() == false)
            {
                //Verifica groupage
                var customerAreaId = global::ERP.Database.TransportCost.GetTransportAreaId(outboundProductTransaction.CustomerId.Value, dbContext, outboundProductTransaction.DestinationId);
                isGroupage = ((int?)customerAreaId).IsNullOrZero() == false;
            }
            return Build(outboundProductTransaction.TransportDateTime, outboundProductTransaction.CarrierId, outboundProductTransaction.DriverId, outboundProductTransaction.LicensePlate, outboundProductTransaction.TrailerLicensePlate, isGroupage, saveTrip: true);
        }

        public static Trip Build(DateTime? transportDateTime, int? carrierId, int? driverId, string licensePlate, string trailerLicensePlate, bool isGroupage, bool saveTrip = true)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Opens a context with lazy loading off and hands it to the core overload, which
                // adds the trip and saves through it.
                dbContext.Configuration.LazyLoadingEnabled = false;
                return Build(transportDateTime, carrierId, driverId, licensePlate, trailerLicensePlate, isGroupage, dbContext, saveTrip);
            }
        }

        public static Trip Build(DateTime? transportDateTime, int? carrierId, int? driverId, string licensePlate, string trailerLicensePlate, bool isGroupage, ErpDatabaseContainer dbContext, bool saveTrip = true)
        {
            CounterModel counter = null;

            if (saveTrip)
            {
                // The counter for the Trips table is needed only when saving, and First throws if
                // no table has that name. A saving call without a counter returns null. An unsaved
                // trip gets an empty document number and uses no counter.
                var tableId = dbContext.Tables.Where(x => x.Name == "Trips").Select(x => x.Id).First();
                counter = CountersViewModel.GetCounter(tableId, dbContext);
            }

            if (counter != null || !saveTrip)
            {
                // New trips start Scheduled, not Editing. The load time equals the transport time,
                // or now when none is given. Both costs start at 0, so CalculatedCost computes the
                // cost when read.
                var newTrip = new Trip
                {
                    DocumentNumber = !saveTrip ? string.Empty : counter.GetNextAvailableCodeAndId(out _),
                    TransportDateTime = transportDateTime ?? DateTime.Now,
                    LoadDateTime = transportDateTime ?? DateTime.Now,
                    StatusId = ScheduledStatusId,
                    CarrierId = carrierId,
                    DriverId = driverId,
                    LicensePlate = licensePlate,
                    TrailerLicensePlate = trailerLicensePlate,
                    TransportCost = 0,
                    ExtraCost = 0,
                    IsDeleted = false,
                    IsGroupage = isGroupage
                };
                if (saveTrip)
                {
                    // Saved right away through the given context, so the returned Trip carries its
                    // database Id.
                    dbContext.Trips.Add(newTrip);
                    dbContext.SaveChanges();
                }
                return newTrip;
            }
            return null;
        }

        #endregion

        #region GetEntity

        /// <summary>
        /// Loads one trip without change tracking in its own context, applying the given include
        /// paths. It returns null when no trip has that id.
        /// </summary>
        public override Trip GetEntity(int id,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Trip> dbSet = dbContext.Trips;
                if (defaultIncludes != null)
                    foreach (var defaultInclude in defaultIncludes)
                        dbSet = dbSet.Include(defaultInclude);
                return dbSet.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
            }
        }

        #endregion

        #region GetEntities

        public override IEnumerable<Trip> GetEntities(Expression<Func<Trip, bool>> predicate,
            IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Sets a 180-second command timeout for list queries. Results are materialized
                // with ToList before the context is disposed, so callers get untracked entities.
                dbContext.Database.CommandTimeout = 180;
                IQueryable<Trip> dbSet = dbContext.Trips;
                if (defaultIncludes != null)
                    foreach (var defaultInclude in defaultIncludes)
                        dbSet = dbSet.Include(defaultInclude);
                return dbSet.AsNoTracking().Where(predicate).ToList().AsEnumerable<Trip>();
            }
        }

        #endregion

        #region Save

        public override Trip Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added to the given context, which marks it as Added and saves
            // it as a new trip.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.Trips.Add(Entity);

            // The counter number is taken in a second context and saved there at once, separately
            // from the trip's own SaveChanges.
            if (Entity.DocumentNumber == EmptyDocumentNumber)
                using (var dbContext2 = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var counter = CountersViewModel.GetCounter(Table.Id, dbContext2);

                    if (counter != null)
                    {
                        Entity.DocumentNumber = counter.GetNextAvailableCodeAndId(out _);
                        dbContext2.SaveChanges();
                    }
                }

            // When every live row still has Sequence 0, all rows, deleted ones included, are
            // numbered 0, 1, 2 and so on in collection order.
            if (Entity.TripRows.Where(x => x.IsDeleted == false).All(x => x.Sequence == 0))
            {
                var i = 0;
                foreach (var tripRow in Entity.TripRows)
                {
                    tripRow.Sequence = i;
                    i++;
                }
            }

            // Any duplicate Sequence among live rows triggers the same renumbering. With no
            // deleted rows, live rows at 0, 1, 1 become 0, 1, 2, and collection order replaces the
            // stored order.
            if (Entity.TripRows.Where(x => x.IsDeleted == false).GroupBy(r => r.Sequence).Where(x => x.Count() > 1).ToList().Count() > 0)
            {
                var i = 0;
                foreach (var tripRow in Entity.TripRows)
                {
                    tripRow.Sequence = i;
                    i++;
                }
            }

            var result = dbContext.SaveChanges();
            // Success means at least one affected row; trip rows, pallets or deliveries written
            // with the trip count too.
            if (result > 0)
            {
                // TripRows queries the database again, so only committed rows with a sales order
                // delivery get a sync log entry.
                foreach (var tripRow in TripRows.Where(x => x.Delivery != null && x.Delivery.SalesOrderRowId != null))
                    SyncDataLog.Write(dbContext, DrDataTransferClass.SalesTripDelivery, tripRow.Id, Entity.Id);
                return Entity;
            }
            else
                return null;
        }

        #endregion

        #region Delete

        public override bool Delete(ErpDatabaseContainer dbContext)
            => Delete(Entity.Id, dbContext);

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The flag is set when this method opened the context itself, and only then is the
            // context disposed at the end.
            var externalContext = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                externalContext = true;
            }

            // Loads the trip with its rows, deliveries, pallets and extra cost adjustments. First
            // throws if the id does not exist.
            var trip = dbContext.Trips
                .Include(x => x.TripRows.Select(y => y.Delivery))
                .Include(x => x.TripRows.Select(y => y.TripRowPallets))
                .Include(x => x.TripExtraCostAdjustments)
                .Where(x => x.Id == id).First();

            foreach (var tripRow in trip.TripRows)
            {
                // Pallets are flagged deleted on every row, including rows that were already
                // deleted.
                foreach (var tripRowPallet in tripRow.TripRowPallets.Where(x => x.IsDeleted == false))
                    tripRowPallet.IsDeleted = true;

                if (tripRow.IsDeleted == false)
                {
                    if (tripRow.Delivery != null)
                    {
                        if (tripRow.Delivery.SalesOrderRowId != null)
                        {
                            // Sales order deliveries get a delete entry in the sync log, and the
                            // delivery itself is kept.
                            SyncDataLog.Write(dbContext, DrDataTransferClass.SalesTripDelivery, tripRow.Id, trip.Id, operationIsDelete: true);
                        }
                    }
                    if (tripRow.Delivery != null)
                    {
                        if (tripRow.Delivery.SalesOrderRowId == null)
                        {
                            if (tripRow.Delivery.ProductionOrderRowId == null)
                            {
                                // A delivery is deleted only when it belongs to no sales or
                                // production order row, the row has a holder deposit, and no live
                                // product transaction row uses it. In every other case it outlives
                                // the trip.
                                if (tripRow.HolderDepositId != null)
                                {
                                    //Sono in logica di trasporto

                                    if (dbContext.ProductTransactionRows.Any(x => x.IsDeleted == false && x.DeliveryId == tripRow.DeliveryId))
                                    {
                                        //Il riga di spedizione risulta avere un'transazione di magazzino - non elimino il Delivery
                                    }
                                    else
                                    {
                                        tripRow.Delivery.IsDeleted = true;
                                    }
                                }
                            }
                        }
                    }

                    tripRow.IsDeleted = true;
                }
            }

            foreach (var cost in trip.TripExtraCostAdjustments)
                cost.IsDeleted = true;

            // Everything is soft-deleted through IsDeleted flags and saved in a single
            // SaveChanges.
            trip.IsDeleted = true;
            int result = dbContext.SaveChanges();
            if (externalContext)
                dbContext.Dispose();
            // Trip rows and adjustments flagged with the trip raise the count, which still counts
            // as a successful delete.
            if (result > 0)
                return true;
            else
                return false;
        }

        #endregion

        #region Validate
        /// <summary>
        /// Valida le varie proprietà dell'entity di riferimento e genera due stringhe di errori e avvertimenti, che potranno poi
        /// essere letti tramite le proprietà ValidationErrors e ValidationWarnings.
        /// </summary>
        /// <returns>Resituisce true se è tutto ok o in caso di solo avvertimenti, false in caso di errori.</returns>
        public override bool Validate()
        {
            // Validators are created on first use and reused; base.Validate runs them.
            if (Validator == null)
                Validator = new TripValidator();
            if (WarningValidator == null)
                WarningValidator = new TripWarningValidator();
            return base.Validate();
        }

        #endregion

        #region ParseInheritedNotes

        public override List<Note> ParseInheritedNotes(List<NoteUsageLinkingRule> noteUsageLinkingRules, ErpDatabaseContainer dbContext)
        {
            List<Note> notes = new List<Note>();
            // An unsaved trip (Id 0) returns an empty list. Otherwise notes from each live trip
            // row stored in the database are appended in turn, duplicates kept, and each row model
            // is disposed after use.
            if (Entity.Id != 0)
            {
                foreach (TripRow item in dbContext.TripRows.Where(x => x.TripId == Entity.Id && x.IsDeleted == false))
                {
                    using (TripRowModel tripRowModel = new TripRowModel(item))
                    {
                        notes = notes.Concat(tripRowModel.ParseInheritedNotes(noteUsageLinkingRules, dbContext)).ToList();
                    }
                }
                return notes;
            }
            return notes;
        }

        #endregion
    }
}
