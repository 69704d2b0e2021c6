/*
 * Wraps a SupplierPlant entity and exposes table metadata, the plant's city and a display name,
 * each read through a short-lived database context on the selected connection string. Single and
 * filtered entity queries apply optional include paths and return untracked results. Validation
 * uses SupplierPlantValidator, which checks the default flag and then folds the nested plant
 * model's validation errors into this model's errors.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
    public class SupplierPlantModel : BaseModel<SupplierPlant, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached metadata row, filled on the first read of Table and reused afterwards.
        /// </summary>
        private IGenericTable<ITableField> _table;
        private bool _isChecked;
        /// <summary>
        /// Built from Entity.Plant on first access and then reused.
        /// </summary>
        private PlantModel _plantModel;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off so that the cached row does not try to load
                        // relations after the context is disposed.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws when no table row has the entity name "SupplierPlant".
                        _table = dbContext.Tables.Where(x => x.EntityName == "SupplierPlant").First();
                    }
                }

                return _table;
            }
        }

        public TableModel TableModel
        {
            // A new TableModel is created on every read, and the cast gives null when Table is not
            // a Table instance.
            get { return new TableModel(Table as Table); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                NotifyPropertyChanged("IsChecked");
            }
        }

        public City City
        {
            get
            {
                // Every read opens a new context and queries again. Entity.Plant must be loaded
                // because its CityId selects the city, and the result is null when no city
                // matches.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Cities.Where(x => x.Id == Entity.Plant.CityId).FirstOrDefault();
                }
            }
        }

        public string FullName
        {
            get
            {
                // When the plant id fails the IsNullOrZero check, no query runs and the name is
                // empty.
                if (!Entity.PlantId.IsNullOrZero())
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // City and Province are loaded eagerly without tracking, so they stay
                        // readable after the context is disposed.
                        Plant plant = dbContext.Plants.Include("City").Include("City.Province").Where(x => x.Id == Entity.PlantId).AsNoTracking()
                                               .FirstOrDefault();
                        if (plant != null)
                        {
                            // For example, Name1 "North", Address "Via Roma 1", city "Milano" and
                            // province code "MI" give "North - Via Roma 1, Milano (MI)". A missing
                            // province leaves "()".
                            string fullName = plant.Name1 + " - " + plant.Address;
                            if (plant.City != null)
                                fullName += ", " + plant.City.Name + " (" + (plant.City.Province?.Code ??string.Empty) + ")";
                            return fullName;
                        }
                    }
                }

                return string.Empty;
            }
        }

        public SupplierPlantModel()
        {
        }

        public SupplierPlantModel(int supplierPlantId, ErpDatabaseContainer dbContext)
            : base(supplierPlantId, dbContext)
        {
        }

        public SupplierPlantModel(int supplierPlantId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(supplierPlantId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null argument is replaced by a new SupplierPlant, so this constructor always sets a
        /// non-null Entity.
        /// </summary>
        public SupplierPlantModel(SupplierPlant entity = null)
            : base(entity ?? new SupplierPlant())
        {
        }

        public override SupplierPlant GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SupplierPlant> dbSet = context.SuppliersPlants;

                // Include paths are applied in the given order, and a null list means no related
                // data is loaded.
                if (defaultIncludes != null)
                    foreach (var currentInclude in defaultIncludes)
                        dbSet = dbSet.Include(currentInclude);

                // The result is null when no row has this id, and the entity is detached from the
                // disposed context.
                return dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<SupplierPlant> GetEntities(System.Linq.Expressions.Expression<System.Func<SupplierPlant, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<SupplierPlant> dbSet = context.SuppliersPlants;

                if (defaultIncludes != null)
                    foreach (var currentInclude in defaultIncludes)
                        dbSet = dbSet.Include(currentInclude);

                // ToList runs the query before the context is disposed, because deferred
                // enumeration would run after disposal.
                return dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public PlantModel PlantModel
        {
            get
            {
                if (_plantModel == null)
                {
                    // Later changes to Entity.Plant are not picked up once this wrapper exists.
                    _plantModel = new PlantModel(Entity.Plant);
                }
                return _plantModel;
            }
        }

        public override bool Validate()
        {
            // The default validator is used only when none has been assigned.
            if (Validator == null)
                Validator = new SupplierPlantValidator();

            return base.Validate();
        }
    }
    public class SupplierPlantValidator : AbstractValidator<BaseModel<SupplierPlant, IGenericTable<ITableField>>>
    {
        public SupplierPlantValidator()
        {
            RuleFor(supplierPlantModel => supplierPlantModel.Entity.IsDefault).NotNull()
                                                                .WithName(App.Resources.GetByKey("Entities.CustomerDestination.Properties.ShortDefaultDestination.Label"));

            // The cast reaches the nested PlantModel, and PlantValidator is assigned to it only
            // when it has no validator.
            RuleFor(supplierPlantModel => supplierPlantModel as SupplierPlantModel)
                .Custom((supplierPlantModel, context) =>
                        {
                            if (supplierPlantModel.PlantModel.Validator == null)
                                supplierPlantModel.PlantModel.Validator = new PlantValidator();

                            var result = supplierPlantModel.PlantModel.Validate();

                            // On failure, each plant error message becomes a failure here, and a
                            // null message becomes an empty string.
                            if (!result)
                                foreach (var error in supplierPlantModel.PlantModel.Errors)
                                    context.AddFailure(error.ErrorMessage ?? "");
                        });

        }
    }
}
