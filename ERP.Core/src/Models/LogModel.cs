namespace ERP.Core.Models
{
    #region Usings

    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;

    using ERP.Database;
    using ERP.Domain;

    using TomsToolbox.Essentials;
    #endregion

    /// <summary>
    ///  Log model.
    /// </summary>
    public class LogModel : BaseModel<Log, IGenericTable<ITableField>>
    {
        #region Fields

        /// <summary>
        /// The translated table.
        /// </summary>
        private string _translatedTable;

        /// <summary>
        /// The translated application functionality.
        /// </summary>
        private string _translatedApplicationFunctionality;

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the table model.
        /// </summary>
        public TableModel TableModel => new TableModel(this.Table as Table);

        /// <summary>
        /// Gets the translated table.
        /// </summary>
        public string TranslatedTable
        {
            // Computed on every read from the loaded navigation chain, which must be included or
            // this throws on a null reference.
            get
            {
                // The translated name is looked up by the table's resource key.
                var result = App.Resources.GetByKey(this.Entity.TableApplicationFunctionality.Table.NameResourceKey);
                // When the lookup returns the key itself no translation exists, so the table's
                // plain name is shown instead.
                if (result == this.Entity.TableApplicationFunctionality.Table.NameResourceKey) {
                    result = this.Entity.TableApplicationFunctionality.Table.Name;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the translated application functionality.
        /// </summary>
        public string _TanslatedApplicationFunctionality
        {
            // Returns only what the setter stored; it stays null until some value is assigned.
            get
            {
                return this._translatedApplicationFunctionality;
            }
            // The assigned value is ignored; any assignment stores the translation of the action's
            // resource key instead.
            set
            {
                this._translatedApplicationFunctionality =
                    App.Resources.GetByKey(this.Entity.ApplicationFunctionalityAction.NameResourceKey);
            }
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LogModel"/> class.
        /// </summary>
        public LogModel()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogModel"/> class.
        /// </summary>
        /// <param name="entity">
        /// The log.
        /// </param>
        public LogModel(Log entity = null) : base(entity ?? new Log()) { }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Get log.
        /// </summary>
        /// <param name="id">
        /// Log id.
        /// </param>
        /// <param name="defaultIncludes">
        /// The includes.
        /// </param>
        /// <returns>
        /// The <see cref="Log"/>.
        /// </returns>
        public override Log GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // A short-lived context is used per call, so the returned log is detached and any
            // navigation needed later must be included here.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {

                IQueryable<Log> queryDbContext = dbContext.Logs;

                if (defaultIncludes != null) {
                    foreach (string includeQr in defaultIncludes) {
                        queryDbContext = queryDbContext.Include(includeQr);
                    }
                }

                // Returns null when no log has this id.
                return queryDbContext.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Get logs by predicate.
        /// </summary>
        /// <param name="predicate">
        /// Predicate to compare.
        /// </param>
        /// <param name="defaultIncludes">
        /// Default includes.
        /// </param>
        /// <returns>
        /// List of Log.
        /// </returns>
        public override IEnumerable<Log> GetEntities(Expression<System.Func<Log, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            // Results are listed before the context is disposed, so the caller gets an in-memory
            // list, not a live query.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(
                DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString)) {

                IQueryable<Log> queryDbContext = dbContext.Logs;

                if (defaultIncludes != null) {
                    foreach (var incl in defaultIncludes) {
                        queryDbContext = queryDbContext.Include(incl);
                    }
                }

                // The predicate runs as part of the database query, so it must be translatable by
                // Entity Framework.
                return queryDbContext.Where(predicate).AsNoTracking().ToList();
            }
        }

        #endregion
    }

}
