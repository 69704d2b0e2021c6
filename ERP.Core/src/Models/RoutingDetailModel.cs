namespace ERP.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data.Entity;
    using System.Linq;
    using Database;
    using Domain;
    using Domain.Components;
    using FluentValidation;
    using ComboBoxItems = ERP.Domain.ComboBoxItems;

    /// <inheritdoc />
    /// <summary>
    /// Represents a model for routing detail.
    /// </summary>
    public class RoutingDetailModel : BaseModel<RoutingDetail, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Holds the _routing detail material model.
        /// </summary>
        private ObservableCollection<RoutingDetailMaterialModel> _routingDetailMaterialModel;

        /// <summary>
        /// Stores routing detail materials.
        /// </summary>
        private ObservableCollection<RoutingDetailMaterial> _routingDetailMaterials;

        /// <summary>
        /// Collection containing color entities.
        /// </summary>
        private ObservableCollection<RoutingDetailMaterialModel> _routingDetailColors;

        /// <summary>
        /// Collection containing cliche entities.
        /// </summary>
        private ObservableCollection<RoutingDetailMaterialModel> _routingDetailCliches;

        /// <summary>
        /// Collection containing paint entities.
        /// </summary>
        private ObservableCollection<RoutingDetailMaterialModel> _routingDetailPaints;

        /// <summary>
        /// Gets a value indicating whether [Is Cutting] or not.
        /// </summary>
        /// <value>
        ///   <c>True</c> if [is cutting]; otherwise, <c>false</c>.
        /// </value>
        public bool IsCutting
        {
            // Every read opens its own database context, so binding to this property queries the
            // database each time.
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return IsMachineCutting(Entity, dbContext);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [Is Printing] or not.
        /// </summary>
        /// <value>
        ///   <c>True</c> if [is printing]; otherwise, <c>false</c>.
        /// </value>
        public bool IsPrinting
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return IsMachinePrinting(Entity, dbContext);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [Is Glueing] or not.
        /// </summary>
        /// <value>
        ///   <c>True</c> if [is glueing]; otherwise, <c>false</c>.
        /// </value>
        public bool IsGlueing
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return IsMachineGlueing(Entity, dbContext);
                }
            }
        }

        /// <summary>
        /// Gets the machine code.
        /// </summary>
        /// <value>
        /// The machine code.
        /// </value>
        public string MachineCode
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // This is null when no machine exists with this MachineId.
                    return dbContext.Machines.Find(Entity.MachineId)?.Code;
                }
            }
        }

        /// <summary>
        /// Gets the machine description.
        /// </summary>
        /// <value>
        /// The machine description.
        /// </value>
        public string MachineDescription
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Machines.Find(Entity.MachineId)?.Description;
                }
            }
        }

        /// <summary>
        /// Gets the routings detail material models.
        /// </summary>
        /// <value>The routings detail material models.</value>
        public ObservableCollection<RoutingDetailMaterialModel> RoutingsDetailMaterialModels
        {
            get
            {
                // The list is built once from the entity's loaded materials and then cached. Later
                // changes to Entity.RoutingDetailMaterials do not show here until a new model is
                // created.
                if (_routingDetailMaterialModel == null)
                {
                    var colorProductTypeId = ComboBoxItems.ProductGroupProductTypes.Color;
                    var paintProductTypeId = ComboBoxItems.ProductGroupProductTypes.Paint;
                    var clicheProductTypeId = ComboBoxItems.ProductGroupProductTypes.Cliche;
                    var processingMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                    // Processing materials appear here only if they are not colours, paints or
                    // cliches. Those three kinds are shown through their own slot collections
                    // instead. Soft-deleted rows are not filtered out here, unlike in the slot
                    // collections.
                    var processingMaterials = Entity.RoutingDetailMaterials
                        .Where(x => x.Product.ProductGroup.Material.ProductTypeId != colorProductTypeId && x.Product.ProductGroup.Material.ProductTypeId != paintProductTypeId && x.Product.ProductGroup.Material.ProductTypeId != clicheProductTypeId && x.TypeId == processingMaterialTypeId);

                    _routingDetailMaterialModel = new ObservableCollection<RoutingDetailMaterialModel>(processingMaterials.Select(x => new RoutingDetailMaterialModel(x)));
                }

                return _routingDetailMaterialModel;
            }
        }

        /// <summary>
        /// Gets the routing detail materials.
        /// </summary>
        /// <value>The routing detail materials.</value>
        public ObservableCollection<RoutingDetailMaterial> RoutingDetailMaterials
        {
            get
            {
                // Loaded once and cached. Lazy loading is switched off, so only Product and
                // ProductGroup are populated on these rows, because the context is disposed right
                // after the query.
                if (_routingDetailMaterials == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _routingDetailMaterials = new ObservableCollection<RoutingDetailMaterial>(
                            dbContext.RoutingDetailMaterials.Include(x => x.Product).Include(x => x.Product.ProductGroup).Where(x => x.RoutingDetailId == Entity.Id && !x.IsDeleted).ToList());
                    }
                }

                return _routingDetailMaterials;
            }
        }

        /// <summary>
        /// Gets the last routing detail material model.
        /// </summary>
        /// <value>The last routing detail material model.</value>
        public RoutingDetailMaterialModel LastRoutingDetailMaterialModel
        {
            get
            {
                // This returns null when no processing materials qualify, instead of letting Last
                // throw.
                if (RoutingsDetailMaterialModels.Any())
                {
                    return RoutingsDetailMaterialModels.Last();
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the main routing detail material.
        /// </summary>
        /// <value>The main routing detail material.</value>
        public RoutingDetailMaterialModel MainRoutingDetailMaterial
        {
            get
            {
                // The printing check comes first, so a step holding both printing and cutter
                // materials reports its cliche as the main material. Neither kind gives null, as
                // does a printing step whose machine has no printing units.
                if (IsPrinting)
                {
                    return RoutingDetailCliches.FirstOrDefault();
                }

                if (IsCutting)
                {
                    return RoutingDetailCutters.FirstOrDefault();
                }

                return default;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this can print.
        /// </summary>
        /// <value><c>true</c> if this can print; otherwise, <c>false</c>.</value>
        public bool CanPrint
        {
            get
            {
                // CanPrint is true only when PrintingUnits has a value greater than zero. Null and
                // zero both give false.
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return Entity.Machine.PrintingUnits is > 0;
                }
            }
        }

        /// <summary>
        /// Gets a collection containing the associated color entities.
        /// </summary>
        public ObservableCollection<RoutingDetailMaterialModel> RoutingDetailColors
        {
            get
            {
                if (_routingDetailColors == null)
                {
                    using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        var colorEntities = Array.Empty<RoutingDetailMaterialModel>();
                        // When the machine cannot print, the collection stays empty and is still
                        // cached, so it is not recomputed if the machine changes later.
                        if (CanPrint)
                        {
                            var colorProductTypeId = ComboBoxItems.ProductGroupProductTypes.Color;
                            var processingMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");

                            // Unlike cliches and paints, colours are read fresh from the database
                            // with Material included, not from the entity's navigation collection.
                            var routingDetailColorEntities = db.RoutingDetailMaterials
                                                               .Include("Product")
                                                               .Include("Product.ProductGroup")
                                                               .Include("Product.ProductGroup.Material")
                                                               .Where(x => x.RoutingDetailId == Entity.Id && x.Product.ProductGroup.Material.ProductTypeId == colorProductTypeId && x.TypeId == processingMaterialTypeId).ToList();

                            // The array length equals the machine's printing units, so the
                            // collection always has one slot per unit, indexed by Sequence. A
                            // machine with 4 printing units yields slots 0 to 3 even when only two
                            // colours are stored.
                            var numberColors = (int)Entity.Machine.PrintingUnits;
                            colorEntities = new RoutingDetailMaterialModel[numberColors];

                            for (var i = 0; i < numberColors; i++)
                            {
                                // Among stored colours, only a row whose Sequence equals this slot
                                // and which is not soft-deleted fills the slot. If duplicates
                                // share a Sequence, the first one wins, and rows with a Sequence
                                // at or beyond the unit count never appear.
                                var routingDetailColor = routingDetailColorEntities.Where(x => x.Sequence == i && !x.IsDeleted).FirstOrDefault();
                                if (routingDetailColor == null)
                                {
                                    // An empty slot gets an unsaved placeholder with ProductId 0
                                    // and Quantity 0 but the processing type and the slot's
                                    // Sequence. That way a later save of this slot keeps its
                                    // position.
                                    routingDetailColor = new RoutingDetailMaterial
                                    {
                                        ProductId = 0,
                                        Quantity = 0,
                                        IsDeleted = false,
                                        TypeId = processingMaterialTypeId,
                                        Sequence = i
                                    };
                                }

                                colorEntities[i] = new RoutingDetailMaterialModel(routingDetailColor);
                            }
                        }

                        // The first result is cached. Later reads return the same slot models,
                        // including any placeholders that have been edited in the meantime.
                        _routingDetailColors = new ObservableCollection<RoutingDetailMaterialModel>(colorEntities);
                    }
                }

                return _routingDetailColors;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this can paint.
        /// </summary>
        /// <value><c>true</c> if this can paint; otherwise, <c>false</c>.</value>
        public bool CanPaint
        {
            get
            {
                // A missing PaintingUnits value counts as no painting capability, the same as
                // zero.
                if (Entity.Machine.PaintingUnits != null)
                {
                    return Entity.Machine.PaintingUnits > 0;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the index of the print start.
        /// </summary>
        /// <value>
        /// The index of the print start.
        /// </value>
        public int PrintStartIndex => CanPrint == false ? 0 : Entity.Machine.PrintingUnits.Value;

        /// <summary>
        /// Gets a collection containing the associated cliche entities.
        /// </summary>
        /// <value>
        /// The routing detail cliches.
        /// </value>
        public ObservableCollection<RoutingDetailMaterialModel> RoutingDetailCliches
        {
            get
            {
                if (_routingDetailCliches == null)
                {
                    var clicheEntities = Array.Empty<RoutingDetailMaterialModel>();
                    if (CanPrint)
                    {
                        var clicheProductTypeId = ComboBoxItems.ProductGroupProductTypes.Cliche;
                        var processingMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                        var routingDetailClicheEntities = Entity.RoutingDetailMaterials.Where(x => x.Product.ProductGroup.Material.ProductTypeId == clicheProductTypeId && x.TypeId == processingMaterialTypeId).ToList();

                        // Exactly one cliche slot is built whatever the number of printing units,
                        // so only the stored cliche with Sequence 0 is ever shown.
                        var numberCliches = 1;
                        var startIndex = 0;

                        clicheEntities = new RoutingDetailMaterialModel[numberCliches];
                        for (var i = 0; i < numberCliches; i++)
                        {
                            // Cliche index starting point.
                            var sequence = i + startIndex;

                            var routingDetailCliche = routingDetailClicheEntities.Where(x => x.Sequence == sequence && !x.IsDeleted).FirstOrDefault();
                            if (routingDetailCliche == null)
                            {
                                routingDetailCliche = new RoutingDetailMaterial
                                {
                                    ProductId = 0,
                                    Quantity = 0,
                                    IsDeleted = false,
                                    TypeId = processingMaterialTypeId,
                                    Sequence = sequence
                                };
                            }

                            clicheEntities[i] = new RoutingDetailMaterialModel(routingDetailCliche);
                        }
                    }

                    _routingDetailCliches = new ObservableCollection<RoutingDetailMaterialModel>(clicheEntities);
                }

                return _routingDetailCliches;
            }
        }

        /// <summary>
        /// Gets a collection containing the associated paint entities.
        /// </summary>
        public ObservableCollection<RoutingDetailMaterialModel> RoutingDetailPaints
        {
            get
            {
                if (_routingDetailPaints == null)
                {
                    var paintEntities = Array.Empty<RoutingDetailMaterialModel>();
                    if (CanPaint)
                    {
                        var paintProductTypeId = ComboBoxItems.ProductGroupProductTypes.Paint;
                        var processingMaterialTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
                        var routingDetailPaintEntities = Entity.RoutingDetailMaterials.Where(x => x.Product.ProductGroup.Material.ProductTypeId == paintProductTypeId && x.TypeId == processingMaterialTypeId).ToList();

                        // One slot per painting unit. CanPaint has already confirmed PaintingUnits
                        // is present and above zero, so this cast never sees null here.
                        var numberPaints = (int)Entity.Machine.PaintingUnits;
                        var startIndex = 0;

                        paintEntities = new RoutingDetailMaterialModel[numberPaints];
                        for (var i = 0; i < numberPaints; i++)
                        {
                            // Paint index starting point.
                            var sequence = i + startIndex;

                            var routingDetailPaint = routingDetailPaintEntities.Where(x => x.Sequence == sequence && !x.IsDeleted).FirstOrDefault();
                            if (routingDetailPaint == null)
                            {
                                // An empty paint slot gets an unsaved placeholder with ProductId
                                // 0, carrying the processing type and this slot's Sequence.
                                routingDetailPaint = new RoutingDetailMaterial
                                {
                                    ProductId = 0,
                                    Quantity = 0,
                                    IsDeleted = false,
                                    TypeId = processingMaterialTypeId,
                                    Sequence = sequence
                                };
                            }

                            paintEntities[i] = new RoutingDetailMaterialModel(routingDetailPaint);
                        }
                    }

                    _routingDetailPaints = new ObservableCollection<RoutingDetailMaterialModel>(paintEntities);
                }

                return _routingDetailPaints;
            }
        }

        /// <summary>
        /// Gets all color and paint entities that have a product.
        /// </summary>
        public IEnumerable<RoutingDetailMaterialModel> RoutingDetailColorsAndPaintsNotNull
        {
            get
            {
                // Colours are returned before paints, each in slot order. Placeholder slots have
                // no Product and are skipped, so the sequence may be shorter than the number of
                // units.
                foreach (var color in RoutingDetailColors)
                {
                    if (color?.Entity?.Product != default)
                    {
                        yield return color;
                    }
                }

                foreach (var paint in RoutingDetailPaints)
                {
                    if (paint?.Entity?.Product != default)
                    {
                        yield return paint;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all paint entities that have a product.
        /// </summary>
        public IEnumerable<RoutingDetailMaterialModel> RoutingDetailPaintsNotNull
        {
            get
            {
                foreach (var paint in RoutingDetailPaints)
                {
                    if (paint?.Entity?.Product != default)
                    {
                        yield return paint;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all color entities that have a product.
        /// </summary>
        public IEnumerable<RoutingDetailMaterialModel> RoutingDetailColorsNotNull
        {
            get
            {
                foreach (var color in RoutingDetailColors)
                {
                    if (color?.Entity?.Product != default)
                    {
                        yield return color;
                    }
                }
            }
        }

        /// <summary>
        /// Gets all cutter entities.
        /// </summary>
        public IEnumerable<RoutingDetailMaterialModel> RoutingDetailCutters
        {
            get
            {
                // This is re-evaluated on every enumeration and creates new model instances each
                // time, so it is not cached like the other collections.
                return Entity.RoutingDetailMaterials.Where(x => RoutingDetailMaterialModel.IsProcessingMaterial(x) && RoutingDetailMaterialModel.IsCutterMaterial(x)).Select(x => new RoutingDetailMaterialModel(x));
            }
        }

        /// <summary>
        /// Determines whether [is machine cutting] [the specified routing detail].
        /// </summary>
        /// <param name="routingDetail">The routing detail.</param>
        /// <param name="dbContext">The db context.</param>
        /// <returns>
        ///   <c>true</c> if [is machine cutting] [the specified routing detail]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsMachineCutting(RoutingDetail routingDetail, ErpDatabaseContainer dbContext)
        {
            var cutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
            // Only non-deleted materials count. The product-type check runs in the database, so
            // unsaved products or a ProductId of 0 do not match.
            var productIds = routingDetail.RoutingDetailMaterials.Where(x => x.IsDeleted == false).Select(x => x.ProductId).ToList();

            return dbContext.Products.Where(x => productIds.Contains(x.Id) && x.ProductGroup.Material.ProductTypeId == cutterId).Any();
        }

        /// <summary>
        /// Determines whether [is machine printing] [the specified routing detail].
        /// </summary>
        /// <param name="routingDetail">The routing detail.</param>
        /// <param name="dbContext">The db context.</param>
        /// <returns>
        ///   <c>true</c> if [is machine printing] [the specified routing detail]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsMachinePrinting(RoutingDetail routingDetail, ErpDatabaseContainer dbContext)
        {
            var clicheId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");
            var colorId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Color");
            var specialColor = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:SpecialColor");
            var paintId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Paint");
            // Special colour counts as printing here, even though no slot collection above lists
            // special colours.
            var printingMaterials = new List<int> { clicheId, colorId, paintId, specialColor };
            var productIds = routingDetail.RoutingDetailMaterials.Where(x => x.IsDeleted == false).Select(x => x.ProductId).ToList();

            // This is true if any non-deleted material's product is of a printing type. An empty
            // material list gives false.
            return dbContext.Products.Where(x => productIds.Contains(x.Id) && printingMaterials.Contains(x.ProductGroup.Material.ProductTypeId)).Any();
        }

        /// <summary>
        /// Determines whether [is machine glueing] [the specified routing detail].
        /// </summary>
        /// <param name="routingDetail">The routing detail.</param>
        /// <param name="dbContext">The db context.</param>
        /// <returns>
        ///   <c>true</c> if [is machine glueing] [the specified routing detail]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsMachineGlueing(RoutingDetail routingDetail, ErpDatabaseContainer dbContext)
        {
            var glueId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Glue");
            var productIds = routingDetail.RoutingDetailMaterials.Where(x => x.IsDeleted == false).Select(x => x.ProductId).ToList();

            // This is true only when at least one non-deleted material is a glue product.
            return dbContext.Products.Where(x => productIds.Contains(x.Id) && x.ProductGroup.Material.ProductTypeId == glueId).Any();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutingDetailModel"/> class.
        /// </summary>
        public RoutingDetailModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutingDetailModel"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public RoutingDetailModel(RoutingDetail entity = null)
            : base(entity ?? new RoutingDetail())
        {
        }

        /// <summary>
        /// Gets an Entity object based on ID with specific fields included.
        /// </summary>
        /// <param name="id">(Primary-) Key of <see cref="RoutingDetail"/> Entity</param>
        /// <param name="defaultIncludes">Optional parameter to include additional navigation properties</param>
        /// <returns>A <see cref="RoutingDetail"/></returns>
        public override RoutingDetail GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<RoutingDetail> dbQuery = dbContext.RoutingDetails;
                // With no includes given, navigation properties stay unloaded. The entity is
                // returned untracked and detached once the context is disposed.
                if (defaultIncludes != null)
                {
                    foreach (var propInfo in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(propInfo);
                    }
                }

                // This returns null when no row has the given id.
                return dbQuery.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets an Enumerable of Entity objects based on search expression with specific fields included.
        /// </summary>
        /// <param name="predicate"><see cref="System.Linq.Expressions.Expression{TDelegate}"/></param>
        /// <param name="defaultIncludes">Optional parameter to include additional navigation properties</param>
        /// <returns>IEnumerable of <see cref="RoutingDetail"/> Entity objects</returns>
        public override IEnumerable<RoutingDetail> GetEntities(System.Linq.Expressions.Expression<Func<RoutingDetail, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<RoutingDetail> dbQuery = dbContext.RoutingDetails;
                if (defaultIncludes != null)
                {
                    foreach (var propInfo in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(propInfo);
                    }
                }

                // The query is materialised before the context is disposed, so callers get fully
                // loaded, untracked entities.
                return dbQuery.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Saves the <see cref="Entity"/>
        /// </summary>
        /// <param name="dbContext">Already instantiated ErpDatabaseContainer to save the entity to</param>
        /// <returns><see cref="RoutingDetail"/></returns>
        public override RoutingDetail Save(ErpDatabaseContainer dbContext)
        {
            // A detached new entity is added, and a detached existing one, such as one loaded
            // untracked through GetEntity, is attached as modified.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                if (Entity.Id == 0)
                    dbContext.RoutingDetails.Add(Entity);
                else
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
            }

            var result = dbContext.SaveChanges();

            // Success means at least one row was written, including related rows saved in the
            // same call.
            if (result >= 1)
            {
                return Entity;
            }

            return null;
        }

        /// <summary>
        /// Deletes the current Entity
        /// </summary>
        /// <param name="dbContext">Already instantiated ErpDatabaseContainer to delete the entity from</param>
        /// <returns>True if successful; otherwise false</returns>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes specified entity
        /// </summary>
        /// <param name="id">(Primary-) Key of Entity to delete</param>
        /// <param name="dbContext">Optional parameter to delete specified entity to already instantiated ErpDatabaseContainer</param>
        /// <returns></returns>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // The context is disposed here only if this method created it. A caller-supplied
            // context stays open for the caller.
            var calledForSelf = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                calledForSelf = true;
            }

            // This throws if no row has this id, and in that case a self-created context is not
            // disposed.
            var entry = dbContext.RoutingDetails.Where(x => x.Id == id).First();
            dbContext.RoutingDetails.Remove(entry);
            var result = dbContext.SaveChanges();

            if (calledForSelf)
            {
                dbContext.Dispose();
            }

            // Any removed row means success, including cascaded deletes of related rows.
            return result > 0;
        }

        /// <summary>
        /// Performs actual validation on entities' data members.
        /// </summary>
        /// <returns>true if model passes the validation; otherwise, false</returns>
        public override bool Validate()
        {
            // The validator is created on first use and then kept. A validator that was assigned
            // earlier is not replaced.
            this.Validator ??= new RoutingDetailValidator();
            return base.Validate();
        }

        /// <summary>
        /// Not Implemented.
        /// </summary>
        /// <param name="dbContext">Database container</param>
        /// <returns>Empty.</returns>
        public override RoutingDetail Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not Implemented.
        /// </summary>
        /// <param name="id">Entity id</param>
        /// <param name="dbContext">Database container</param>
        /// <returns>Empty.</returns>
        public override RoutingDetail Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Not Implemented.
        /// </summary>
        /// <param name="entity">Original entity</param>
        /// <param name="dbContext">Database container</param>
        /// <returns>Empty.</returns>
        public override RoutingDetail Duplicate(RoutingDetail entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }
    }
}
