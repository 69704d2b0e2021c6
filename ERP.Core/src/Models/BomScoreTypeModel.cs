/*
 * Wraps one score row of a bill of materials (`BomScoreType`) for binding, adding change
 * notification, text entry of the value and display data looked up from the score type table. The
 * display getters (codes and colour) each open their own database context on every read, so their
 * results are not cached between calls. The orientation and default score type ids mostly come
 * from `AppSettings` on every access. Two shared placeholder instances stand for empty horizontal
 * and vertical scores. The entity queries load rows without change tracking.
 */
using System;
using System.Linq;
using System.Data.Entity;
using ERP.Domain;
using ERP.Database;
using ERP.Domain.Components;

namespace ERP.Core.Models
{
    public class BomScoreTypeModel : BaseModel<BomScoreType, IGenericTable<ITableField>>
    {
        private static int? _defaultHorizontalScoreTypeId;
        private static int _defaultVerticalScoreTypeId;
        private static int _defaultRibbonScoreTypeId;
        private static int _defaultVerticalCuttingScoreTypeId;
        private static int _defaultHorizontalCuttingScoreTypeId;

        /// <summary>
        /// Gives the score type's `Code` only when the type exists and is not a default one, so
        /// default scores show as blank; a missing type also gives an empty string.
        /// </summary>
        public string FormattedScoreTypeCode
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var scoreType = context.ScoreTypes.Where(x => x.Id == Entity.ScoreTypeId).FirstOrDefault();

