/*
 * Wraps a single Quality entity in the shared BaseModel so it can be loaded, saved, deleted and
 * validated against the ERP database. The read methods and the FluteDefinition property each open
 * their own context for one call and hand back data that outlives it. Save and Delete work in a
 * context the caller passes in; deleting by id opens and disposes a private context when none is
 * given. Validate attaches QualityValidator on first use and then defers to the base validation.
 * Setting FluteId clears several of the liner and flute ids, so those must be chosen again
 * afterwards.
 */
namespace ERP.Core.Models
{
    #region Imports

    using ERP.Database;
    using ERP.Domain;

    using FluentValidation;

    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;

    #region Enumerations


    #endregion

    #endregion

    /// <summary>
    ///Bag quality model class
    /// </summary>
    /// <seealso cref="BaseModel{Quality,IGenericTable{ITableField}}" />
    /// <remarks>2021-09-30</remarks>
    public class BagQualityModel : BaseModel<Quality, IGenericTable<ITableField>>
    {

        #region Methods

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns></returns>
        /// <remarks>2020-08-26</remarks>
        public override Quality GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // The context is disposed on return, so related data has to come in through the
            // include paths. The query also runs untracked, so the entity is not tied to the
            // disposed context.
            using (var context = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Quality> entities = context.Qualities;

                // A null include list loads only the Quality row. Each path is added as a string
                // include on top of the previous ones.
                if (defaultIncludes != null)
                    foreach (string include in defaultIncludes)
                        entities = entities.Include(include);

                // FirstOrDefault yields null when no Quality has this id, so callers must handle a
                // missing row.
                return entities.Where(x => x.Id == id)
                               .AsNoTracking()
                               .FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets the entities.
        /// </summary>
        /// <param name="predicate">The predicate.</param>
        /// <param name="defaultIncludes">The default includes.</param>
        /// <returns></returns>
        /// <remarks>2020-08-26</remarks>
        public override IEnumerable<Quality> GetEntities(System.Linq.Expressions.Expression<Func<Quality, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            // Same pattern as GetEntity, but for every row that matches the predicate.
            using (var context = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    IQueryable<Quality> entities = context.Qualities;

                    if (defaultIncludes != null)
                        foreach (string include in defaultIncludes)
                            entities = entities.Include(include);

                    // ToList runs the query while the context is still open, so enumerating the
                    // result later does not touch the database. An unmatched predicate yields an
                    // empty list, not null.
                    return entities.Where(predicate)
                                    .AsNoTracking()
                                    .ToList()
                                    .AsEnumerable();
                }
        }

        /// <summary>
        /// Saves the specified database context.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <remarks>2021-09-30</remarks>
        public override Quality Save(ErpDatabaseContainer dbContext)
        {
            // Only a detached entity is added, which means it is inserted. An entity the caller
            // has already attached keeps its tracked state and is saved as an update.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
                dbContext.Qualities.Add(Entity);

            var saveResult = dbContext.SaveChanges();

            // The entity is returned only when SaveChanges reports exactly one affected row. Any
            // other count, including zero when nothing changed, returns null.
            return saveResult == 1 ? Entity : null;
        }

        /// <summary>
        /// Deletes the specified database context.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <remarks>2021-09-30</remarks>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by the wrapped entity's id in the caller's context. The in-memory Entity
            // object itself is left as it is.
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Deletes the entity.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns></returns>
        /// <remarks>2020-08-26</remarks>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks whether this method owns the context, so that it disposes only a context it
            // created. A context supplied by the caller stays open.
            bool newInstanceCreated = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                    newInstanceCreated = true;
            }

            // First throws InvalidOperationException when no Quality has this id, so a missing row
            // surfaces as an exception, not as a false result.
            Quality qualityToDelete = dbContext.Qualities.Where(x => x.Id == id).First();
                
            dbContext.Qualities.Remove(qualityToDelete);
            int result = dbContext.SaveChanges();
            if (newInstanceCreated)
                dbContext.Dispose();

