/*
 * Loads, saves, deletes and validates Material records through ErpDatabaseContainer, on top of the
 * generic BaseModel. Reads use a short-lived context and return untracked entities, with optional
 * string include paths. Save and Delete use the caller's context, or for Delete its own when none
 * is passed, and count any positive row total as success. It also exposes product-type ids: the
 * finished-good id comes from a constant, and the folding-carton and corrugated-sheet ids come
 * from app settings.
 */
using System.Collections.Generic;
using ERP.Database;
using ERP.Database.Authentication;
using ERP.Domain;
using FluentValidation;
using System.Data.Entity;
using System.Linq.Expressions;
using System;
using System.Linq;
using ERP.Domain.Components;
using ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    public class MaterialModel : BaseModel<Material, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata for Material, filled on the first read of Table.
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Comes from a constant, unlike the two ids below.
        /// </summary>
        public static int FinishedGoodProductTypeId => ProductGroupProductTypes.FinishedGood;
        /// <summary>
        /// Read from AppSettings on every access, so a changed setting is seen on the next read.
        /// </summary>
        public static int FoldingCartonProductTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:FoldingCarton");
        public static int CorrugatedSheetProductTypeId => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:CorrugatedSheet");
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // Lazy loading is off because this context is disposed when the block
                        // ends. First() throws when no table row is named "Material".
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(Material)).First();
                    }
                }

                return _table;
            }
        }
        public TableModel TableModel => new TableModel(Table as Table);

        public MaterialModel()
        {
           
        }

        /// <summary>
        /// Passes the include list on to the base constructor.
        /// </summary>
        public MaterialModel(int materialId, ErpDatabaseContainer dbContext, List<string> defaultIncludes) : base(materialId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// Only an explicit null uses the new Material() fallback; a call with no arguments binds
        /// to the parameterless constructor.
        /// </summary>
        public MaterialModel(Material entity = null) : base(entity ?? new Material())
        {
        }

        public override Material GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Material> material = dbContext.Materials;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        material = material.Include(item);
                    }
                }
                // Returns null when no material has this id; the result is not tracked by any
                // context.
                return material.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<Material> GetEntities(Expression<Func<Material, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Material> entities = dbContext.Materials;

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        entities = entities.Include(item);
                    }
                }

                // ToList materializes the results before the context is disposed.
                return entities.Where(predicate).AsNoTracking().ToList();
            }
        }

        public override Material Save(ErpDatabaseContainer dbContext)
        {
            // An untracked entity is added and so marked as Added; a tracked one is saved through
            // change tracking.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.Materials.Add(Entity);
            }

            var saveResult = dbContext.SaveChanges();

            // Any positive count means success: child rows saved with it count too.
            if (saveResult > 0)
            {
                return Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Only a context created here is disposed; one passed in stays open for the caller.
            var shouldDispose = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                shouldDispose = true;
            }

            // ProductGroups is loaded so the context knows this material's groups when it is
            // removed. First() throws when the id is missing.
            var material = dbContext.Materials.Include("ProductGroups").Where(x => x.Id == id).First();
            dbContext.Materials.Remove(material);

            var saveResult = dbContext.SaveChanges();

            if (shouldDispose)
            {
                dbContext.Dispose();
            }

            // Any positive count means success: loaded child rows removed or changed with it count too.
            if (saveResult > 0)
            {
                return true;
            }

            return false;
        }

        public override bool Validate()
        {
            if (Validator == null)
            {
                // Created once and reused by later Validate calls.
                Validator = new ModelValidator();
            }

            return base.Validate();
        }
    }

    /// <summary>
    /// Validates a Material model through its Entity; Material's Validate sets it as the validator.
    /// </summary>
    public class ModelValidator : AbstractValidator<BaseModel<Material, IGenericTable<ITableField>>>
    {
        public ModelValidator()
        {
            RuleFor(materialModel => materialModel.Entity.Code).NotEmpty().MaximumLength(5).WithName(App.Resources.GetByKey("Entities.Default.Properties.Code.Label"));
            RuleFor(materialModel => materialModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(App.Resources.GetByKey("Entities.Default.Properties.Description.Label"));
            // A ProductTypeId of 0 is rejected the same as null, so a type must be chosen.
            RuleFor(materialModel => materialModel.Entity.ProductTypeId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.ProductGroup.Properties.ProductType.Label"));
        }
    }
}
