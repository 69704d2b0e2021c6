/*
 * Wraps one Machine entity for a WPF client and computes machine speeds and setup times for BOM
 * routings. Instance properties read and write the entity, rescale some stored values and raise
 * property-change notices, and a few of them open their own short-lived database context. The
 * static CalculateSpeed walks a tree of MachineAdjustment rules against the BOM, its quality and
 * the component's routing. Each matched rule is applied through MachineAdjustmentsValueTypes
 * before the walk descends into that rule's children. CalculateNewSpeed separately lowers a speed
 * that would finish before a minimum production time. The persistence overrides load detached
 * machines, save through a caller's context and delete a machine with its child collections.
 */
namespace ERP.Core.Models
{
    using ERP.Core.Components;
    using ERP.Database;
    using ERP.Domain;
    using ERP.Domain.Components;
    using ERP.Domain.Helpers;
    using ERP.Domain.Utilities.MathExtensions;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using CultureManager = Infralution.Localization.Wpf.CultureManager;
    using Properties = Properties.Resources;

    /// <summary>
    /// The generic arguments bind the base model to Machine entities and to the table description
    /// that Table returns. Entity, Validator, NotifyPropertyChanged and the constructors called
    /// below all come from BaseModel, since this class uses them without declaring them.
    /// </summary>
    public class MachineModel : BaseModel<Machine, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// Cache behind Table. It is null until the first read and is then kept for the life of
        /// this model, so a table definition changed later in the database is not seen by this
        /// instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Receives whatever is assigned through the IsCorrugator setter. The IsCorrugator getter
        /// does not read it and derives its answer from MachineGroupId instead.
        /// </summary>
        private bool? _isCorrugator;

        #endregion

        #region Properties