            // True only when exactly one row was removed. For example, a result of 1 gives true,
            // while 0 or 2 gives false.
            if (result == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Duplicates this instance.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public override Quality Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Duplicates the specified identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        /// <remarks>2020-08-26</remarks>
        public override Quality Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Duplicates the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="dbContext">The database context.</param>
        /// <returns></returns>
        /// <exception cref="System.NotImplementedException"></exception>
        /// <remarks>2020-08-26</remarks>
        public override Quality Duplicate(Quality entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns></returns>
        /// <remarks>2021-09-30</remarks>
        public override bool Validate()
        {
            // The validator is created lazily, once, and then reused by base.Validate on later
            // calls.
            if (Validator == null)
                Validator = new QualityValidator();

            return base.Validate();
        }
        #endregion

        /// <summary>
        /// Each read opens a new context and queries by the entity's current FluteId. Nothing is
        /// cached, and the result is null when FluteId is null or matches no row.
        /// </summary>
        public FluteDefinition FluteDefinition
        {
            get
            {
                using (var context = new ErpDatabaseContainer(Domain.DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return context.FluteDefinitions.Where(x => x.Id == Entity.FluteId).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Gets or sets the flute Id
        /// </summary>
        /// <value>
        /// The flute Id
        /// </value>
        /// <remarks>2021-09-30</remarks>
        public int? FluteId
        {

            get { return Entity.FluteId; }


            // Picking a different flute clears the outer liner, first flute, first inner liner and
            // second flute ids. Innerliner2Id, Flute3Id and Innerliner3Id are left untouched.
            set
            {
                Entity.FluteId = value;
                Entity.OuterlinerId = null;
                Entity.Flute1Id = null;
                Entity.Innerliner1Id = null;
                Entity.Flute2Id = null;
                // The notification is raised only for FluteId, even though four other ids change.
                NotifyPropertyChanged(nameof(FluteId));
            }

        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BagQualityModel"/> class.
        /// </summary>
        public BagQualityModel() : base()
        {
           
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BagQualityModel"/> class.
        /// </summary>
        /// <param name="qualityId">The quality identifier.</param>
        /// <param name="dbContext">The database context.</param>
        /// <remarks>2021-09-30</remarks>
        public BagQualityModel(int qualityId, ErpDatabaseContainer dbContext) : base(qualityId, dbContext)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BagQualityModel"/> class.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <remarks>2021-09-30</remarks>
        public BagQualityModel(Quality entity = null) : base(entity ?? new Quality())
        {
        }

        #endregion

        #region Nested Classes

        /// <summary>
        ///Quality validator class
        /// </summary>
        /// <seealso cref="AbstractValidator{BaseModel{Quality,IGenericTable{ITableField}}}" />
        /// <remarks>2021-09-30</remarks>
        public class QualityValidator : AbstractValidator<BaseModel<Quality, IGenericTable<ITableField>>>
        {
            #region Constructors

            /// <summary>
            /// Initializes a new instance of the <see cref="QualityValidator"/> class.
            /// </summary>
            /// <remarks>2021-09-30</remarks>
            public QualityValidator()
            {
                // Code is required and may be up to 20 characters long. The error text uses the
                // localized label looked up by resource key.
                RuleFor(qualityModel => qualityModel.Entity.Code)
                    .NotEmpty()
                    .MaximumLength(20)
                    .WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));

                // ShortCode is optional, since no NotEmpty rule applies, but it may be at most 5
                // characters.
                RuleFor(qualityModel => qualityModel.Entity.ShortCode)
                .MaximumLength(5)
                .WithName(App.Resources.GetByKey("Entities.Default.Properties.ShortCode.Label"));

                // The component id rules reject only the value 0. A null id passes, so a component
                // can be left unset while a zero placeholder is refused.
                RuleFor(qualityModel => qualityModel.Entity.FluteId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.FluteDefinition.Properties.Flute.Label"));

                RuleFor(qualityModel => qualityModel.Entity.OuterlinerId).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Outerliner.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Flute1Id).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Flute1.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Innerliner1Id).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner1.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Flute2Id).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Flute2.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Innerliner2Id).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner2.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Flute3Id).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Flute3.Label"));

                RuleFor(qualityModel => qualityModel.Entity.Innerliner3Id).NotEqual(0)
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.Innerliner3.Label"));

                // These flags must be present. The resource keys supply the field names shown in
                // messages.
                RuleFor(qualityModel => qualityModel.Entity.IsRequestedQuality).NotNull()
                .WithName(App.Resources.GetByKey("Entities.BomDetail.Properties.RequestQuality.Label"));

                RuleFor(qualityModel => qualityModel.Entity.IsProductionQuality).NotNull()
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.IsProductionQuality.Label"));

                RuleFor(qualityModel => qualityModel.Entity.IsWaterproof).NotNull()
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.IsWaterproof.Label"));

                // ScalePrecision(7,17) allows at most 7 decimal places within 17 significant
                // digits in total. For example, 1234567890.1234567 has 7 decimals and 17 digits
                // and passes, while 0.12345678 fails on scale.
                RuleFor(qualityModel => qualityModel.Entity.MinimumFinishedGoodM2Price)
                .ScalePrecision(7,17)
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.MinimumFinishedGoodM2Price.Label"));

                RuleFor(qualityModel => qualityModel.Entity.MinimumSheetsFinishedGoodM2Price)
                .ScalePrecision(7,17)
                .WithName(App.Resources.GetByKey("Entities.Quality.Properties.MinimumSheetsFinishedGoodM2Price.Label"));
            }
            #endregion
        }
        #endregion
    }
}
