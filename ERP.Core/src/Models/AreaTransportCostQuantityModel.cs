/*
 * Wraps a single volume bracket of a transport-area cost and prices a shipment from a header and
 * its brackets. GetCost finds the live header for a supplier, area and vehicle type. It uses the
 * flat per-cubic-metre rate when one is set, and otherwise the cost of the smallest bracket whose
 * volume covers the request. The other members load, save, delete and validate single brackets,
 * each using its own context or the caller's. Save and Delete succeed only when exactly one row
 * changes.
 */
using ERP.Database;
using ERP.Domain;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    public class AreaTransportCostQuantityModel : BaseModel<AreaTransportCostQuantity, IGenericTable<ITableField>>
    {
        #region Properties

        /// <summary>
        /// These read through the bracket's header and that header's navigations, so the whole
        /// chain must be loaded or lazily loadable, or the access fails.
        /// </summary>
        public string SupplierName => base.Entity.AreaTransportCost.Supplier.Name1;

        public string SupplierCode => base.Entity.AreaTransportCost.Supplier.Code;

        public string TransportAreaDescription => base.Entity.AreaTransportCost.TransportArea.Description;

        public string VehicleTypeDescription => base.Entity.AreaTransportCost.VehicleType.Description;

        #endregion Properties

        #region Constructors

        public AreaTransportCostQuantityModel() : base()
        {
        }

        public AreaTransportCostQuantityModel(int areaTransportCostQuantityId, ErpDatabaseContainer dbContext) : base(areaTransportCostQuantityId, dbContext)
        {
        }

        /// <summary>
        /// A null argument becomes a new empty bracket, so Entity is never null here.
        /// </summary>
        public AreaTransportCostQuantityModel(AreaTransportCostQuantity entity = null) : base(entity ?? new AreaTransportCostQuantity())
        {
        }

        #endregion Constructors

        #region Methods

        #region Get
        /// <summary>
        /// Recibir costo de carro dependiendo los parametros establecidos
        /// </summary>
        /// <param name="dbContext"></param>
        /// <param name="supplierId">Cliente/Proveedor Id</param>
        /// <param name="transportAreaId">Área de Transporte Id</param>
        /// <param name="vehicleTypeId">Tamaño de Vehículo Id</param>
        /// <param name="totalM3">Cantidad m3 que se almacenara en el carro</param>
        /// <param name="catalogId">Regresa el Id del Catalogo de Transporte</param>
        /// <returns>Regresa el costo del carro</returns>
        public static decimal GetCost(ErpDatabaseContainer dbContext, int supplierId, int transportAreaId,
            int? vehicleTypeId, decimal totalM3, out int? catalogId)
        {
            // Starts as null and is set only when a cost is actually found. A zero return with a
            // null catalogId means nothing matched.
            catalogId = null;
            // The vehicle type is part of the match, and soft-deleted headers are ignored.
            var areaTransportCost = dbContext.AreaTransportCosts
                .Where(x => x.SupplierId == supplierId && x.TransportAreaId == transportAreaId &&
                x.VehicleTypeId == vehicleTypeId && !x.IsDeleted).FirstOrDefault();
            if (areaTransportCost != null)
            {
                // A set flat rate wins over the brackets. For example, a rate of 2.5 with totalM3
                // = 10 returns 25, and totalM3 = 0 returns 0 with catalogId still set.
                if (areaTransportCost.CostPerM3.IsNullOrZero() == false)
                {
                    catalogId = areaTransportCost.Id;
                    return areaTransportCost.CostPerM3.Value * totalM3;
                }

                // Sorted ascending by volume, so the first bracket at or above totalM3 is the
                // tightest fit. With brackets 5, 10 and 20 and totalM3 = 12, the cost of the 20
                // bracket is returned.
                var quantities = dbContext.AreaTransportCostQuantities
                    .Where(x => !x.IsDeleted && x.AreaTransportCostId == areaTransportCost.Id).OrderBy(x => x.QuantityM3).ToList();
                //Obtener la cantidad inmediatamente superior o igual a la cantidad requerida
                var m3Cost = quantities.Where(x => x.QuantityM3 >= totalM3).FirstOrDefault();
                // When totalM3 exceeds every bracket, for example 25 with the brackets above, no
                // cost is found and the method falls through to zero.
                if (m3Cost != null)
                {
                    catalogId = areaTransportCost.Id;
                    return m3Cost.Cost;
                }
            }

            // Reached when no header matches, or when a header has no usable rate and no covering
            // bracket.
            return decimal.Zero;
        }

        /// <summary>
        /// Unlike the header model, there are no default includes here, so navigations load only
        /// when the caller lists them.
        /// </summary>
        public override AreaTransportCostQuantity GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.AreaTransportCostQuantities.AsQueryable();

                if (defaultIncludes != null)
                    foreach (var defaultInclude in defaultIncludes)
                        query = query.Include(defaultInclude);

                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        public override IEnumerable<AreaTransportCostQuantity> GetEntities(Expression<Func<AreaTransportCostQuantity, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.AreaTransportCostQuantities.AsQueryable();

                if (defaultIncludes != null)
                    foreach (var defaultInclude in defaultIncludes)
                        query = query.Include(defaultInclude);

                // Materialised before the context is disposed, and detached by AsNoTracking.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        #endregion Get

        /// <summary>
        /// An untracked bracket is added and inserted. Success needs exactly one changed row; any
        /// other count returns null.
        /// </summary>
        public override AreaTransportCostQuantity Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.AreaTransportCostQuantities.Add(Entity);
            if (dbContext.SaveChanges() == 1)
                return Entity;
            else
                return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext) => Delete(Entity.Id, dbContext);

        /// <summary>
        /// Uses the caller's context when given, or opens one and disposes it after saving.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var useNewContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                useNewContext = true;
            }

            // First throws when no bracket has this id.
            var areaTransportCostQuantity = dbContext.AreaTransportCostQuantities.Where(x => x.Id == id).First();

            dbContext.AreaTransportCostQuantities.Remove(areaTransportCostQuantity);
            var contCode = dbContext.SaveChanges();

            if (useNewContext)
                dbContext.Dispose();

            // Only a single deleted row counts as success.
            if (contCode == 1)
                return true;
            else
                return false;
        }

        public override AreaTransportCostQuantity Duplicate(ErpDatabaseContainer dbContext) => throw new NotImplementedException();

        public override AreaTransportCostQuantity Duplicate(int id, ErpDatabaseContainer dbContext = null) => throw new NotImplementedException();

        public override AreaTransportCostQuantity Duplicate(AreaTransportCostQuantity entity, ErpDatabaseContainer dbContext = null) => throw new NotImplementedException();

        #region Validate

        #region Validate
        public class AreaTransportCostQuantityValidator : AbstractValidator<BaseModel<AreaTransportCostQuantity, IGenericTable<ITableField>>>
        {
            public AreaTransportCostQuantityValidator()
            {
                // At most 4 decimal places and 15 digits in total. Trailing zeros count, so
                // 1.23000 has scale 5 and fails, as does 12.34567.
                RuleFor(areaTransportCostQuantityModel => areaTransportCostQuantityModel.Entity.QuantityM3).ScalePrecision(4, 15, false).WithName(App.Resources.GetByKey("Entities.Customer.Properties.Distance.Label"));
                RuleFor(areaTransportCostQuantityModel => areaTransportCostQuantityModel.Entity.Cost).ScalePrecision(4, 15, false).WithName(App.Resources.GetByKey("Entities.TransportCost.Properties.Cost.Label"));
            }
        }

        /// <summary>
        /// Creates the validator only on the first call, then uses the base validation with it.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new AreaTransportCostQuantityValidator();

            return base.Validate();
        }
        #endregion Validate
        #endregion

        #endregion Methods
    }
}