        /// <summary>
        /// The table definition is loaded once per instance and cached. The context is disposed
        /// right away, with lazy loading off so that no navigation property tries to reach the
        /// closed context later. First raises an exception if no table has the entity name
        /// "Machine".
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The database is queried only while the cache is empty. Every later read returns
                // the stored object without opening a context.
                if (this._table == null)
                {
                    // The connection string is taken from the shared manager at load time. The
                    // cached table therefore reflects whichever connection was selected on the
                    // first read, even if the selection changes afterwards.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // The entity name is matched exactly. Navigation properties of the
                        // returned table that this query did not load stay unloaded, because lazy
                        // loading is off and the context is gone by the time anyone reads them.
                        this._table = dbContext.Tables.Where(x => x.EntityName == "Machine").First();
                    }
                }

                return this._table;
            }
        }

        public TableModel TableModel
        {
            get
            {
                // A new TableModel wraps the cached table on every read, so two reads give two
                // different wrapper objects. The cast uses as, so an IGenericTable that is not a
                // Table reaches the constructor as null.
                return new TableModel(this.Table as Table);
            }
        }

        /// <summary>
        /// Returns the first non-deleted measure. If there is none, reading this property adds a
        /// new empty measure to the entity's collection, so a later save persists it.
        /// </summary>
        public MachineMeasure MachineMeasure
        {
            get
            {
                // Deleted measures are skipped but stay in the collection. When several live
                // measures exist, only the first one in the collection's order is ever returned,
                // so edits made through this property always reach that one.
                var result = this.Entity.MachineMeasure.Where(x => !x.IsDeleted).FirstOrDefault();

                if (result != null)
                {
                    return result;
                }

                // Created only when no live measure exists. Once it is in the collection, later
                // reads find it through the same filter as long as it is not marked deleted, so
                // repeated reads do not add more empty measures.
                result = new MachineMeasure();

                this.Entity.MachineMeasure.Add(result);

                return result;
            }
        }

        /// <summary>
        /// Exposed as the stored value times 60, as a whole number rounded to nearest. Null passes
        /// through in both directions.
        /// </summary>
        public int? MinimumProductionTime
        {
            get
            {
                // An unset time stays unset instead of showing as zero, so the view can tell a
                // missing value from a real zero.
                if (!this.Entity.MinimumProductionTime.HasValue)
                {
                    return null;
                }

                // Example: a stored 0.25 reads as 15. Math.Round on a decimal sends halves to the
                // even neighbour. A two-decimal stored value times 60 never ends in exactly .5, so
                // values written by the setter are not affected by that tie rule.
                return Convert.ToInt32(Math.Round(this.Entity.MinimumProductionTime.Value * 60));
            }

            set
            {
                if (!value.HasValue)
                {
                    this.Entity.MinimumProductionTime = null;
                }
                else
                {
                    // The value is divided by 60 in float, truncated to four decimals, then
                    // rounded to two. Example: 100 gives 1.6666…, then 1.6666, then 1.67 stored.
                    // Reading back gives 1.67 * 60 = 100.2, which rounds to 100. Some inputs do
                    // not round-trip exactly after the two-decimal rounding.
                    this.Entity.MinimumProductionTime = Math.Round(Convert.ToDecimal(Math.Truncate((value.Value / 60f) * 10000f) / 10000f), 2);
                }

                // Only this property is announced. The entity's own value changes without a
                // notice, so anything bound straight to the entity does not hear about the change
                // from here.
                this.NotifyPropertyChanged(nameof(this.MinimumProductionTime));
            }
        }

        /// <summary>
        /// Visible only when CanInfeederRotate is true. Null counts as false, so exactly one of
        /// this and the unchecked visibility is visible.
        /// </summary>
        public Visibility CanInfeederRotateCheckedVisibility
        {
            get
            {
                // HasValue is checked before Value so that reading Value never throws on an unset
                // flag. The unset case lands in the collapsed branch.
                if (!this.Entity.CanInfeederRotate.HasValue || !this.Entity.CanInfeederRotate.Value)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public Visibility CanInfeederRotateUncheckedVisibility
        {
            get
            {
                // The same test as the checked variant with the results swapped. An unset flag
                // returns Visible here, so the control shows as unchecked.
                if (!this.Entity.CanInfeederRotate.HasValue || !this.Entity.CanInfeederRotate.Value)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Opens a new context on every read and translates the resource key of the selected unit
        /// into the current UI culture. First raises an exception when SpeedMeasureUnitId matches
        /// no combo box item.
        /// </summary>
        public string SpeedMeasureUnit
        {
            get
            {
                // The context is opened and disposed on each read, so every read of this property
                // costs one database query.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Only the resource key is selected, so one short string comes back instead of
                    // the whole combo box item.
                    var res = dbContext.ComboBoxItems.Where(x => x.Id == this.Entity.SpeedMeasureUnitId).Select(x => x.NameResourceKey).First();

                    // ResourceManager.GetString returns null when the key is found neither in the
                    // current UI culture nor in its fallbacks, and that null is passed on to the
                    // caller.
                    return Properties.ResourceManager.GetString(res, CultureManager.UICulture);
                }
            }
        }

        /// <summary>
        /// A plain auto-property. It is not written to the entity, and setting it raises no
        /// property-change notice.
        /// </summary>
        public BomRouting ImportedFrom { get; set; }

        /// <inheritdoc cref="Machine"/>
        public bool IsCutting
        {
            get
            {
                // Every cutting mode id other than the configured NotCutting id counts as cutting,
                // including ids that no setting names. Example: with NotCutting configured as 5, a
                // mode of 5 gives false and any other value gives true.
                var possibleValue = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");

                return this.Entity.CuttingModeId != possibleValue;
            }
        }

        /// <inheritdoc cref="Entity"/>
        public bool IsPrinting => this.Entity.PrintingUnits.HasValue ? this.Entity.PrintingUnits.Value > 0 : false;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is that the selected group is corrugator/converter.
        /// </summary>
        public bool? IsCorrugator
        {
            // Computed from the machine group on every read.
            get => this.Entity.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
            set
            {
                // Later reads still come from MachineGroupId, not from this field. To change what
                // IsCorrugator reports, the machine group has to change.
                this._isCorrugator = value;

                // The notice makes bindings re-read the getter, so the view shows the value
                // derived from the group, whatever was assigned.
                this.NotifyPropertyChanged(nameof(this.IsCorrugator));
            }
        }

        /// <summary>
        /// The machine's code and description, "code - description", empty parts left out.
        /// </summary>
        public string FullName => string.Join(" - ", new[] { this.Entity.Code?.Trim(), this.Entity.Description?.Trim() }.Where(component => component != null && component != ""));

        /// <inheritdoc cref="Machine.MachineGroupId"/>
        public int MachineGroupId
        {
            get => this.Entity.MachineGroupId;
            // Changing the group recomputes CanLaminate each time, overwriting any value set by
            // hand. It also forces IsCorrugator to false unless the new group is the corrugator
            // group.
            set
            {
                // The entity is written first so that the getter and the comparisons below already
                // see the new group id.
                this.Entity.MachineGroupId = value;
                // The IsCorrugator getter already reflects the new group, so this assigns true
                // exactly when the new id equals the configured corrugator group id, and false
                // otherwise. The assignment raises one notice through the setter. Example: moving
                // from the corrugator group to any other group assigns false.
                this.IsCorrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator") != this.MachineGroupId ? false : this.IsCorrugator;
                // Example: when the new id equals the configured laminator group id, CanLaminate
                // becomes true. Switching away from that group sets it back to false.
                this.Entity.CanLaminate = this.Entity.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Laminator");

                // This is a second IsCorrugator notice after the one the setter raised, so
                // listeners may react twice to one group change.
                this.NotifyPropertyChanged(nameof(this.IsCorrugator));
                this.NotifyPropertyChanged(nameof(this.MachineGroupId));
            }
        }

        /// <inheritdoc cref="Machine.InkQuantity"/>
        [Display(Name = nameof(ResourcesModel.InkQuantity_gm2), ResourceType = typeof(ResourcesModel))]
        public decimal? InkQuantity_gm2
        {
            // The stored value is in units a thousand times larger than the displayed g/m².
            // Example: 5 g/m² is stored as 0.005 and shown again as 5.
            get => this.Entity.InkQuantity == null ? null : this.Entity.InkQuantity * 1000;
            // Decimal division keeps the digits exactly: 2.5 g/m² is stored as 0.0025. Clearing
            // the field stores null rather than zero.
            set => this.Entity.InkQuantity = value == null ? null : value / 1000;
        }

        /// <inheritdoc cref="Machine.PaintQuantity"/>
        [Display(Name = nameof(ResourcesModel.PaintQuantity_gsm2), ResourceType = typeof(ResourcesModel))]
        public decimal? PaintQuantity_gm2
        {
            // Uses the same factor of 1000 as the ink quantity.
            get => this.Entity.PaintQuantity == null ? null : this.Entity.PaintQuantity * 1000;
            // Example: 12 g/m² is stored as 0.012 and reads back as 12.000, because decimal
            // multiplication keeps the scale of its operands.
            set => this.Entity.PaintQuantity = value == null ? null : value / 1000;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves Entity to whatever the base class does without arguments. Unlike the Machine
        /// overload, it does not create a new Machine here.
        /// </summary>
        public MachineModel()
        {
        }

        /// <summary>
        /// The id and the caller's context go to the base constructor unchanged. This class does
        /// not dispose that context.
        /// </summary>
        public MachineModel(int machineId, ErpDatabaseContainer dbContext) : base(machineId, dbContext)
        {
        }

        /// <summary>
        /// Works like the previous overload, with the list of navigation paths also passed through
        /// to the base unchanged.
        /// </summary>
        public MachineModel(int machineId, ErpDatabaseContainer dbContext, List<string> includes) : base(machineId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null argument creates a new, unsaved Machine so that Entity is never null.
        /// </summary>
        public MachineModel(Machine entity = null) : base(entity ?? new Machine())
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Walks a tree of machine adjustments to derive the speed, or the setup time when
        /// isProductionAdjustment is false. In setup mode the "speed" ref parameter carries the
        /// setup time. At each level, adjustments are tested in the order of the list. The first
        /// one whose condition holds is applied, then its children are evaluated recursively, and
        /// the method returns. Later siblings are never considered after a match. If nothing
        /// matches at a level, speed and minimumProductionTime keep the values they came in with.
        /// The result accumulates down one path from the root to the deepest matching descendant.
        /// </summary>
        public static void CalculateSpeed(Bom bom, ref decimal speed, ref decimal? minimumProductionTime, List<MachineAdjustment> machineAdjustments, BomComponent bomComponent, ErpDatabaseContainer dbContext, decimal? quantity = null, int? qualityId = null, bool isProductionAdjustment = true)
        {
            // Declared before the overwrite checks and left null when one of them returns, since
            // the early exits need no quality.
            Quality quality = null;
            // A speed overwritten on the routing wins over every rule, and so does an overwritten
            // setup time in setup mode. The tree is not read at all in that case. A missing
            // overwritten minimum production time becomes 0 rather than null. The overwritten
            // setup time forces the minimum to 0.
            if (bomComponent.BomRouting.OverwrittenSpeed.HasValue && isProductionAdjustment)
            {
                // The routing's overwritten value replaces whatever speed the caller passed in. No
                // adjustment value or child rule touches it afterwards.
                speed = bomComponent.BomRouting.OverwrittenSpeed.Value;
                // Example: an overwritten speed of 1200 with no overwritten minimum yields speed
                // 1200 and minimum 0. A later CalculateNewSpeed with minimum 0 then keeps 1200 for
                // any non-negative quantity.
                minimumProductionTime = bomComponent.BomRouting.OverwrittenMinimumProductionTime ?? 0m;

                return;
            }
            else if (bomComponent.BomRouting.OverwrittenSetUpTime.HasValue && !isProductionAdjustment)
            {
                // In setup mode the overwritten setup time comes back through the speed parameter,
                // not through a separate value. A production overwrite is not consulted in this
                // mode.
                speed = bomComponent.BomRouting.OverwrittenSetUpTime.Value;
                minimumProductionTime = 0m;

                return;
            }

            // An explicit qualityId overrides the BOM's production quality. The quality is loaded
            // with First, so a missing quality row raises an exception before any rule is tested.
            // FluteDefinition is included because the flute conditions below read it.
            var productionQualityId = qualityId ?? bom.BomDetail.ProductionQualityId;
            // This runs on every call, including each recursive call and calls with an empty
            // adjustment list, so each level of the tree re-reads the quality. After First
            // succeeds, quality is never null for the rest of the method.
            quality = dbContext.Qualities.Where(x => x.Id == productionQualityId).Include(nameof(FluteDefinition)).First();

            // Condition and relation ids come from AppSettings and are read again for each
            // comparison. The same setting keys must map to the ComboBoxItems ids stored on the
            // adjustments. Relation values are stored as text and parsed per condition: as int,
            // decimal or bool. A value that does not parse in the expected form raises an
            // exception instead of being skipped.
            foreach (var adjustment in machineAdjustments)
            {
                // Within a condition the relations are tried as =, <=, >= in that order. An
                // adjustment carries one relation id, so at most one comparison applies. When it
                // fails, the later blocks test other condition ids, and the loop moves on to the
                // next sibling.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:BoxWidth"))
                {
                    // Because && short-circuits, int.Parse runs only after the relation id
                    // matches. A relation value written with decimals, such as "250.5", raises a
                    // FormatException at that point instead of failing the match.
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && bom.BomDetail.BoxWidth == int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // The value works on the figure accumulated so far, so a child refines its
                        // parent's result. Example: base 200, then a parent Add% "10" gives 220,
                        // then a child AddValue "-20" gives 200.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        // The minimum production time is replaced only when the matched adjustment
                        // defines one. Otherwise the value from an ancestor, or from the caller,
                        // carries through.
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        // Child rules are those of the same machine and the same mode (production
                        // or setup) whose father is this adjustment and which are not deleted.
                        // They are ordered by Sequence, and that order decides which child matches
                        // first.
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        // quantity and the original qualityId are passed down unchanged, so
                        // children see the same inputs as their parent.
                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        // Returning right after the recursion ends this level. Whatever the
                        // children did, matched or not, is the final result, and later siblings
                        // are never tested.
                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bom.BomDetail.BoxWidth <= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Example for <=: a BoxWidth of 300 against a relation value "400"
                        // matches, while 450 does not. Equality also passes this relation.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        // Children are looked up by this adjustment's MachineId, so a child row
                        // recorded under another machine is not found even if its
                        // FatherMachineAdjustmentId points here.
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        // Recursion depth equals the length of the matched path, and nothing here
                        // limits it, so the father links must form a tree along any path that can
                        // match.
                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bom.BomDetail.BoxWidth >= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Because >= also accepts equality, a later sibling "=" rule with the same
                        // value is never reached once this one matches. The Sequence order decides
                        // which of the two wins.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // Same three relations as the width rule, read from BomDetail.BoxLength. An
                // adjustment whose condition is length never enters the width or height blocks.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:BoxLength"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && bom.BomDetail.BoxLength == int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Example: an ancestor set the minimum to 2 and this rule defines none, so
                        // 2 is passed down. If this rule defines 3, its children start from 3.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        // Child rules are read from the database, so adjustments added to the
                        // context but not yet saved do not take part in the tree.
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bom.BomDetail.BoxLength <= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Example: a length rule "<= 600" with a BoxLength of 600 matches, because
                        // equality passes. A BoxLength of 601 falls through to the next sibling.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bom.BomDetail.BoxLength >= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Example for >=: BoxLength 800 against "800" or "750" matches. Against
                        // "900" it does not, and the loop continues with the next sibling.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // Height rules follow the width and length pattern against BomDetail.BoxHeight,
                // with the relation value parsed as an int.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:BoxHeight"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && bom.BomDetail.BoxHeight == int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // This adjustment is applied once before descending. Siblings that did not
                        // match contribute nothing to the result.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bom.BomDetail.BoxHeight <= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Height "<=" example: relation value "120" with a BoxHeight of 100
                        // matches, and the children of this rule are evaluated next.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bom.BomDetail.BoxHeight >= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Example: BoxHeight 150 against ">= 120" matches. Against ">= 200" the
                        // loop continues to the next sibling, and this rule's children are never
                        // read.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // Quantity rules apply only when the caller supplied a quantity. When quantity is
                // null, these rules never match.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:Quantity")
                    && quantity.HasValue)
                {
                    // HasValue was checked on entry, so the lifted comparison sees a real
                    // quantity. decimal.Parse uses the current culture, so a value saved as "1.5"
                    // reads differently where the comma is the decimal separator.
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && quantity == decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Example: quantity 5000 with a "=" rule of "5000" matches. "5000.00" also
                        // matches, because decimal equality ignores trailing zeros.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && quantity <= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Example: quantity 800 against "<= 1000" matches, and the children then
                        // test their own conditions against the same 800.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && quantity >= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Example: quantity 20000 against ">= 10000" matches, and the children
                        // then test further conditions for the same quantity.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The paper-type condition gathers every liner and flute paper of the quality,
                // with unset slots dropped. It compares their codes with all spaces removed. It
                // matches when any code contains the configured value as a substring, so "K12"
                // also matches "K125". Only the "=" relation is handled.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:PaperType") && quality != null)
                {
                    // The seven slots are gathered in a fixed order, with unset ones as 0. The
                    // order does not affect the result, because any one matching code is enough.
                    var paperTypeIds = new List<int>();
                    paperTypeIds.Add(quality.Innerliner1Id ?? 0);
                    paperTypeIds.Add(quality.Flute1Id ?? 0);
                    paperTypeIds.Add(quality.Innerliner2Id ?? 0);
                    paperTypeIds.Add(quality.Flute2Id ?? 0);
                    paperTypeIds.Add(quality.Innerliner3Id ?? 0);
                    paperTypeIds.Add(quality.Flute3Id ?? 0);
                    paperTypeIds.Add(quality.OuterlinerId ?? 0);
                    // An empty list yields no codes, so a quality with no papers never matches
                    // this rule. A paper used in two slots yields its code once, since the query
                    // returns each PaperTypes row at most once.
                    var ids = paperTypeIds.Where(x => x != 0).ToList();
                    // ToList runs the query before Replace is applied, so the space stripping
                    // happens in memory rather than in SQL.
                    var qualityCodes = dbContext.PaperTypes.Where(x => ids.Contains(x.Id)).Select(x => x.Code).ToList().Select(x => x.Replace(" ", string.Empty)).ToList();

                    // string.Contains is ordinal and case-sensitive here, so "k12" does not match
                    // "K125". Spaces are removed from both sides, so "K 12" matches "K12".
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=") && qualityCodes.Any(x => x.Contains(adjustment.AdjustmentRelationValue.Replace(" ", string.Empty))))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The flute-number rule compares the length of the flute definition code, one
                // character per flute. It is skipped for Murado qualities and only supports "=".
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:FluteNumber") && quality.Type != QualityType.Murado
                    && adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && quality.FluteDefinition.Code.Length == int.Parse(adjustment.AdjustmentRelationValue))
                {
                    // Example: a flute definition with a two-character code matches a relation
                    // value "2". The Murado test comes first in the chain, so FluteDefinition is
                    // not read for those qualities.
                    speed = MachineAdjustmentsValueTypes(speed, adjustment);
                    minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                    var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                    CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                    return;
                }

                // Flute type matches the flute definition's ExternalCode exactly, case and spaces
                // included. It is skipped for Murado qualities.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:FluteType") && quality.Type != QualityType.Murado
                    && adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && quality.FluteDefinition.ExternalCode == adjustment.AdjustmentRelationValue)
                {
                    // Only the = relation reaches this block. A FluteType rule stored with any
                    // other relation id falls through every block and never matches.
                    speed = MachineAdjustmentsValueTypes(speed, adjustment);
                    minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                    var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                    CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                    return;
                }

                // Finishing, FEFCO box and processing rules are tested only when the related id is
                // set and non-zero. The referenced row is then loaded with First, so a dangling id
                // raises an exception.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:Finishing") && !bom.BomDetail.FinishingId.IsNullOrZero())
                {
                    // The finishing row is loaded only after the condition id matches, so trees
                    // without finishing rules cost no query. The row is loaded again for each
                    // finishing rule tested.
                    var finishing = dbContext.Finishings.Where(x => x.Id == bom.BomDetail.FinishingId).First();

                    // Finishing codes are compared exactly, with case and spaces, and only under
                    // the = relation. A "<=" or ">=" rule on finishing never matches.
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && finishing.Code == adjustment.AdjustmentRelationValue)
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // This rule compares the FEFCO box's ExternalCode. The FefcoBoxCode rule further
                // down compares its Code instead, so the two conditions expect different stored
                // values.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:FefcoBox") && !bom.BomDetail.FefcoBoxId.IsNullOrZero())
                {
                    // The box is fetched once for this rule and used for the single relation test
                    // below.
                    var fefcoBox = dbContext.FefcoBoxes.Where(x => x.Id == bom.BomDetail.FefcoBoxId).First();

                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && fefcoBox.ExternalCode == adjustment.AdjustmentRelationValue)
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The processing id comes from the component's routing, not from the BOM detail,
                // so different components of one BOM can match different processing rules.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:Processing") && !bomComponent.BomRouting.MachineProcessingId.IsNullOrZero())
                {
                    // Example: a routing whose processing has Code "P1" matches a relation value
                    // of exactly "P1". "p1" does not.
                    var machineProcessing = dbContext.MachineProcessings.Where(x => x.Id == bomComponent.BomRouting.MachineProcessingId).First();

                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && machineProcessing.Code == adjustment.AdjustmentRelationValue)
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The glued rule reads IsGlued from the BOM's FEFCO box. AdjustmentRelationValue
                // must be "true" or "false" in the form bool.Parse accepts.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:FefcoIsGlued") && !bom.BomDetail.FefcoBoxId.IsNullOrZero())
                {
                    // The FEFCO box is loaded here even if the FefcoBox block loaded it for
                    // another adjustment. Each rule reads it on its own.
                    var fefcoBox = dbContext.FefcoBoxes.Where(x => x.Id == bom.BomDetail.FefcoBoxId).First();

                    // bool.Parse ignores case and surrounding white space, so "True" and " false "
                    // are accepted. Any other text, such as "1", raises a FormatException.
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && fefcoBox.IsGlued == bool.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The number of colours is counted from the routing's non-deleted Processing
                // materials whose product type is Color. This takes one database query per
                // material.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:ColorsNumber"))
                {
                    // Both ids are read from settings each time a colour rule is tested. The
                    // Processing type selects materials, and the Color type is tested per product
                    // below.
                    var processing = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                    var colorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Color");
                    // Every live Processing material is collected regardless of its product type,
                    // and the colour test happens in the loop. Duplicates stay, so one colour
                    // product listed twice counts as two colours.
                    var materialsWithProductTypeColorIds = bomComponent.BomRouting.BomRoutingMaterials.Where(x => x.TypeId == processing && !x.IsDeleted).Select(x => x.ProductId).ToList();
                    var actualNumberOfColors = 0;

                    foreach (var productId in materialsWithProductTypeColorIds)
                    {
                        if (dbContext.Products.Any(x => x.Id == productId && x.ProductGroup.Material.ProductTypeId == colorId))
                        {
                            // Example: three Processing materials, two of them colour products,
                            // give a count of 2 before the InksNumber rules below.
                            actualNumberOfColors++;
                        }
                    }

                    // With Estimates.PreferTheoreticalInksNumber on and at least one colour
                    // counted, the BOM's InksNumber replaces the count. Without the setting,
                    // InksNumber is used only when no colour material was found. In both cases the
                    // replacement happens only if InksNumber is non-zero or
                    // CustomizedCode.IsRalvoro() is true, and a null InksNumber becomes 0.
                    // Example: 3 colour materials, InksNumber 4 and the setting on gives 4. With
                    // the setting off, the count stays 3.
                    if (AppSettings.GetValue<bool>("Estimates.PreferTheoreticalInksNumber") && actualNumberOfColors > 0)
                    {
                        // Example: count 2, setting on, InksNumber null and IsRalvoro false: the
                        // test fails and the count stays 2. With IsRalvoro true, the same case
                        // gives 0, since a null InksNumber becomes 0.
                        if (!bom.BomDetail.InksNumber.IsNullOrZero() || CustomizedCode.IsRalvoro())
                        {
                            actualNumberOfColors = bom.BomDetail.InksNumber ?? 0;
                        }
                    }
                    else if (actualNumberOfColors == 0)
                    {
                        // With the setting on but no colour counted, the first test fails and this
                        // branch still runs, so a zero count takes InksNumber whatever the
                        // setting. Example: no colour materials and InksNumber 4 give 4.
                        if (!bom.BomDetail.InksNumber.IsNullOrZero() || CustomizedCode.IsRalvoro())
                        {
                            actualNumberOfColors = bom.BomDetail.InksNumber ?? 0;
                        }
                    }

                    // The int count is widened to decimal for the comparison, so "2.0" matches a
                    // count of 2, while "2.5" matches no whole count under "=".
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && actualNumberOfColors == decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && actualNumberOfColors <= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && actualNumberOfColors >= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // Special colours are counted like colours but from products of type SpecialColor.
                // Here InksNumber replaces the count only under the PreferTheoreticalInksNumber
                // setting with a non-zero count. A count of zero is kept as is.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:SpecialColorsNumber"))
                {
                    // SpecialColor is the product type tested in the loop. The material filter is
                    // the same Processing type as for ordinary colours.
                    var processing = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                    var specialColorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:SpecialColor");
                    // As with colours, every live Processing material is listed, and a
                    // special-colour product listed twice counts twice.
                    var specialColorMaterialsWithProductTypeSpecialColorIds = bomComponent.BomRouting.BomRoutingMaterials.Where(x => x.TypeId == processing && !x.IsDeleted).Select(x => x.ProductId).ToList();
                    var actualNumberOfSpecialColors = 0;

                    foreach (var productId in specialColorMaterialsWithProductTypeSpecialColorIds)
                    {
                        if (dbContext.Products.Any(x => x.Id == productId && x.ProductGroup.Material.ProductTypeId == specialColorId))
                        {
                            actualNumberOfSpecialColors++;
                        }
                    }

                    // This reuses InksNumber, not a separate special-colour figure. Example: one
                    // special colour counted, setting on and InksNumber 4 give 4.
                    if (AppSettings.GetValue<bool>("Estimates.PreferTheoreticalInksNumber") && actualNumberOfSpecialColors > 0)
                    {
                        if (!bom.BomDetail.InksNumber.IsNullOrZero() || CustomizedCode.IsRalvoro())
                        {
                            actualNumberOfSpecialColors = bom.BomDetail.InksNumber ?? 0;
                        }
                    }

                    // With the setting off, the raw count is compared. With no special-colour
                    // products the count is 0, and only rules that accept 0 can match, such as "=
                    // 0" or "<= 1".
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && actualNumberOfSpecialColors == decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && actualNumberOfSpecialColors <= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && actualNumberOfSpecialColors >= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The paint count follows the same rules as the colour count, using the Paint
                // product type, PaintsNumber and the PreferTheoreticalPaintsNumber setting.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:PaintsNumber"))
                {
                    // The Paint product type and the separate
                    // Estimates.PreferTheoreticalPaintsNumber setting drive this count. The ink
                    // settings play no part.
                    var processing = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                    var paintId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Paint");
                    var paintMaterialsWithProductTypePaintIds = bomComponent.BomRouting.BomRoutingMaterials.Where(x => x.TypeId == processing && !x.IsDeleted).Select(x => x.ProductId).ToList();
                    var actualNumberOfPaints = 0;

                    foreach (var productId in paintMaterialsWithProductTypePaintIds)
                    {
                        if (dbContext.Products.Any(x => x.Id == productId && x.ProductGroup.Material.ProductTypeId == paintId))
                        {
                            actualNumberOfPaints++;
                        }
                    }

                    // Example: two paint products counted, setting on and PaintsNumber 3 give 3.
                    // With the setting off, the count stays 2.
                    if (AppSettings.GetValue<bool>("Estimates.PreferTheoreticalPaintsNumber") && actualNumberOfPaints > 0)
                    {
                        if (!bom.BomDetail.PaintsNumber.IsNullOrZero() || CustomizedCode.IsRalvoro())
                        {
                            actualNumberOfPaints = bom.BomDetail.PaintsNumber ?? 0;
                        }
                    }
                    else if (actualNumberOfPaints == 0)
                    {
                        // Reached whenever no paints are counted, whatever the setting. Example:
                        // PaintsNumber 1 turns a count of 0 into 1. A null PaintsNumber with
                        // IsRalvoro true leaves 0.
                        if (!bom.BomDetail.PaintsNumber.IsNullOrZero() || CustomizedCode.IsRalvoro())
                        {
                            actualNumberOfPaints = bom.BomDetail.PaintsNumber ?? 0;
                        }
                    }

                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && actualNumberOfPaints == decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && actualNumberOfPaints <= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && actualNumberOfPaints >= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The cutting, printing and glueing rules delegate the decision to
                // BomComponentModel for this component. They support only "=" against "true" or
                // "false".
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:HasCutter")
                    && adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && BomComponentModel.IsMachineCutting(bomComponent, dbContext) == bool.Parse(adjustment.AdjustmentRelationValue))
                {
                    // IsMachineCutting is evaluated only when both the condition id and the =
                    // relation id match, because && short-circuits. A rule value "false" matches
                    // when that call returns false.
                    speed = MachineAdjustmentsValueTypes(speed, adjustment);
                    minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                    var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                    CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                    return;
                }

                // As with the cutter rule, IsMachinePrinting is called only after both ids match,
                // and any relation other than = falls through without matching.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:IsPrinting")
                    && adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && BomComponentModel.IsMachinePrinting(bomComponent, dbContext) == bool.Parse(adjustment.AdjustmentRelationValue))
                {
                    speed = MachineAdjustmentsValueTypes(speed, adjustment);
                    minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                    var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                    CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                    return;
                }

                // IsMachineGlueing receives the same component and context. The rule matches when
                // its result equals the parsed bool.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:IsGlueing")
                    && adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && BomComponentModel.IsMachineGlueing(bomComponent, dbContext) == bool.Parse(adjustment.AdjustmentRelationValue))
                {
                    speed = MachineAdjustmentsValueTypes(speed, adjustment);
                    minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                    var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                    CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                    return;
                }

                // Sheet area is compared as a decimal. Example: M2Sheet 1.25 against "<= 1.5"
                // matches.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:M2Sheet"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && bom.BomDetail.M2Sheet == decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        // !x.IsDeleted selects the same children as the IsDeleted == false form
                        // used elsewhere, since IsDeleted is a plain bool in this filter.
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bom.BomDetail.M2Sheet <= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bom.BomDetail.M2Sheet >= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The grammage is the product's grammage when the BOM names a production quality
                // product. A null grammage becomes 0. Without such a product, it is the quality's
                // total grammage.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:ProductionQualityGrammage"))
                {
                    // QualityModel wraps the loaded quality and is disposed when the grammage rule
                    // finishes. TotalGrammage is read from it only when no product id is set.
                    using (var model = new QualityModel(quality))
                    {
                        // The product query runs even when the id is unset, and with a zero or
                        // null id the result is ignored. A non-zero id with no matching row leaves
                        // product null, and reading its grammage then raises a
                        // NullReferenceException.
                        var product = dbContext.Products.Where(x => x.Id == bom.BomDetail.ProductionQualityProductId).FirstOrDefault();

                        // Example: with a product of grammage 450, the rule compares 450. With no
                        // product id and a quality total of 520, it compares 520.
                        var value = bom.BomDetail.ProductionQualityProductId.IsNullOrZero() ? model.TotalGrammage : product.Grammage ?? 0;

                        if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                            && value == decimal.Parse(adjustment.AdjustmentRelationValue))
                        {
                            speed = MachineAdjustmentsValueTypes(speed, adjustment);
                            minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                            var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                            CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                            return;
                        }
                        else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && value <= decimal.Parse(adjustment.AdjustmentRelationValue))
                        {
                            speed = MachineAdjustmentsValueTypes(speed, adjustment);
                            minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                            var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                            CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                            return;
                        }
                        else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && value >= decimal.Parse(adjustment.AdjustmentRelationValue))
                        {
                            speed = MachineAdjustmentsValueTypes(speed, adjustment);
                            minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                            var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                            CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                            return;
                        }
                    }
                }

                // The m² per box value is recomputed through BomModel for each relation tested, so
                // each relation check may query again.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:M2Box"))
                {
                    // Because && short-circuits on the relation id, GetM2UnitFromBom runs only for
                    // the relation this rule carries, so at most once per rule tested. Example: a
                    // result of 0.8 matches "<= 1" but not ">= 1".
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && BomModel.GetM2UnitFromBom(bom.Id, dbContext) == decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && BomModel.GetM2UnitFromBom(bom.Id, dbContext) <= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && BomModel.GetM2UnitFromBom(bom.Id, dbContext) >= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && !x.IsDeleted).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // Dimension2 compares the sheet length and Dimension1 the sheet width.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:Dimension2"))
                {
                    // Dimension2 reads SheetLength as a decimal. Example: SheetLength 1200 against
                    // ">= 1000" matches.
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && bom.BomDetail.SheetLength == decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bom.BomDetail.SheetLength <= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bom.BomDetail.SheetLength >= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // Dimension1 reads SheetWidth. Example: SheetWidth 900 against "= 900.0" matches,
                // since both the parse and the comparison are decimal.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:Dimension1"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && bom.BomDetail.SheetWidth == decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bom.BomDetail.SheetWidth <= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bom.BomDetail.SheetWidth >= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        // Example: SheetWidth 1600 against ">= 1500" matches, so its children
                        // refine a speed already changed by this rule.
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // Unlike the sheet dimensions, piece width is parsed with int.Parse, so the
                // relation value must be a whole number. "300.5" raises a FormatException once the
                // relation id has matched.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:PieceWidth"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && bom.BomDetail.PieceWidth == int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bom.BomDetail.PieceWidth <= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bom.BomDetail.PieceWidth >= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // Piece length follows the same whole-number rule as piece width. Example:
                // PieceLength 450 against "<= 500" matches.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:PieceLength"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && bom.BomDetail.PieceLength == int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bom.BomDetail.PieceLength <= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bom.BomDetail.PieceLength >= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The output-count rule applies only when the adjustment's machine has a cutting
                // mode other than NotCutting. The machine is read by the adjustment's MachineId,
                // not from the routing.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:MainCutterOutput"))
                {
                    // First raises an exception if the adjustment's machine row is missing. The
                    // mode is read once for each output rule tested.
                    var machineIdCuttingModeId = dbContext.Machines.Where(x => x.Id == adjustment.MachineId).Select(x => x.CuttingModeId).First();

                    // For a machine in NotCutting mode the rule is skipped without matching, and
                    // the loop moves on to the next sibling.
                    if (machineIdCuttingModeId != AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting"))
                    {
                        // Example: a routing with NumberOut 4 matches "= 4" and ">= 3", but not
                        // "<= 2".
                        if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && bomComponent.BomRouting.NumberOut == int.Parse(adjustment.AdjustmentRelationValue))
                        {
                            speed = MachineAdjustmentsValueTypes(speed, adjustment);
                            minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                            var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                            CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                            return;
                        }
                        else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                            && bomComponent.BomRouting.NumberOut <= int.Parse(adjustment.AdjustmentRelationValue))
                        {
                            speed = MachineAdjustmentsValueTypes(speed, adjustment);
                            minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                            var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                            CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                            return;
                        }
                        else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                            && bomComponent.BomRouting.NumberOut >= int.Parse(adjustment.AdjustmentRelationValue))
                        {
                            speed = MachineAdjustmentsValueTypes(speed, adjustment);
                            minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                            var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                            CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                            return;
                        }
                    }
                }

                // Bundle and pallet quantities come from the component's routing, not from the BOM
                // detail. Example: QuantityPerBundle 25 matches "<= 50".
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:QuantityPerBundle"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && bomComponent.BomRouting.QuantityPerBundle == int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bomComponent.BomRouting.QuantityPerBundle <= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bomComponent.BomRouting.QuantityPerBundle >= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // Example: QuantityPerPallet 500 matches both ">= 400" and "= 500". Of such
                // siblings, the first one in Sequence order wins.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:QuantityPerPallet"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && bomComponent.BomRouting.QuantityPerPallet == int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bomComponent.BomRouting.QuantityPerPallet <= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bomComponent.BomRouting.QuantityPerPallet >= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // Glue points come from the BOM detail. Example: GluePoints 2 matches "= 2" and
                // "<= 3".
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:GluePoints"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && bom.BomDetail.GluePoints == int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bom.BomDetail.GluePoints <= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bom.BomDetail.GluePoints >= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The tool component count spans the routings of every non-deleted component in
                // the BOM, not only the one being calculated. It counts non-deleted tool
                // components whose tool product appears among those routings' materials.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:ToolComponentsNumber"))
                {
                    // The first ToList materialises the components, so the .Value dereference runs
                    // in memory after the null filter.
                    var bomRoutingIds = bom.BomComponents.Where(x => !x.IsDeleted && x.BomRoutingId != null).ToList().Select(x => x.BomRoutingId.Value).ToList();
                    // Only live materials of those routings are taken. Repeated product ids are
                    // kept but make no difference to the count below.
                    var bomRoutingMaterialsProductIds = dbContext.BomRoutingMaterials.Where(x => bomRoutingIds.Contains(x.BomRoutingId) && !x.IsDeleted).Select(x => x.ProductId).ToList();
                    // Each ToolComponent row is counted at most once, even when its tool's product
                    // appears in several materials, because the count runs over ToolComponents and
                    // only tests membership. Example: a tool with three live components whose
                    // product appears in two routings gives 3.
                    var toolComponentsCount = dbContext.ToolComponents.Count(x => bomRoutingMaterialsProductIds.Contains(x.Tool.ProductId) && !x.IsDeleted);

                    // Example for "=": a count of 3 matches "3" only. A BOM with no tool products
                    // gives 0, which matches "= 0" and any "<=" rule with a non-negative value.
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && toolComponentsCount == int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && toolComponentsCount <= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && toolComponentsCount >= int.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // quality was loaded at the start of this call, so IsTreated is read without
                // another query. Only "true" or "false" in a form bool.Parse accepts are valid
                // here.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:QualityIsTreated")
                    && adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && quality.IsTreated == bool.Parse(adjustment.AdjustmentRelationValue))
                {
                    speed = MachineAdjustmentsValueTypes(speed, adjustment);
                    minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                    var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                    CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                    return;
                }

                // Unlike the FefcoBox rule, this compares the box's Code, exactly and with case.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:FefcoBoxCode") && !bom.BomDetail.FefcoBoxId.IsNullOrZero())
                {
                    var fefcoBox = dbContext.FefcoBoxes.Where(x => x.Id == bom.BomDetail.FefcoBoxId).First();

                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && fefcoBox.Code == adjustment.AdjustmentRelationValue)
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The colour coverage condition reads BomDetail.InkCoverage, parsed and compared
                // as decimal. Example: InkCoverage 35 matches "<= 40".
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:ColorCoverage"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && bom.BomDetail.InkCoverage == decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && bom.BomDetail.InkCoverage <= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && bom.BomDetail.InkCoverage >= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // The slit dimension is the flap size reported by BomHelper.HasFlap. The cut count
                // and side it also returns, and its result, are not used here.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:SlitDimension"))
                {
                    // HasFlap is called for every slit rule tested, before any relation is
                    // checked. Example: a flap size of 30 matches "<= 40" but not "= 40".
                    BomHelper.HasFlap(bom, out int cuts, out int size, out BomHelper.FlapPosition side);
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && size == decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        // The children of a slit rule see the same BOM, so HasFlap runs again in
                        // any slit rule among them.
                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:<=")
                        && size <= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                    else if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:>=")
                        && size >= decimal.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }

                // IsFirstProduction is read from the BOM detail and compared with the parsed bool.
                // Only "=" is handled.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:IsFirstProduction"))
                {
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                        && bom.BomDetail.IsFirstProduction == bool.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        // The children are read under the same machine and mode as this
                        // first-production rule.
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();
                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);
                        return;
                    }
                }

                // This rule compares the routing's HasAdditionalTools flag with the parsed bool.
                if (adjustment.AdjustmentConditionId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsConditions:HasAdditionalTool"))
                {
                    // Example: a rule value "true" matches a routing with HasAdditionalTools set.
                    // This is the last condition tested for each adjustment before the loop moves
                    // to the next sibling.
                    if (adjustment.AdjustmentRelationId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsRelations:=")
                    && bomComponent?.BomRouting?.HasAdditionalTools == bool.Parse(adjustment.AdjustmentRelationValue))
                    {
                        speed = MachineAdjustmentsValueTypes(speed, adjustment);
                        minimumProductionTime = adjustment.MinimumProductionTime != null ? adjustment.MinimumProductionTime : minimumProductionTime;
                        var childrenAdjustments = dbContext.MachineAdjustments.Where(x => x.MachineId == adjustment.MachineId && x.IsProductionAdjustment == isProductionAdjustment && x.FatherMachineAdjustmentId == adjustment.Id && x.IsDeleted == false).OrderBy(x => x.Sequence).ToList();

                        CalculateSpeed(bom, ref speed, ref minimumProductionTime, childrenAdjustments, bomComponent, dbContext, quantity, qualityId, isProductionAdjustment);

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Applies one adjustment's value to the running figure and returns the result. The type is
        /// chosen by AdjustmentValueTypeId and compared against three configured ids: Add%,
        /// AddValue and Value. If the id matches none of them, the speed comes back unchanged.
        /// Every minus sign in AdjustmentValue is stripped and only sets the direction, so "-10"
        /// and "10-" both mean subtract 10. Example: speed 200 with Add% "-10" gives 200 / 100 * 10
        /// = 20, so the result is 180.
        /// </summary>
        private static decimal MachineAdjustmentsValueTypes(decimal speed, MachineAdjustment adjustment)
        {
            // isNegative records whether any minus sign was present. value receives the text with
            // those signs removed and is used by Add% and AddValue only.
            var isNegative = false;
            string value;
            // An empty or null AdjustmentValue counts as "0", so Add% and AddValue leave the speed
            // unchanged.
            if (!string.IsNullOrEmpty(adjustment.AdjustmentValue))
            {
                // Contains finds a minus anywhere, and Replace removes every one, so "--10" and
                // "10-" both become "10" with isNegative set.
                if (adjustment.AdjustmentValue.Contains("-"))
                {
                    isNegative = true;
                    value = adjustment.AdjustmentValue.Replace("-", string.Empty);
                }
                else
                {
                    value = adjustment.AdjustmentValue;
                }
            }
            else
            {
                value = "0";
            }

            if (adjustment.AdjustmentValueTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsValueTypes:Add%"))
            {
                // The division comes before the multiplication, so the percentage is taken of the
                // speed as it stood before this adjustment. Example: speed 150 with "20" gives 1.5
                // * 20 = 30, so the result is 180.
                var percentageValue = (speed / 100) * decimal.Parse(value);
                // Example: speed 200 with Add% "-25" gives 200 / 100 * 25 = 50, so the result is
                // 150. With "25" the result is 250.
                if (isNegative)
                {
                    speed -= percentageValue;
                }
                else
                {
                    speed += percentageValue;
                }
            }

            // The type tests are separate ifs, not else-ifs, and with distinct configured ids only
            // one branch runs. Example: speed 200 with AddValue "15" gives 215, and with "-15" it
            // gives 185.
            if (adjustment.AdjustmentValueTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsValueTypes:AddValue"))
            {
                if (isNegative)
                {
                    speed -= decimal.Parse(value);
                }
                else
                {
                    speed += decimal.Parse(value);
                }
            }

            // The Value type ignores the sign handling above and parses AdjustmentValue as stored.
            // A leading minus therefore gives a negative absolute speed. This branch does not use
            // the "0" default, so it parses the raw text even when it is empty.
            if (adjustment.AdjustmentValueTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineAdjustmentsValueTypes:Value"))
            {
                // decimal.Parse reads the text in the current culture and accepts a trailing sign.
                // Example: "120" sets the speed to 120 whatever it was, and "10-" yields -10.
                speed = decimal.Parse(adjustment.AdjustmentValue);
            }

            return speed;
        }

        /// <summary>
        /// Slows the speed when the run would finish faster than the minimum production time.
        /// Duration is quantity / speed, and a zero speed counts as duration 0. Example: quantity
        /// 1000, speed 2000 and minimum 2 give duration 0.5, so the result is ceil(1000 / 2) = 500.
        /// With minimum 0.4 the speed stays 2000. A minimum of zero with a zero speed returns the
        /// speed, because 0 &lt; 0 is false.
        /// </summary>
        public static decimal CalculateNewSpeed(decimal speed, decimal? minimumProductionTime, decimal quantity)
        {
            // Example: quantity 1500 and speed 1000 give duration 1.5. Testing speed for zero
            // first avoids a DivideByZeroException.
            var duration = speed == 0 ? 0 : quantity / speed;
            // A zero speed with a positive minimum gives duration 0, which is below the minimum,
            // so the speed becomes quantity / minimum rounded up. A zero quantity with a positive
            // minimum gives a new speed of Ceiling(0) = 0.
            if (minimumProductionTime.HasValue && duration < minimumProductionTime)
            {
                // Rounds up, so the result never falls below the rate needed to spread the
                // quantity over the minimum.
                return Math.Ceiling(quantity / minimumProductionTime.Value);
            }
            else
            {
                return speed;
            }
        }

        /// <summary>
        /// Uses its own context with AsNoTracking, so the machine is returned detached with only
        /// the requested includes loaded. Returns null when the id does not exist.
        /// </summary>
        public override Machine GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // A private context is used, so the returned machine belongs to no context the caller
            // holds. Passing it to Save on another context adds it as a new entity, since Save
            // adds any detached machine.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // Typing the query as IQueryable lets each Include, which returns an IQueryable,
                // be assigned back to the same variable.
                var query = dbContext.Machines as IQueryable<Machine>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        // Includes are applied in the order given. Each path must name a
                        // navigation reachable from Machine for the query to run.
                        query = query.Include(include);
                    }
                }

                // FirstOrDefault executes the query while the context is still open. Navigations
                // not named in the includes are not loaded by this call.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// The predicate is an expression tree, so EF translates it to SQL, and it may only use
        /// members and methods EF can translate.
        /// </summary>
        public override IEnumerable<Machine> GetEntities(Expression<Func<Machine, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            // As in GetEntity, the results are detached and loaded in a private context, with only
            // the requested includes.
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.Machines as IQueryable<Machine>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // ToList runs the query before the context is disposed. Deferred enumeration after
                // the using block would fail.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Adds the entity only when the context is not yet tracking it. The save commits every
        /// pending change in the context. The entity is returned when any row was written;
        /// otherwise the result is null.
        /// </summary>
        public override Machine Save(ErpDatabaseContainer dbContext)
        {
            // Only a Detached entity is added. An entity already tracked here keeps its state, so
            // its edits are saved as updates without another call.
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
            {
                // Add marks the machine, and any related entities reachable from it that the
                // context does not track, as new, so the save below inserts them.
                dbContext.Machines.Add(this.Entity);
            }

            // SaveChanges counts every row the context writes, including other pending entities,
            // so a positive count does not by itself show that the machine changed. A failed write
            // raises an exception here rather than returning 0.
            var rowsUpdated = dbContext.SaveChanges();

            if (rowsUpdated > 0)
            {
                return this.Entity;
            }
            else
            {
                // Null also results when the context had nothing to write, for example a tracked
                // machine with no pending edits.
                return null;
            }
        }

        /// <summary>
        /// Deletes by the entity's id, so the in-memory entity itself is not removed from any
        /// context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // If no stored machine has Entity.Id, the First in the overload raises an exception.
            return this.Delete(this.Entity.Id, dbContext);
        }

        /// <summary>
        /// A context is created and disposed here only when the caller passes none. A caller's
        /// context is left open.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool hasToDispose = false;
            // hasToDispose records ownership: only a context created here is disposed here.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                hasToDispose = true;
            }

            // Adjustments, materials and sections are loaded with the machine so the context
            // tracks them when it is removed. First raises an exception when the id does not
            // exist.
            var entity = dbContext
                .Machines
                .Include(nameof(Machine.MachineAdjustments))
                .Include(nameof(Machine.MachineMaterials))
                .Include(nameof(Machine.MachineSections))
                .Where(x => x.Id == id).First();

            // Remove acts on the tracked instance loaded just above, not on this model's Entity,
            // which may belong to another context or to none.
            dbContext.Machines.Remove(entity);

            // Any other pending changes in a caller's context are saved in the same call, and
            // their rows count toward the result.
            var rowsUpdated = dbContext.SaveChanges();
            if (hasToDispose)
            {
                // Disposed after SaveChanges returns. A caller's context stays open for further
                // use.
                dbContext.Dispose();
            }

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (rowsUpdated > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The validator is created on first use and kept for later calls.
        /// </summary>
        public override bool Validate()
        {
            // Only the first call creates a validator. An instance assigned earlier, by this
            // method or otherwise, is kept.
            if (this.Validator == null)
            {
                this.Validator = new MachineValidator();
            }

            // Validation itself runs in the base class once the validator is in place.
            return base.Validate();
        }

        #endregion
    }
}
