/*
 * Wraps a Container entity for the model layer. Reads open their own short-lived context and
 * return detached entities, while Save writes into the caller's context. Clone builds an unsaved
 * copy of the container's dimensions, seals and flags, which Save then inserts as a new row.
 * Validate assigns ContainerValidator lazily; it enforces length and non-zero dimension rules,
 * with field names taken from App.Resources.
 */
using ERP.Database;
using ERP.Domain;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Domain.Components;
using FluentValidation;

namespace ERP.Core.Models
{
    /// <summary>
    /// The ContainerModel
    /// </summary>
    public class ContainerModel : BaseModel<Container, IGenericTable<ITableField>>
    {
        public bool IsFromDynaSync;
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Constructor of ContainerModel
        /// </summary>
        /// <param name="containerId">The container id</param>
        /// <param name="dbContext">The container db context</param>
        public ContainerModel(int containerId, ErpDatabaseContainer dbContext)
            : base(containerId, dbContext)
        {
        }

        /// <summary>
        /// Constructor of ContainerModel
        /// </summary>
        /// <param name="containerId">The container id</param>
        /// <param name="dbContext">The container db context</param>
        /// <param name="includes">The includes</param>
        public ContainerModel(int containerId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(containerId, dbContext, includes)
        {
        }

        /// <summary>
        /// Constructor of ContainerModel
        /// </summary>
        /// <param name="entity">The container entity</param>
        public ContainerModel(Container entity)
            : base(entity)
        {
        }

        /// <summary>
        /// Clone this instance
        /// </summary>
        public Container Clone()
        {
            // Only these scalar fields are copied. Id keeps its default and no navigation
            // properties are set, so the clone is a new, untracked entity that Save adds as a
            // fresh row.
            return new Container
            {
                SerialNumber = Entity.SerialNumber,
                InboundSealIdentifier = Entity.InboundSealIdentifier,
                OutboundSealIdentifier = Entity.OutboundSealIdentifier,
                SupplierId = Entity.SupplierId,
                Width = Entity.Width,
                Length = Entity.Length,
                Height = Entity.Height,
                InternalWidth = Entity.InternalWidth,
                InternalLength = Entity.InternalLength,
                InternalHeight = Entity.InternalHeight,
                IsClosed = Entity.IsClosed,
                IsEmpty = Entity.IsEmpty
            };
        }

        /// <summary>
        /// Save this instance
        /// </summary>
        /// <param name="dbContext">The db context</param>
        public override Container Save(ErpDatabaseContainer dbContext)
        {
            // Check if the container is an existing or new container
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                // A detached entity, such as one from Clone or GetEntity, is added as new; an
                // entity already tracked by this context is simply saved.
                dbContext.Containers.Add(Entity);
            }

            int result = dbContext.SaveChanges();

            // SaveChanges counts every row the context wrote. One new or changed container gives 1
            // and returns Entity; 0 (nothing changed) or more than 1 (other tracked changes were
            // pending) returns null.
            if (result == 1)
            {
                return Entity;
            }
            return null;
        }

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The row is fetched on first access and cached for the lifetime of this instance.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed before the cached
                        // table is used.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        // First throws InvalidOperationException if no metadata row has EntityName
                        // "Container".
                        _table = dbContext.Tables.Where(x => x.EntityName == "Container").First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Get a Container entity
        /// </summary>
        /// <param name="id">The id</param>
        /// <param name="defaultIncludes">The default includes</param>
        public override Container GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            // Each call uses its own context, which is disposed before the method returns.
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Container> result = dbContext.Containers;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }
                }
                // The result is detached, or null when the id does not exist.
                return result.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Get a list of Container entities
        /// </summary>
        /// <param name="predicate">The filter predicate</param>
        /// <param name="defaultIncludes">The default includes</param>
        public override IEnumerable<Container> GetEntities(Expression<Func<Container, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Container> result = dbContext.Containers;

                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        result = result.Include(include);
                    }
                }
                // ToList materialises the rows while the context is still open.
                return result.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Validate the component model
        /// </summary>
        public override bool Validate()
        {
            // A validator is created only if none has been set.
            if (Validator == null) Validator = new ContainerValidator();
            return base.Validate();
        }
    }

    /// <summary>
    /// The ContainerValidator
    /// </summary>
    public class ContainerValidator : AbstractValidator<BaseModel<Container, IGenericTable<ITableField>>>
    {
        public ContainerValidator()
        {
            // The serial number is required and limited to 150 characters; NotEmpty rejects null,
            // empty and whitespace-only strings.
            RuleFor(customerModel => customerModel.Entity.SerialNumber).MaximumLength(150).NotEmpty().WithName(App.Resources.GetByKey("Entities.Container.Properties.SerialNumber.Label"));
            // The seal identifiers are optional: MaximumLength lets null pass, so only values
            // longer than 150 characters fail.
            RuleFor(customerModel => customerModel.Entity.InboundSealIdentifier).MaximumLength(150).WithName(App.Resources.GetByKey("Entities.Container.Properties.InboundSealIdentifier.Label"));
            RuleFor(customerModel => customerModel.Entity.OutboundSealIdentifier).MaximumLength(150).WithName(App.Resources.GetByKey("Entities.Container.Properties.OutboundSealIdentifier.Label"));
            // Each dimension only has to differ from zero, so Width -5 passes while 0 fails. The
            // internal dimensions are not checked.
            RuleFor(customerModel => customerModel.Entity.Width).NotEqual(0.0M).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension.Label"));
            RuleFor(customerModel => customerModel.Entity.Length).NotEqual(0.0M).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension2.Label"));
            RuleFor(customerModel => customerModel.Entity.Height).NotEqual(0.0M).WithName(App.Resources.GetByKey("Entities.Default.Properties.Dimension3.Label"));
        }
    }
}