                    if (scoreType != null)
                        return !scoreType.IsDefault ? scoreType.Code : String.Empty;

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Same rule as `FormattedScoreTypeCode`, but returns `ExternalCode`.
        /// </summary>
        public string FormattedScoreTypeExternalCode
        {
            get
            {
                using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var scoreType = context.ScoreTypes.Where(x => x.Id == Entity.ScoreTypeId).FirstOrDefault();

                    if(scoreType != null)
                        return !scoreType.IsDefault ? scoreType.ExternalCode : String.Empty;

                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Unlike the defaults below, the horizontal and vertical defaults are fixed ids in code,
        /// not settings.
        /// </summary>
        public static int? DefaultHorizontalScoreTypeId => 157;

        public static int DefaultVerticalScoreTypeId => 156;

        public static int DefaultRibbonScoreTypeId => AppSettings.GetValue<int>("ManufacturingInformations.DefaultRibbonScoreTypeId");

        public static int DefaultVerticalCuttingScoreTypeId => AppSettings.GetValue<int>("ManufacturingInformations.DefaultCuttingVerticalScoreTypeId");

        public static int DefaultHorizontalCuttingScoreTypeId => AppSettings.GetValue<int>("ManufacturingInformations.DefaultCuttingHorizontalScoreTypeId");

        public static int HorizontalOrientationId
        {
            get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:Horizontal");
        }
        public static int VerticalOrientationId
        {
            get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:Vertical");
        }
        public static int RibbonOrientationId
        {
            get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:Ribbon");
        }
        public static int CuttingVerticalOrientationId
        {
            get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:CuttingVertical");
        }
        public static int CuttingHorizontalOrientationId
        {
            get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ScoreOrientation:CuttingHorizontal");
        }

        public Action<int> ScoreTypeAction { get; set; }
        /// <summary>
        /// Setting a non-null id calls `ScoreTypeAction` with the row's `Sequence` before the
        /// change is announced; setting null skips the callback.
        /// </summary>
        public int? ScoreTypeId
        {
            get => this.Entity.ScoreTypeId;
            set
            {
                Entity.ScoreTypeId = value; 

                if(Entity.ScoreTypeId.HasValue && ScoreTypeAction != null)
                {
                    ScoreTypeAction(Entity.Sequence);                    
                }
                NotifyPropertyChanged(nameof(ScoreTypeId));
            }
        }

        /// <summary>
        /// Reads `Color` only for score types that are not deleted; an unknown, deleted or
        /// null-coloured type falls back to a fully transparent "#00000000".
        /// </summary>
        public string ScoreColorHexString
        {
            get
            {
                using(var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.ScoreTypes.Where(x => !x.IsDeleted && x.Id == Entity.ScoreTypeId).Select(x => x.Color).FirstOrDefault() ?? "#00000000";
                }
            }                
        }

        /// <summary>
        /// Splits an "#AARRGGBB" string into four base-16 bytes, e.g. "#FF102030" gives (255, 16,
        /// 32, 48). The string must be at least nine characters or `Substring` throws. Each of the
        /// four reads of `ScoreColorHexString` runs its own query.
        /// </summary>
        public (int, int, int, int) ScoreColorARGB => (Convert.ToInt32(ScoreColorHexString.Substring(1, 2), 16), Convert.ToInt32(ScoreColorHexString.Substring(3, 2), 16),
                                                       Convert.ToInt32(ScoreColorHexString.Substring(5, 2), 16), Convert.ToInt32(ScoreColorHexString.Substring(7, 2), 16));

        #region Cons

        public BomScoreTypeModel()
        {

        }

        /// <summary>
        /// A new `TableModel` is built on every read around `Table` cast to `ERP.Database.Table`.
        /// </summary>
        public TableModel TableModel
        {
            get
            {
                return new TableModel(this.Table as ERP.Database.Table);
            }
        }

        #region Fields
        private int _visualValue;
        #endregion

        /// <summary>
        /// Held only in this model and never written to the entity.
        /// </summary>
        public int VisualValue
        {
            get => _visualValue;
            set
            {
                _visualValue = value;
                NotifyPropertyChanged(nameof(VisualValue));
            }
        }
        public int Value
        {
            get => Entity.Value;
            set
            {
                Entity.Value = value;
                NotifyPropertyChanged(nameof(Value));
            }
        }

        public bool IsEmpty { get; set; }
        /// <summary>
        /// Null or empty input marks the score empty and stores 0. Text that fails to parse also
        /// stores 0 but leaves `IsEmpty` false, so "abc" reads back as "0". The getter returns null
        /// while empty.
        /// </summary>
        public string StringValue
        {
            get
            {
                if (IsEmpty)
                    return null;

                return Value.ToString();
            }

            set
            {
                IsEmpty = string.IsNullOrEmpty(value);

                if (!IsEmpty)
                {
                    int.TryParse(value, out int currentValue);
                    Value = currentValue;
                }
                else
                {
                    Value = 0;
                }
                    
                NotifyPropertyChanged(nameof(StringValue));
                NotifyPropertyChanged(nameof(Value));
            }

        }

        /// <summary>
        /// Clearing goes through `StringValue` to set `IsEmpty` and zero the value. The default
        /// type is then written straight to the entity, so `ScoreTypeAction` is not called and no
        /// change is raised for `ScoreTypeId`.
        /// </summary>
        public void ClearValue()
        {
            StringValue = null;
            Entity.ScoreTypeId = IsVertical ? DefaultVerticalScoreTypeId : DefaultHorizontalScoreTypeId;
        }

        /// <summary>
        /// Any orientation other than the configured vertical one, including ribbon and cutting,
        /// counts as horizontal here.
        /// </summary>
        public bool IsVertical => Entity.OrientationId == VerticalOrientationId;

        /// <summary>
        /// Copies only `BomId`, `OrientationId`, `ScoreTypeId`, `Value` and `IsEmpty`. The clone
        /// has no `Id` or `Sequence`, a zero `VisualValue` and no `ScoreTypeAction`.
        /// </summary>
        public BomScoreTypeModel Clone()
        {
            return new BomScoreTypeModel()
            {
                Entity = new BomScoreType()
                {
                    BomId = Entity.BomId,
                    OrientationId = Entity.OrientationId,
                    ScoreTypeId = Entity.ScoreTypeId,
                    Value = Entity.Value
                },
                IsEmpty = this.IsEmpty
            };
        }
        #endregion
        /// <summary>
        /// Built once when the type is first used, with the orientation setting read at that
        /// moment. It is a single mutable instance shared by every caller.
        /// </summary>
        public static BomScoreTypeModel EmptyHorizontalScore = new BomScoreTypeModel()
        {
            Entity = new BomScoreType()
            {
                OrientationId = HorizontalOrientationId,
                ScoreTypeId = DefaultHorizontalScoreTypeId
            },
            IsEmpty = true
        };

        public static BomScoreTypeModel EmptyVerticalScore = new BomScoreTypeModel()
        {
            Entity = new BomScoreType()
            {
                OrientationId = VerticalOrientationId,
                ScoreTypeId = DefaultVerticalScoreTypeId
            },
            IsEmpty = true
        };

        /// <summary>
        /// Applies each named include path, then returns the untracked row with that id, or null
        /// when there is none.
        /// </summary>
        public override BomScoreType GetEntity(int id, System.Collections.Generic.IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BomScoreType> query = context.BomsScoreTypes;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override System.Collections.Generic.IEnumerable<BomScoreType> GetEntities(System.Linq.Expressions.Expression<Func<BomScoreType, bool>> predicate, System.Collections.Generic.IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<BomScoreType> query = context.BomsScoreTypes;

                if (defaultIncludes != null)
                    foreach (var include in defaultIncludes)
                        query = query.Include(include);

                // `ToList` runs the query before the context is disposed at the end of the
                // `using`; a deferred query would fail when enumerated later.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        #region Constructor
        /// <summary>
        /// A null argument gets a fresh `BomScoreType`, so `Entity` is never null after this
        /// constructor.
        /// </summary>
        public BomScoreTypeModel(BomScoreType entity = null) : base(entity ?? new BomScoreType())
        {

        }
        #endregion
    }
}
