namespace ERP.Core.Models {
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using ERP.Database;
    using ERP.Domain;
    // Import static helpers methods
    using static ERP.Domain.Helpers.MeasureUnitsHelpers;
    using Properties;

    public class MeasureUnitModel : BaseModel<MeasureUnit,IGenericTable<ITableField>> {

        private IGenericTable<ITableField> _table;

        #region Overridden Properties

        /// <summary>
        /// <para>Gets the linked Table entity of this model for the database context.</para>
        /// <para>In case of this model it is set to the measure unit model entity.</para>
        /// </summary>
        public override IGenericTable<ITableField> Table {
            // The table row is loaded once per model instance and cached. First throws when no row
            // has EntityName "MeasureUnit".
            get {
                if (_table == null) {
                    using (var dbContext = new ErpDatabaseContainer(
                        DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                        // Lazy loading is off because the context is disposed before the cached
                        // table is used, so navigation properties would otherwise fail.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "MeasureUnit").First();
                    }
                }
                return _table;
            }
        }
        #endregion

        #region Extended Properties
        public TableModel TableModel {
            get {
                // The cast yields null when Table is not an ERP.Database.Table, and TableModel
                // then receives null.
                return new TableModel(Table as ERP.Database.Table);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// <para>Create a MeasureUnit model with an empty
        /// MeasureUnit entity.</para>
        /// </summary>
        public MeasureUnitModel() {
        }

        /// <summary>
        /// <para>Create a MeasureUnit model with a MeasureUnit entity initialized from the
        /// database record matching the given id.</para>
        /// </summary>
        /// <param name="measureUnitId">the id of the record to match</param>
        /// <param name="dbContext">The database context to be used, it can be null and a new instance will be created.</param>
        public MeasureUnitModel(int measureUnitId, ErpDatabaseContainer dbContext) : base(measureUnitId, dbContext) {
        }

        /// <summary>
        /// <para>Create a MeasureUnit model with the given MeasureUnit.
        /// If it's not passed or it's null a new empty one is created.</para>
        /// </summary>
        /// <param name="entity">The MeasureUnit entity to be bound to this instance and passed to the base constructor</param>
        public MeasureUnitModel(MeasureUnit entity = null) : base(entity ?? new MeasureUnit()) {
        }
        #endregion
        #region Methods

        #region Get Combo Items Methods

        /// <summary>
        /// <para>Builds the combo box items of the combo
        /// box  that lists the measure unit types.</para>
        /// </summary>
        /// <returns>Dictionary for the items of the combo list.</returns>
        public static Dictionary<int, string> BuildMeasureUnitTypesComboItems() {
            var comboItems = new Dictionary<int, string>();
            var values = System.Enum.GetValues(typeof(Domain.Helpers.MeasureUnitTypeEnum))
                .Cast<Domain.Helpers.MeasureUnitTypeEnum>()
                .ToList();
            foreach (var value in values) {
                // The enum value name is the resource key suffix. A missing resource gives an
                // empty label instead of null.
                comboItems.Add((int)value,
                    Properties.Resources.ResourceManager.GetString("MeasureUnitTypeEnum." + value) ?? "");
            }
            return comboItems;
        }
        #endregion

        /// <summary>
        /// Returns currentValue when TryConvert fails, so callers keep the value already shown
        /// instead of getting zero.
        /// </summary>
        public static decimal ConvertTo(int productid, int mainMeasureUnitId, int alternativeMeasureUnitId,
            decimal dimension1 = 0, decimal dimension2 = 0, int grammage = 0, decimal mainQuantity = 0,
            decimal currentValue = 0) {
            // On Error return current value:
            return TryConvert(productid, mainMeasureUnitId, alternativeMeasureUnitId, dimension1, dimension2, grammage, mainQuantity, out var value) ? value : currentValue;
        }
        #endregion
        #region Conversione qty
        /// <summary>
        /// Converts by code only. The product is reloaded by id, so unsaved changes on prod are
        /// ignored.
        /// </summary>
        public static decimal Convert(MeasureUnit from, MeasureUnit to, Product prod, decimal qty) {
            return Convert(from.Code, to.Code, prod.Id, qty);
        }
        public static decimal Convert(string from, string to, int prodId, decimal qty) {
            Product prod;
            using (var con = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                prod = con.Products.Find(prodId);
                // -1 marks a missing product; it is a valid decimal, so callers must test for it.
                if (prod == null) return -1;
            }

            // Codes are matched case-insensitively; several aliases map to pieces, square metres
            // and tonnes.
            var fromUpper = from.ToUpper();
            var toUpper = to.ToUpper();

            switch (fromUpper) {
                case "FG":
                case "NR":
                case "PZ":
                case "N":
                    switch (toUpper) {
                        case "KG":
                            // Dimensions are in millimetres, so dividing by 1,000,000 gives square
                            // metres. A 1000 x 500 mm sheet is 0.5 m2.
                            var mq1 = (decimal)prod.Dimension1 * (decimal)prod.Dimension2 / 1000000;
                            var total = mq1 * (decimal)prod.Grammage * qty;
                            // Grammage is in g/m2, so the gram total is divided by 1000. For
                            // example, 0.5 m2 at 400 g/m2 for 10 pieces is 2000 g, which gives 2
                            // kg.
                            return Math.Round(total / 1000, 4);
                        case "MQ":
                        case "M2":
                        case "SQM":
                            // Prendo il BOM per trovare il valore corretto
                            using (var con = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                                var bom = con.Boms.Where(x => x.ProductId == prod.Id).Include("BomDetail")
                                    .FirstOrDefault();
                                // BOM square metres per unit take priority over plain dimensions,
                                // and a zero value falls back to the dimension area.
                                if (bom != null && (bom.BomDetail.M2Unit != 0)) {
                                    return Math.Round(bom.BomDetail.M2Unit * qty, 4);
                                }
                            }
                            // default alternative measure if BOM is not setup
                            var mq = (decimal)prod.Dimension1 * (decimal)prod.Dimension2 / 1000000;
                            return Math.Round(mq * qty, 4);
                        case "FG":
                        case "NR":
                        case "PZ":
                        case "N":
                            return qty;
                    }
                    // Unlisted target codes leave the switch and return the quantity unchanged,
                    // rounded to 4 decimals.
                    break;
                case "KG":
                    switch (toUpper) {
                        case "KG":
                            return qty;
                        case "TN":
                        case "TON":
                        case "T":
                            return Math.Round(qty / 1000, 4);
                        case "FG":
                        case "NR":
                        case "PZ":
                        case "N":
                            var mq = (decimal)prod.Dimension1 * (decimal)prod.Dimension2 / 1000000;
                            var qtyInGrams = (qty * 1000);
                            // Piece counts are rounded to whole numbers. Zero dimensions or zero
                            // grammage divide by zero and throw DivideByZeroException.
                            return Math.Round(qtyInGrams / (mq * (decimal)prod.Grammage), 0);
                        case "MQ":
                        case "M2":
                        case "SQM":
                            // Kilograms per square metre. At 400 g/m2 that is 0.4, so 2 kg gives 5
                            // m2. Zero grammage throws.
                            var gr_to_m2 = (decimal)prod.Grammage / 1000;
                            return Math.Round(qty / gr_to_m2, 4);
                    }
                    break;
                case "L":
                    switch (toUpper) {
                        case "KG":
                            // Litres are taken as kilograms one to one.
                            return Math.Round(qty, 4);
                    }

                    break;
                case "MQ":
                case "M2":
                case "SQM":
                    switch (toUpper) {
                        case "FG":
                        case "NR":
                        case "N":
                        case "PZ":
                            // Prendo il BOM per trovare il valore corretto
                            using (var con = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {
                                var bom = con.Boms.Where(x => x.ProductId == prod.Id).Include("BomDetail")
                                    .FirstOrDefault();
                                if (bom != null && (bom.BomDetail.M2Unit != 0)) {
                                    // Rounded to whole pieces. For example, 10 m2 at 0.5 m2 per
                                    // unit gives 20 pieces.
                                    return Math.Round(qty / bom.BomDetail.M2Unit, 0);
                                }
                            }
                            // default alternative measure if BOM is not setup
                            var mq = (decimal)prod.Dimension1 * (decimal)prod.Dimension2 / 1000000;
                            // A product with a zero dimension divides by zero and throws.
                            return Math.Round(qty / mq, 0);
                        case "KG":
                            var grMq = (decimal)prod.Grammage / 1000;
                            return Math.Round((qty * grMq), 4);
                    }
                    break;
                case "TN":
                case "TON":
                case "T":
                    switch (toUpper) {
                        case "KG":
                            return Math.Round(qty * 1000, 4);
                        case "MQ":
                        case "SQM":
                        case "M2":
                            var gr_to_m2 = (decimal)prod.Grammage / 1000;
                            // Math.Round without digits rounds to a whole number of square metres,
                            // unlike the other 4-decimal results. For example, 1 t at 400 g/m2
                            // gives 2500 m2.
                            return Math.Round(((qty * 1000) / gr_to_m2));
                    }

                    break;
            }
            // Same code or unsupported pair: the quantity is returned rounded to 4 decimals, not
            // converted.
            return Math.Round(qty, 4);
        }
        #endregion

        #region Implemented Methods

        #region Get methods

        /// <summary>
        /// <para>Return the Customized database MeasureUnit entity that matches
        /// the passed id (opens a new Database context and disposes it).
        /// <see cref="ERP.Database.MeasureUnit"/></para>
        /// </summary>
        /// <param name="id">The id which must be matched by 
        /// the returned MeasureUnit</param>
        /// <returns></returns>
        public override MeasureUnit GetEntity(int id, IEnumerable<string> defaultIncludes = null) {
            using (var ErpDb = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                        .SelectedConnectionString)) {
                IQueryable<MeasureUnit> query = ErpDb.MeasureUnits;
                if (defaultIncludes != null)
                    foreach (var defaultInclude in defaultIncludes) {
                        query = query.Include(defaultInclude);
                    }
                // AsNoTracking returns a detached entity, and null when no record matches the id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }
        
        /// <summary>
        /// <para>Return the MeasureUnit entities that match the given predicate,
        /// extended with the given includes.</para>
        /// </summary>
        /// <param name="predicate"></param>
        /// <returns></returns>
        public override IEnumerable<MeasureUnit> GetEntities(Expression<Func<MeasureUnit, bool>> predicate, IEnumerable<string> defaultIncludes = null) {
            using (var ErpDb = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager
                        .SelectedConnectionString)) {
                IQueryable<MeasureUnit> query = ErpDb.MeasureUnits;
                if (defaultIncludes != null)
                    foreach (var defaultInclude in defaultIncludes) {
                        query = query.Include(defaultInclude);
                    }
                // ToList runs the query before the context is disposed. Later enumeration would
                // otherwise hit a disposed context.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }
        #endregion

        #region Save methods

        /// <summary>
        /// <para>Saves the entity to the database using given
        /// db context if provided in the parameters.</para>
        /// <para>In case the dbContext is not given it will
        /// create a new database entity</para>
        /// </summary>
        /// <param name="dbContext">The database context to be used</param>
        /// <returns>The saved entity</returns>
        public override MeasureUnit Save(ErpDatabaseContainer dbContext) {
            // Detached means the entity is new to this context, so it is added. Attached entities
            // save their tracked changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached) {
                dbContext.MeasureUnits.Add(Entity);
            }

            int numRows = dbContext.SaveChanges();
            // Null also results when zero rows changed, or more than one changed, for example
            // through related entities saved alongside.
            return numRows == 1 ? Entity : null;
        }
        #endregion

        #region Deletion methods

        /// <summary>
        /// deletes the entity
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext) {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Delete the entity with given id.
        /// </summary>
        /// <param name="id"></param>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null) {
            var needsDispose = false;
            if (dbContext == null) {
                dbContext = new ErpDatabaseContainer(
                    DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                needsDispose = true;
            }
            // First throws when no record has the id, and a context created here is then left
            // undisposed.
            var objToRemove = dbContext.MeasureUnits.Where(x => x.Id == id).First();
            dbContext.MeasureUnits.Remove(objToRemove);
            int count = dbContext.SaveChanges();
            if (needsDispose) {
                dbContext.Dispose();
            }
            // Success means exactly one row was deleted. Cascaded deletes raise the count and
            // report false.
            if (count == 1) {
                return true;
            }
            return false;
        }
        #endregion

        public override bool Validate() {
            // The validator is created lazily, so a validator assigned earlier is kept.
            if (Validator == null) Validator = new MeasureUnitValidator();
            return base.Validate();
        }
        #endregion
    }

}
