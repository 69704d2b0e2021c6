/*
 * Wraps a ProductCategory entity so it can be loaded, saved, deleted and validated, with each
 * database operation running in its own short-lived context built from the selected connection
 * string. Reads return untracked entities. Save works in a context the caller supplies, and Delete
 * opens its own context only when the caller passes none. The table metadata is loaded once and
 * then cached, while the fix-cost permission is queried again on every read. A static helper picks
 * a category id for sheet orders by trying one fallback after another.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Properties;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using FluentValidation.Results;

namespace ERP.Core.Models
{
    public class ProductCategoryModel : BaseModel<ProductCategory, IGenericTable<ITableField>>
    {
        #region Variables

        /// <summary>
        /// Holds the "ProductCategory" table row. It is filled on the first Table read and reused
        /// for the rest of the model's life.
        /// </summary>
        private IGenericTable<ITableField> _table;
        private bool _isChecked;

        #endregion //Variables

        #region Properties

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Lazy loading is switched off and the context is disposed right after the query,
                // so the cached row carries only what this query loaded. First throws if no table
                // has that entity name.
                if (this._table == null)
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        this._table = dbContext.Tables.Where(x => x.EntityName == "ProductCategory").First();
                    }

                return this._table;
            }
        }

        /// <summary>
        /// Opens a context and queries on every read. The result is true only when a matching
        /// secure-field row exists, is visible, is not read-only and is not deleted.
        /// </summary>
        public bool AreFixCostsEnabled
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var userId = SessionHandler.CurrentSession.UserId;
                    // When the session has a non-zero user id, only that user's rows are checked.
                    // The role is not consulted, even if the user has no matching row.
                    if (!((int?)userId).IsNullOrZero())
                    {
                        return dbContext.UserSecureFields.Where(x => x.UserId == userId &&
                        x.SecureField.Name == "CanEditFixCostOnProductCategory" &&
                        x.IsVisible && !x.IsReadOnly && !x.IsDeleted).Any();
                    }

                    else
                    {
                        // The role is used only when the user id is null or zero. If both the user
                        // id and the role id are missing, the result is false.
                        var roleId = SessionHandler.RoleId;
                        if (!((int?)roleId).IsNullOrZero())
                        {
                            return dbContext.UserSecureFields.Where(x => x.RoleId == roleId &&
                            x.SecureField.Name == "CanEditFixCostOnProductCategory" &&
                            x.IsVisible && !x.IsReadOnly && !x.IsDeleted).Any();
                        }

                        return false;
                    }
                }
            }
        }

        public TableModel TableModel => new TableModel(this.Table as Table);

        /// <summary>
        /// Skips null or empty parts before joining, so Code "A1" with Description null gives "A1",
        /// and both filled gives "A1 - Boxes".
        /// </summary>
        public string FullName => string.Join(" - ", new string[] { this.Entity.Code, this.Entity.Description }.Where(component => component != null && component != ""));

        public bool IsChecked
        {
            get { return this._isChecked; }
            set
            {
                // Raises the change notification on every set, even when the value is unchanged.
                this._isChecked = value;
                this.NotifyPropertyChanged(nameof(IsChecked));
            }
        }

        #endregion //Properties

        #region ctors

        public ProductCategoryModel() : base()
        {
        }

        public ProductCategoryModel(int productCategoryId, ErpDatabaseContainer dbContext) : base(productCategoryId, dbContext)
        {
        }

        /// <summary>
        /// A null argument is replaced with a new ProductCategory, so the base receives an entity
        /// in every case.
        /// </summary>
        public ProductCategoryModel(ProductCategory entity = null) : base(entity ?? new ProductCategory())
        {
        }

        #endregion //ctors

        #region Methods

        #region CRUD methods

        public override ProductCategory GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.ProductCategories.AsQueryable();

                // Related data must be requested here through include paths, because the context
                // is disposed before the caller can touch the returned entity.
                if (defaultIncludes != null)
                {
                    foreach (var path in defaultIncludes)
                    {
                        query = query.Include(path);
                    }
                }

                // Returns null when no row has this id. AsNoTracking leaves the result detached
                // from the context.
                return query.Where(x => x.Id == id)
                    .AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<ProductCategory> GetEntities(Expression<Func<ProductCategory, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.ProductCategories.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var path in defaultIncludes)
                    {
                        query = query.Include(path);
                    }
                }

                // ToList runs the query while the context is still open. A deferred sequence would
                // otherwise be enumerated after the context is disposed.
                return query.Where(predicate)
                    .AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override ProductCategory Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added as a new row. An entity already attached to this context
            // keeps its state and is saved as it stands.
            if (dbContext.Entry(this.Entity).State == EntityState.Detached)
                dbContext.ProductCategories.Add(this.Entity);

            var result = dbContext.SaveChanges();
            // Only a change count of exactly one returns the entity. Any other count, including
            // zero when nothing changed, returns null.
            if (result == 1)
            {
                return this.Entity;
            }

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(this.Entity.Id, dbContext);
        }
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool forceNew = false;
            // forceNew records that this method created the context, so it disposes only that
            // context and never one owned by the caller.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                forceNew = true;
            }

            // First throws when no category has this id.
            var productCategory = dbContext.ProductCategories.Where(x => x.Id == id).First();

            dbContext.ProductCategories.Remove(productCategory);

            int result = dbContext.SaveChanges();

            if (forceNew)
            {
                dbContext.Dispose();
            }

            // Reports success only when SaveChanges affected exactly one row.
            if (result == 1)
            {
                return true;
            }

            return false;
        }

        #endregion //CRUD methods

        public override bool Validate()
        {
            // The default validator is created only when none is set, so a validator assigned
            // earlier is kept.
            if (this.Validator == null)
            {
                Validator = new ProductCategoryValidator();
            }

            return base.Validate();
        }

        /// <summary>
        /// Tries three sources in order and returns the first non-zero id. For example, with no
        /// quality and a product group that has no mapping, the lookup falls through to the
        /// configured default code. The result is 0 if all three fail.
        /// </summary>
        public static int GetSheetsProductCategoryId(ErpDatabaseContainer dbContext, Quality productionQuality, int productGroupOutId)
        {
            var id = productionQuality?.FluteDefinition.SheetsOrdersFinishedGoodProductCategoryId ?? 0;

            if (((int?)id).IsNullOrZero())
            {
                // Skips deleted mappings. FirstOrDefault yields 0 when the group has none left.
                id = dbContext.ProductGroupsProductCategories.Where(x => !x.IsDeleted && x.ProductGroupId == productGroupOutId)
                    .Select(x => x.ProductCategoryId).FirstOrDefault();
            }

            if (((int?)id).IsNullOrZero())
            {
                // Reads the default category code from the app settings and looks it up among the
                // non-deleted categories.
                var defaultProductCategoryCode = AppSettings.GetValue("ManufacturingInformations.SheetsOrdersDefaultProductCategory");
                id = dbContext.ProductCategories.AsNoTracking().Where(x => x.Code == defaultProductCategoryCode && !x.IsDeleted)
                    .Select(x => x.Id).FirstOrDefault();
            }

            return id;
        }

        #endregion //Methods
    }

    /// <summary>
    /// Declares the FluentValidation rules used by Validate, run against the model's Entity.
    /// </summary>
    public class ProductCategoryValidator : AbstractValidator<BaseModel<ProductCategory, IGenericTable<ITableField>>>
    {
        public ProductCategoryValidator()
        {
            RuleFor(productCategoryModel => productCategoryModel.Entity.Code).NotEmpty().MaximumLength(20).WithName(Properties.Resources.Entities_Default_Properties_Code_Label);
            // Queries the database on each validation. A code held by another non-deleted category
            // fails. The category's own Id is excluded, so saving an existing record again with
            // its code unchanged still passes.
            RuleFor(productCategoryModel => productCategoryModel.Entity).Custom((Entity, context) =>
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    bool codeAlreadyUsed = dbContext.ProductCategories.Where(x => !x.IsDeleted &&
                                                                                  x.Code == Entity.Code &&
                                                                                  x.Id != Entity.Id)
                                                                                  .Any();

                    if (codeAlreadyUsed)
                    {
                        context.AddFailure(Resources.Entities_Default_Properties_CodeAlreadyUsed_Label);
                    }
                }
            });
            // Description must be non-empty and at most 40 characters. Code and ExternalCode are
            // each limited to 20 characters.
            RuleFor(productCategoryModel => productCategoryModel.Entity.Description).NotEmpty().MaximumLength(40).WithName(Properties.Resources.Entities_Default_Properties_Description_Label);
            RuleFor(productCategoryModel => productCategoryModel.Entity.ExternalCode).NotEmpty().MaximumLength(20).WithName(Properties.Resources.Entities_Default_Properties_ExternalCode_Label);
            RuleFor(productCategoryModel => productCategoryModel.Entity.IsThirdParty).NotNull().WithName(Properties.Resources.Entities_ProductCategory_Properties_IsThirdParty_Label);
        }
    }
}
