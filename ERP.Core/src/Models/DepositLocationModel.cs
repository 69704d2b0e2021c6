/*
 * Wraps a DepositLocation entity for editing and persistence, with static ids for each location
 * type read from AppSettings on every access. Setting LocationTypeId also raises change
 * notifications for LocationType and IsMachinesComboBoxEnabled. Reading IsMachinesComboBoxEnabled
 * clears the entity's machine whenever the type is neither pre-machine nor post-machine.
 * GetMachinesLocations proposes unsaved pre- and post-machine locations for machines the deposit's
 * collection lacks. SetIsDefault and SetIsDefaultSplit flag whether this location is one of the
 * deposit's defaults. Reads, saves, deletes and validation follow the same pattern as
 * CountryModel.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public class DepositLocationModel : BaseModel<DepositLocation, IGenericTable<ITableField>>
    {
        #region Static
        /// <summary>
        /// DepositLocationType: Quarantine
        /// </summary>
        public static int QuarantineDepositLocationTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:Quarantine");
        /// <summary>
        /// DepositLocationType: Cutter
        /// </summary>
        public static int CutterDepositLocationTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:Cutter");
        /// <summary>
        /// DepositLocationType: Cliché
        /// </summary>
        public static int ClichèDepositLocationTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:Clichè");
        /// <summary>
        /// DepositLocationType: F.GOOD
        /// </summary>
        public static int FinishedGoodDepositLocationTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:FinishedGood");
        /// <summary>
        /// DepositLocationType: FS_SH
        /// </summary>
        public static int SemiFinishedGoodDepositLocationTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:SemiFinishedSheet");
        /// <summary>
        /// DepositLocationType: Ink
        /// </summary>
        public static int InkDepositLocationTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:Ink");
        /// <summary>
        /// DepositLocationType: Other
        /// </summary>
        public static int OtherDepositLocationTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:Other");
        /// <summary>
        /// DepositLocationType: R.MAT
        /// </summary>
        public static int RawMaterialDepositLocationTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:RawMaterial");
        /// <summary>
        /// DepositLocationType: Pre-Machine
        /// </summary>
        public static int PreMachineDepositLocationTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:PreMachine");
        /// <summary>
        /// DepositLocationType: Post-Machine
        /// </summary>
        public static int PostMachineDepositLocationTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:PostMachine");
        #endregion


        /// <summary>
        /// Cache for the Tables metadata row, filled on the first read of Table.
        /// </summary>
        private IGenericTable<ITableField> _table;
        /// <summary>
        /// Loaded on the first read of LocationType and kept until the LocationType setter replaces
        /// it; it is not stored on the entity.
        /// </summary>
        private ComboBoxItem _locationType;
        /// <summary>
        /// View-side flags set through SetIsDefault and SetIsDefaultSplit; they are not written to
        /// the entity.
        /// </summary>
        private bool _isDefault;
        private bool _isDefaultSplit;

        /// <summary>
        /// The same lazy load-and-cache as in CountryModel, but for the Tables row whose EntityName
        /// is "DepositLocation"; First throws if that row is missing.
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table is null)
                {
                    using var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    db.Configuration.LazyLoadingEnabled = false;
                    _table = db.Tables.Where(x => x.EntityName == "DepositLocation").First();
                }
                return _table;
            }
        }
        public TableModel TableModel => new TableModel(Table as Table);
        /// <summary>
        /// The getter has a side effect: unless the entity's LocationTypeId equals the configured
        /// PreMachine or PostMachine id, it sets MachineId and Machine to null before returning
        /// false. For example, switching a post-machine location to the Quarantine type and letting
        /// a bound view re-read this property drops its machine link.
        /// </summary>
        public bool IsMachinesComboBoxEnabled
        {
            get
            {
                // Both ids are read from AppSettings on each evaluation, using the same keys as
                // PreMachineDepositLocationTypeId and PostMachineDepositLocationTypeId.
                if (Entity.LocationTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:PreMachine") || Entity.LocationTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositLocationTypes:PostMachine"))
                {
                    return true;
                }

                Entity.MachineId = null;
                Entity.Machine = null;
                return false;
            }
        }
        /// <summary>
        /// The setter writes straight to the entity and also notifies LocationType and
        /// IsMachinesComboBoxEnabled, so bound views re-read both. That re-read is what clears the
        /// machine for non-machine types.
        /// </summary>
        public int LocationTypeId
        {
            get { return Entity.LocationTypeId; }
            set
            {
                Entity.LocationTypeId = value;
                NotifyPropertyChanged("LocationTypeId");
                NotifyPropertyChanged("LocationType");
                NotifyPropertyChanged("IsMachinesComboBoxEnabled");
            }
        }
        public ComboBoxItem LocationType
        {
            get
            {
                // Looked up through a ComboBoxItemModel by the current LocationTypeId.
                // FirstOrDefault leaves the cache null when no item has that id, so the lookup
                // runs again on the next read.
                if (_locationType is null)
                {
                    // The using declaration disposes the model when the if block ends.
                    using var model = new ComboBoxItemModel() { };
                    _locationType = model.GetEntities(x => x.Id == LocationTypeId).FirstOrDefault();
                }
                return _locationType;
            }
            // Only the cached item and the notifications change here; Entity.LocationTypeId is not
            // updated from the assigned item.
            set
            {
                _locationType = value;
                NotifyPropertyChanged("LocationType");
                NotifyPropertyChanged("IsMachinesComboBoxEnabled");
            }
        }
        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                _isDefault = value;
                NotifyPropertyChanged("IsDefault");
            }
        }
        public bool IsDefaultSplit
        {
            get { return _isDefaultSplit; }
            set
            {
                _isDefaultSplit = value;
                NotifyPropertyChanged("IsDefaultSplit");
            }
        }



        #region Constructors
        /// <summary>
        /// Create a new DepositLocationModel instance.
        /// </summary>
        public DepositLocationModel() : base() { }
        /// <summary>
        /// Creates a new DepositLocationModel instance from an existing entity.
        /// </summary>
        /// <param name="depositLocationId">depositLocation id.</param>
        /// <param name="dbContext">Entity Framework's database context.</param>
        public DepositLocationModel(int depositLocationId, ErpDatabaseContainer dbContext) : base(depositLocationId, dbContext) { }
        /// <summary>
        /// Creates a new DepositLocationModel instance from an existing entity.
        /// </summary>
        /// <param name="depositLocationId">depositLocation id.</param>
        /// <param name="dbContext">Entity Framework's database context.</param>
        /// <param name="includes">Navigation properties to include.</param>
        public DepositLocationModel(int depositLocationId, ErpDatabaseContainer dbContext, List<string> includes) : base(depositLocationId, dbContext, includes) { }
        /// <summary>
        /// Creates a new DepositLocationModel instance from an existing entity.
        /// </summary>
        /// <param name="entity"><see cref="DepositLocation"/> entity.</param>
        public DepositLocationModel(DepositLocation entity = null) : base(entity ?? new DepositLocation()) { }
        #endregion


        #region ORM
        #region Methods
        /// <summary>
        /// Returns new DepositLocation entities for the deposit, one pair per machine whose
        /// IsDeleted is not true. A pre-machine location is added when fatherCollection has no
        /// undeleted pre-machine location for that machine, and likewise a post-machine one.
        /// Nothing is added to a context or saved here, and fatherCollection is only read.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<DepositLocation> GetMachinesLocations(Deposit deposit, System.Collections.ObjectModel.ObservableCollection<DepositLocation> fatherCollection)
        {
            var newLocations = new System.Collections.ObjectModel.ObservableCollection<DepositLocation>();
            using (var machineModel = new MachineModel())
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var machines = machineModel.GetEntities(x => x.IsDeleted != true).ToList();
                foreach (var machine in machines)
                {
                    // A location counts as existing only if it matches both the machine and the
                    // configured PreMachine type id and is not flagged deleted.
                    if (!fatherCollection.Any(x => x.MachineId == machine.Id && x.LocationTypeId == PreMachineDepositLocationTypeId && x.IsDeleted != true))
                    {
                        // Code and description are built from the machine's own: a machine coded
                        // M7 gives code PREM7 and a description of PRE followed by the machine's
                        // description.
                        var preDepositLocation = new DepositLocation
                        {
                            Code = $"PRE{machine.Code}",
                            DepositId = deposit.Id,
                            Description = $"PRE {machine.Description}",
                            MachineId = machine.Id,
                            LocationTypeId = PreMachineDepositLocationTypeId
                        };
                        // If an undeleted location in the database already uses the code, ".01" is
                        // appended, turning PREM7 into PREM7.01.
                        if (db.DepositLocations.Any(x => x.Code == preDepositLocation.Code && x.IsDeleted != true))
                        {
                            preDepositLocation.Code = $"PRE{machine.Code}.01";
                        }

                        newLocations.Add(preDepositLocation);
                    }
                    // The same construction for the post-machine location, with POST in place of
                    // PRE, e.g. POSTM7, or POSTM7.01 on a clash in the database.
                    if (!fatherCollection.Any(x => x.MachineId == machine.Id && x.LocationTypeId == PostMachineDepositLocationTypeId && x.IsDeleted != true))
                    {
                        var postDepositLocation = new DepositLocation
                        {
                            Code = $"POST{machine.Code}",
                            DepositId = deposit.Id,
                            Description = $"POST {machine.Description}",
                            MachineId = machine.Id,
                            LocationTypeId = PostMachineDepositLocationTypeId
                        };
                        if (db.DepositLocations.Any(x => x.Code == postDepositLocation.Code && x.IsDeleted != true))
                        {
                            postDepositLocation.Code = $"POST{machine.Code}.01";
                        }

                        newLocations.Add(postDepositLocation);
                    }
                }
            }


            return newLocations;
        }
        public void SetIsDefault(Deposit deposit)
        {
            // IsDefault becomes true only when the deposit has a default inbound location whose
            // GetHashCode equals this entity's; a null default always gives false. Assigning
            // through the property raises its change notification.
            IsDefault = (deposit.DefaultInboundLocation is not null && deposit.DefaultInboundLocation.GetHashCode() == Entity.GetHashCode());
        }
        public void SetIsDefaultSplit(Deposit deposit)
        {
            // The same hash-code comparison, made against the deposit's default split location,
            // sets IsDefaultSplit.
            IsDefaultSplit = (deposit.DefaultSplitDepositLocation is not null && deposit.DefaultSplitDepositLocation.GetHashCode() == Entity.GetHashCode());
        }
        public override DepositLocation GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<DepositLocation> result = db.DepositLocations;
                if (defaultIncludes is not null)
                {
                    foreach (var includePath in defaultIncludes)
                    {
                        result = result.Include(includePath);
                    }
                }

                // An untracked read on a short-lived context: the entity comes back detached, or
                // null when no row has the id.
                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        public override IEnumerable<DepositLocation> GetEntities(System.Linq.Expressions.Expression<Func<DepositLocation, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<DepositLocation> result = db.DepositLocations;
                if (defaultIncludes is not null)
                {
                    foreach (var includePath in defaultIncludes)
                    {
                        result = result.Include(includePath);
                    }
                }

                // ToList runs the query while the context is still open, and AsNoTracking leaves
                // every result detached.
                return result.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        public override DepositLocation Save(ErpDatabaseContainer dbContext)
        {
            // Any detached entity is passed to Add, which marks it Added whatever its Id, so
            // SaveChanges inserts it. An entity that dbContext already tracks is saved in whatever
            // state the context holds for it.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.DepositLocations.Add(Entity);
            }

            var result = dbContext.SaveChanges();
            // Entity is returned only when SaveChanges reports exactly one written row; otherwise
            // the result is null.
            if (result == 1)
            {
                return Entity;
            }

            return null;
        }
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }
        /// <summary>
        /// Without a context, one is created here and disposed after SaveChanges; a passed context
        /// stays open. First throws when no location has the id, and true means exactly one row was
        /// deleted.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool isNeedValidateChanges = false;
            if (dbContext is null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isNeedValidateChanges = true;
            }

            var entity = dbContext.DepositLocations.Where(x => x.Id == id).First();
            dbContext.DepositLocations.Remove(entity);
            var deleteCount = dbContext.SaveChanges();
            if (isNeedValidateChanges)
            {
                dbContext.Dispose();
            }
            if (deleteCount == 1)
            {
                return true;
            }
            return false;
        }
        #endregion
        #endregion
        #region Validation
        #region Variables

        #endregion
        #region Methods
        public override bool Validate()
        {
            if (Validator is null)
            {
                // DepositLocationValidator is created only when no validator is set, keeping any
                // assigned earlier, before the base model runs validation.
                Validator = new DepositLocationValidator();
            }

            return base.Validate();
        }
        #endregion
        #endregion
    }
}
