/*
 * Wraps a MultiBomComponent entity and fills in derived fields when BomId is assigned. Setting a
 * nonzero BomId while ProductId is null loads that Bom and sets ShouldProduce and ProductId from
 * it. The setter then raises change notifications for BomId and BomModel. BomModel queries the
 * database afresh on every read. Loading, saving and deleting handle contexts as
 * BagsMachineHeightModel does, and Validate installs MultiBomComponentValidator on first use.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public class MultiBomComponentModel : BaseModel<MultiBomComponent, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Null when Product or its Quality is null, for example when the entity was loaded without
        /// including them.
        /// </summary>
        public string Format => this.Entity.Product?.Quality?.Code;

        public int BomId
        {
            get => this.Entity.BomId;
            set
            {
                Entity.BomId = value;

                // A zero id skips the lookup, so clearing BomId leaves ProductId and ShouldProduce
                // as they were.
                if (!((int?)value).IsNullOrZero())
                {

                    // An already chosen ProductId is kept, and in that case ShouldProduce is also
                    // left unchanged.
                    if (this.Entity.ProductId == null)
                    {
                        using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        {
                            // First throws if the Bom does not exist or is marked deleted.
                            Bom bom = db.Boms.Include("BomComponents.BomRouting").Where(x => x.Id == value && x.IsDeleted == false).First();
                            // A generic Bom is marked not to be produced; any other Bom is marked
                            // to be produced.
                            if (bom.IsGeneric)
                            {
                                this.Entity.ShouldProduce = false;
                            }
                            else
                            {
                                this.Entity.ShouldProduce = true;
                            }
                            // A non-deleted component with no routing takes precedence; e.g.
                            // components A (no routing, product 5) and B (routing sequence 1,
                            // product 7) give ProductId 5.
                            if (bom.BomComponents.Where(x => x.IsDeleted == false && x.BomRoutingId == null).FirstOrDefault()?.ProductId != null)
                            {
                                this.Entity.ProductId = bom.BomComponents.Where(x => x.IsDeleted == false && x.BomRoutingId == null).FirstOrDefault()?.ProductId;
                            }
                            else
                            {
                                // Otherwise the non-deleted routed component with the lowest
                                // routing sequence supplies the product; with none, ProductId
                                // becomes 0, which the validator rejects.
                                this.Entity.ProductId = bom.BomComponents.Where(x => x.IsDeleted == false && x.BomRoutingId != null).OrderBy(x => x.BomRouting.Sequence).FirstOrDefault()?.ProductId ?? 0;
                            }
                        }
                    }



                }

                // Both notifications are raised even when the lookup was skipped, since BomModel
                // is derived from BomId.
                this.NotifyPropertyChanged("BomId");
                this.NotifyPropertyChanged("BomModel");
            }
        }

        public BomModel BomModel
        {
            get
            {
                // Opens a new context on each read. ToList runs before Select because the BomModel
                // constructor cannot be translated into SQL. Returns null for a zero BomId or when
                // no non-deleted Bom matches.
                if (!((int?)BomId).IsNullOrZero())
                    using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                        return db.Boms.Include("Product").Include("Customer").Include("BomDetail.ProductionQuality").Where(x => x.Id == BomId && x.IsDeleted == false).ToList().Select(x => new BomModel(x)).FirstOrDefault();
                else
                    return null;
            }
        }

        public MultiBomComponentModel()
        {
        }

        public MultiBomComponentModel(int MultiBomComponentId, ErpDatabaseContainer dbContext) : base(MultiBomComponentId, dbContext)
        {

        }

        /// <summary>
        /// A null entity is replaced by a new MultiBomComponent before it reaches the base
        /// constructor.
        /// </summary>
        public MultiBomComponentModel(MultiBomComponent entity = null) : base(entity ?? new MultiBomComponent())
        {
        }

        public override MultiBomComponent GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MultiBomComponent> query = db.MultiBomComponents;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // Returns a detached entity, or null when no row has this id.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<MultiBomComponent> GetEntities(System.Linq.Expressions.Expression<Func<MultiBomComponent, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<MultiBomComponent> query = db.MultiBomComponents;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }

                // Materialized before the context is disposed, so callers can enumerate it
                // afterwards.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        public override MultiBomComponent Save(ErpDatabaseContainer dbContext)
        {
            // Only detached entities are added; a tracked one is written as an update.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.MultiBomComponents.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            // Null unless exactly one row was written.
            if (result == 1)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Marks a context that this method created and therefore disposes.
            bool emptyDbContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                emptyDbContext = true;
            }

            // First throws when no row has this id.
            MultiBomComponent entityToDelete = dbContext.MultiBomComponents.Where(x => x.Id == id).First();
            dbContext.MultiBomComponents.Remove(entityToDelete);
            int result = dbContext.SaveChanges();

            if (emptyDbContext)
            {
                dbContext.Dispose();
            }

            if (result == 1)
                return true;

            return false;
        }

        public override MultiBomComponent Duplicate(ErpDatabaseContainer dbContext)
        {
            throw new NotImplementedException();
        }

        public override MultiBomComponent Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        public override MultiBomComponent Duplicate(MultiBomComponent entity, ErpDatabaseContainer dbContext = null)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Validates that this ERP.Core.Models.MultiBomComponentModel's Save operation will not 
        /// throw a System.Data.Entity.Validation.DbEntityValidationException.
        /// </summary>
        /// <returns>False if Validate and Save operations will fail, true otherwise</returns>
        public override bool Validate()
        {
            // The validator is created on the first call and reused after that.
            if (this.Validator == null)
                this.Validator = new MultiBomComponentValidator();

            return base.Validate();
        }


    }
}
