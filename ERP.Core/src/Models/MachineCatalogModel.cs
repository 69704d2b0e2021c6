/*
 * Wraps MachineCatalog entities with persistence, read-only queries, validation and a static
 * machine cost lookup. Save and Delete work on a context the caller passes in. Delete by id opens
 * its own context when given none and disposes it afterwards. The Table getter, GetEntity and
 * GetEntities each open their own context and return untracked data. GetCatalogPrice prefers a
 * flute-specific cost row when the BOM detail's quality has a flute, and otherwise falls back to
 * an hourly cost row. In both cases it scales the chosen cost column by the catalog's CostRate.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;

namespace ERP.Core.Models
{
  public class MachineCatalogModel : BaseModel<MachineCatalog, IGenericTable<ITableField>>
  {
    /// <summary>
    /// Cached after the first read, so the metadata query runs at most once per model instance.
    /// </summary>
    private IGenericTable<ITableField> _table;

    public override IGenericTable<ITableField> Table
    {
      get
      {
        if (_table == null)
        {
          using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            // Lazy loading is turned off so the cached table does not try to load navigation
            // properties through this context after the using block disposes it.
            dbContext.Configuration.LazyLoadingEnabled = false;
            // First throws if no table row has the entity name MachineCatalog.
            _table = dbContext.Tables.Where(x => x.EntityName == "MachineCatalog").First();
          }
        }

        return _table;
      }
    }

    /// <summary>
    /// A new TableModel is built on each access, and the `as` cast passes null when Table is not a
    /// Table.
    /// </summary>
    public TableModel TableModel => new TableModel(Table as Table);

    public MachineCatalogModel()
    {

    }

    public MachineCatalogModel(int machineCatalogId, ErpDatabaseContainer dbContext) : base(machineCatalogId, dbContext)
    {
    }

    public MachineCatalogModel(int machineCatalogId, ErpDatabaseContainer dbContext, List<string> includes) : base(machineCatalogId, dbContext, includes)
    {
    }

    /// <summary>
    /// A null argument is replaced by a fresh MachineCatalog, so Entity is never null after this
    /// constructor.
    /// </summary>
    public MachineCatalogModel(MachineCatalog entity = null) : base(entity ?? new MachineCatalog())
    {

    }

    public override MachineCatalog Save(ErpDatabaseContainer dbContext)
    {
      // A detached entity is not tracked by this context, so it is added and inserted. A tracked
      // entity is left as is and its changes are written as an update.
      if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
      {
        dbContext.MachineCatalogs.Add(Entity);
      }
      var result = dbContext.SaveChanges();
      // SaveChanges returns the number of entries written, and only exactly one counts as success.
      // A save that writes two entries returns null.
      return result == 1 ? this.Entity : null;
    }

    public override bool Delete(ErpDatabaseContainer dbContext)
    {
      // Delegates by Id, so the entity is looked up again inside the given context.
      return Delete(this.Entity.Id, dbContext);
    }

    public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
    {
      // Records whether this method created the context, so it disposes only a context it owns.
      var disposeContext = false;
      if (dbContext == null)
      {
        dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        disposeContext = true;
      }

      // First throws when no catalog has this id.
      var entity = dbContext.MachineCatalogs.Where(x => x.Id == id).First();
      dbContext.MachineCatalogs.Remove(entity);

      var result = dbContext.SaveChanges();

      if (disposeContext)
      {
        dbContext.Dispose();
      }

      // True only when exactly one entry was written.
      if (result == 1)
      {
        return true;
      }

      return false;
    }

    public static decimal GetCatalogPrice(
      BomDetail bomDetail,
      int currentCostId,
      int machineId,
      int? machineProcessingId,
      CostTypes costType,
      ErpDatabaseContainer dbContext,
      out bool isFluteCatalog,
      bool isProductionCost = true)
    {
      // Assigned before any lookup so the out parameter has a value on every path. A machine with
      // no catalog, or no matching cost row, yields 0.
      isFluteCatalog = false;
      decimal cost = 0;

      var existMachine = false;

      if (dbContext.MachineCatalogs.Where(x => x.MachineId == machineId && !x.IsDeleted).Any())
      {
        // Takes the first non-deleted catalog for the machine without tracking it.
        var machineCatalog = dbContext.MachineCatalogs.AsNoTracking().Where(x => x.MachineId == machineId && !x.IsDeleted).First();
        var fluteId = dbContext.Qualities.Where(x => x.Id == bomDetail.ProductionQualityId).Select(x => x.FluteId).FirstOrDefault();

        // The flute path applies only to production costs and needs a nonzero flute on the
        // detail's production quality.
        if (!fluteId.IsNullOrZero() && isProductionCost)
        {
          var fluteMachineCatalog = dbContext.FluteMachineCatalogs.Where(x => x.FluteId == fluteId && x.MachineCatalogId == machineCatalog.Id && !x.IsDeleted).FirstOrDefault();
          if (fluteMachineCatalog != null)
          {
            var fluteMachineCatalogCost = dbContext.FluteMachineCatalogCosts.Where(x => x.CostId == currentCostId && x.FluteMachineCatalogId == fluteMachineCatalog.Id && !x.IsDeleted).FirstOrDefault();
            if (fluteMachineCatalogCost != null)
            {
              // For example, a FixCost of 200 with a CostRate of 1.5 gives 300.
              if (costType == CostTypes.Fix)
              {
                cost = fluteMachineCatalogCost.FixCost * machineCatalog.CostRate;
              }
              else if (costType == CostTypes.Amortization)
              {
                cost = fluteMachineCatalogCost.AmortizationCost * machineCatalog.CostRate;
              }
              else if (costType == CostTypes.Variable)
              {
                cost = fluteMachineCatalogCost.VariableCost * machineCatalog.CostRate;
              }
              // Marks the result as flute-based whenever a flute cost row was found for the
              // current cost id.
              isFluteCatalog = true;
              existMachine = true;
            }
          }
        }

        // Falls back to the hourly catalog when the flute path was skipped or found no cost row.
        if (!existMachine)
        {
          // Like the flute lookup, this one filters out deleted rows. A null
          // machineProcessingId matches according to Entity Framework's null comparison setting.
          var machineCatalogCost = dbContext.HourlyMachineCatalogCosts.Where(x => x.CostId == currentCostId && x.MachineProcessingId == machineProcessingId && x.MachineCatalogId == machineCatalog.Id && !x.IsDeleted).FirstOrDefault();
          if (machineCatalogCost != null)
          {
            if (costType == CostTypes.Fix)
            {
              cost = machineCatalogCost.FixCost * machineCatalog.CostRate;
            }
            else if (costType == CostTypes.Amortization)
            {
              cost = machineCatalogCost.AmortizationCost * machineCatalog.CostRate;
            }
            else if (costType == CostTypes.Variable)
            {
              cost = machineCatalogCost.VariableCost * machineCatalog.CostRate;
            }
          }
        }
      }

      return cost;
    }

    /// <summary>
    /// Include paths are applied as strings. The result is untracked and is null when the id does
    /// not exist.
    /// </summary>
    public override MachineCatalog GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        DbQuery<MachineCatalog> query = dbContext.MachineCatalogs;

        if (defaultIncludes != null)
          foreach (var include in defaultIncludes)
            query = query.Include(include);

        return query.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();
      }
    }

    public override IEnumerable<MachineCatalog> GetEntities(System.Linq.Expressions.Expression<Func<MachineCatalog, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        DbQuery<MachineCatalog> query = dbContext.MachineCatalogs;

        if (defaultIncludes != null)
          foreach (var include in defaultIncludes)
            query = query.Include(include);

        // ToList runs the query before the context is disposed, so callers enumerate data already
        // in memory.
        return query.AsNoTracking().Where(predicate).ToList().AsEnumerable();
      }
    }

    public override bool Validate()
    {
      // The validator is created on first use and kept for later calls.
      if (Validator == null)
        Validator = new MachineCatalogValidator();
      return base.Validate();
    }

    /// <summary>
    /// Selects which cost column GetCatalogPrice multiplies by CostRate.
    /// </summary>
    public enum CostTypes
    {
      Fix,
      Variable,
      Amortization
    }
  }

  public class MachineCatalogValidator : AbstractValidator<BaseModel<MachineCatalog, IGenericTable<ITableField>>>
  {
    public MachineCatalogValidator()
    {
      // Rejects a missing or zero machine. The field label comes from the resource table.
      RuleFor(machineCatalogModel => machineCatalogModel.Entity.MachineId).NotNull().NotEqual(0).WithName(App.Resources.GetByKey("Entities.Problem.Properties.Machine.Label"));
    }
  }
}
