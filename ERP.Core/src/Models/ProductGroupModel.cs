/*
 * Wraps a ProductGroup entity for data binding and persistence. Its flags and visibilities read
 * and write the entity directly, and the value-method and final-management ids come from
 * AppSettings on every access. Read methods open a short-lived context each and return untracked
 * entities, while Save and Delete work on a caller's context (Delete can open its own). Static
 * helpers load a group with its material to classify it, and pick the product group ids that sheet
 * production writes out and reads in from machine materials.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;

namespace ERP.Core.Models
{
  public class ProductGroupModel : BaseModel<ProductGroup, IGenericTable<ITableField>>
  {
    #region Readonly Fields

    /// <summary>
    /// Table metadata, null until the first Table read and then kept for the life of this instance.
    /// </summary>
    private IGenericTable<ITableField> _table;

    #endregion Readonly Fields

    #region Properties

    /// <summary>
    /// Each getter reads the setting anew, so a changed setting takes effect without rebuilding the
    /// model.
    /// </summary>
    public static int ValueMethodYearlyWeightedAverageValueId
    {
      get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupsValueTypes:YearlyAverageStockValue");
    }

    public static int ValueMethodMonthlyWeightedAverageValueId
    {
      get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupsValueTypes:MonthlyWeightedAverageValue");
    }

    public static int ValueMethodDailyAverageStockValueId
    {
      get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupsValueTypes:DailyAverageStockValue");
    }

    public static int ValueMethodOnTimeAverageStockValueId
    {
      get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupsValueTypes:OnTimeAverageStockValue");
    }

    /// <summary>
    /// The group's material (its product type).
    /// </summary>
    public Material Material => Entity.Material;

    /// <summary>
    /// True only when the entity's ValueMethodId equals the configured id; at most one of these
    /// four is true unless two settings hold the same id.
    /// </summary>
    public bool IsValueMethodIdYearlyWeightedAverageValue => Entity.ValueMethodId == ValueMethodYearlyWeightedAverageValueId;

    public bool IsValueMethodIdMonthlyWeightedAverageValue => Entity.ValueMethodId == ValueMethodMonthlyWeightedAverageValueId;

    public bool IsValueMethodIdDailyAverageStockValue => Entity.ValueMethodId == ValueMethodDailyAverageStockValueId;

    public bool IsValueMethodIdOnTimeAverageStockValue => Entity.ValueMethodId == ValueMethodOnTimeAverageStockValueId;

    public static int ProductGroupFinalManagementTypesReal
    {
      get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupFinalManagementTypes:Real");
    }

    public static int ProductGroupFinalManagementTypesEstimated
    {
      get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupFinalManagementTypes:Estimated");
    }

    /// <summary>
    /// Not managed has no configured id: it is the null value, so it matches a null management type
    /// rather than a stored number.
    /// </summary>
    public static int? ProductGroupFinalManagementTypesNotManaged => null;

    public bool IsUdcHandled
    {
      get => Entity.IsUdcHandled;
      // Turning UDC handling off also clears IsCQNeeded, while turning it on leaves IsCQNeeded as
      // it was.
      set
      {
        Entity.IsUdcHandled = value;
        if (!Entity.IsUdcHandled)
        {
          Entity.IsCQNeeded = false;
        }

        NotifyPropertyChanged(nameof(IsUdcHandled));
      }
    }

    public bool IsProvisionalStockHandled
    {
      get => Entity.IsProvisionalStockHandled;
      set
      {
        Entity.IsProvisionalStockHandled = value;
        NotifyPropertyChanged(nameof(IsProvisionalStockHandled));
      }
    }

    public override IGenericTable<ITableField> Table
    {
      get
      {
        if (_table is null)
        {
          // Lazy loading is switched off because the context is disposed right after, so nothing
          // may try to load navigation data later; First throws if no table row has EntityName
          // "ProductGroup".
          using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          {
            dbContext.Configuration.LazyLoadingEnabled = false;
            _table = dbContext.Tables.Where(x => x.EntityName == "ProductGroup").First();
          }
        }

        return _table;
      }
    }

    /// <summary>
    /// A new TableModel is built on each read; the cast yields null if the cached table is not a
    /// Table.
    /// </summary>
    public TableModel TableModel => new TableModel(Table as Table);

    #endregion Properties

    #region Visibility

    /// <summary>
    /// Each checked/unchecked pair is complementary, so exactly one of the two is Visible for a
    /// given flag.
    /// </summary>
    public Visibility IsLabelRequiredCheckedVisibility
    {
      get
      {
        return !Entity.IsLabelRequired ? Visibility.Collapsed : Visibility.Visible;
      }
    }

    public Visibility IsLabelRequiredUncheckedVisibility
    {
      get
      {
        return !Entity.IsLabelRequired ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    public Visibility IsUdcHandledCheckedVisibility
    {
      get
      {
        return !Entity.IsUdcHandled ? Visibility.Collapsed : Visibility.Visible;
      }
    }

    public Visibility IsUdcHandledUncheckedVisibility
    {
      get
      {
        return !Entity.IsUdcHandled ? Visibility.Visible : Visibility.Collapsed;
      }
    }

    #endregion Visibility

    /// <summary>
    /// Material type ids treated together as colours and paints; it is an instance field, so each
    /// model gets its own list.
    /// </summary>
    public List<int> ColorAndPaintsMaterialsIds = new List<int> { ProductGroupProductTypes.Color, ProductGroupProductTypes.SpecialColor, ProductGroupProductTypes.Paint };

    #region Constructors

    public ProductGroupModel()
    {
    }

    public ProductGroupModel(int productGroupId, ErpDatabaseContainer dbContext)
      : base(productGroupId, dbContext)
    {
    }

    public ProductGroupModel(int productGroupId, ErpDatabaseContainer dbContext, List<string> includes)
      : base(productGroupId, dbContext, includes)
    {
    }

    /// <summary>
    /// A null argument gives a fresh empty ProductGroup, so Entity is never null after this
    /// constructor.
    /// </summary>
    public ProductGroupModel(ProductGroup entity = null)
      : base(entity is null ? new ProductGroup() : entity)
    {
    }

    #endregion Constructors

    /// <summary>
    /// For Code "PG1" and Description "Paper" this yields "PG1 - Paper"; a null part concatenates
    /// as empty text.
    /// </summary>
    public override string ToString()
    {
      return Entity.Code + " - " + Entity.Description;
    }

    #region Db Functions

    /// <summary>
    /// Includes are navigation path names applied one by one; returns null when no group has the
    /// id.
    /// </summary>
    public override ProductGroup GetEntity(int id, IEnumerable<string> defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        var query = dbContext.ProductGroups as IQueryable<ProductGroup>;

        if (defaultIncludes is not null)
        {
          foreach (var include in defaultIncludes)
          {
            query = query.Include(include);
          }
        }

        var result = query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();

        return result;
      }
    }

    /// <summary>
    /// ToList materialises the rows before the context is disposed, so callers can enumerate the
    /// result without a live connection.
    /// </summary>
    public override IEnumerable<ProductGroup> GetEntities(System.Linq.Expressions.Expression<Func<ProductGroup, bool>> predicate, IEnumerable<string> defaultIncludes = null)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        var query = dbContext.ProductGroups as IQueryable<ProductGroup>;

        if (defaultIncludes is not null)
        {
          foreach (var include in defaultIncludes)
          {
            query = query.Include(include);
          }
        }

        var result = query
                     .Where(predicate)
                     .AsNoTracking()
                     .ToList();

        return result;
      }
    }

    /// <summary>
    /// A group already attached and modified in dbContext is written by SaveChanges alone; an
    /// unchanged group writes no rows and so returns null without an error.
    /// </summary>
    public override ProductGroup Save(ErpDatabaseContainer dbContext)
    {
      // A new entity is added whether the context tracks it as Added or not yet at all.
      if (dbContext.Entry(Entity).State == EntityState.Added || Entity.IsNew)
      {
        dbContext.ProductGroups.Add(Entity);
      }

      // Success means at least one row written, counting the category links saved with the
      // group.
      int result = dbContext.SaveChanges();
      if (result > 0)
      {
        return Entity;
      }

      return null;
    }

    public override bool Delete(ErpDatabaseContainer dbContext)
    {
      return Delete(Entity.Id, dbContext);
    }

    /// <summary>
    /// Only a context created here is disposed; a caller's context stays open for further use.
    /// First throws if no group has the id.
    /// </summary>
    public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
    {
      bool disposeContext = false;
      if (dbContext is null)
      {
        dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        disposeContext = true;
      }

      var productGroupDb = dbContext.ProductGroups.Include(nameof(ProductGroup.ProductGroupProductCategories)).Where(x => x.Id == id).First();

      // Category links are loaded with the group read by id and removed with it.
      var productGroupCategories = productGroupDb.ProductGroupProductCategories.ToList();
      dbContext.ProductGroupsProductCategories.RemoveRange(productGroupCategories);

      dbContext.ProductGroups.Remove(productGroupDb);

      // SaveChanges counts every affected row, including the removed category links, so they are
      // counted along with the group.
      int result = dbContext.SaveChanges();

      if (disposeContext)
      {
        dbContext.Dispose();
      }

      // With 3 category links the call expects 4 affected rows; any other count returns false even
      // though the changes were saved.
      if (result == productGroupCategories.Count + 1)
      {
        return true;
      }

      return false;
    }

    #endregion Db Functions

    #region Validation

    /// <summary>
    /// The validator is created on first use and reused by later calls.
    /// </summary>
    public override bool Validate()
    {
      if (Validator is null)
      {
        Validator = new ProductGroupValidator();
      }

      return base.Validate();
    }

    #endregion Validation

    #region Static

    /// <summary>
    /// The out parameter receives the group with its Material loaded, and the result depends only
    /// on that material's ProductTypeId.
    /// </summary>
    public static bool IsFiniteProductGroup(int id, out ProductGroup productGroup)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        productGroup = dbContext.ProductGroups.Include(nameof(ProductGroup.Material)).Where(x => x.Id == id).FirstOrDefault();

        bool result = ProductGroupProductTypes.IsFinishedGood(productGroup.Material.ProductTypeId);

        return result;
      }
    }

    public static bool IsBoxesFiniteProductGroup(int id, out ProductGroup productGroup)
    {
      using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
      {
        productGroup = dbContext.ProductGroups.Include(nameof(ProductGroup.Material)).Where(x => x.Id == id).FirstOrDefault();

        bool result = ProductGroupProductTypes.IsBoxesFinishedGood(productGroup.Material.ProductTypeId);

        return result;
      }
    }

    #endregion Static

    /// <summary>
    /// Falls back in order: the quality's flute definition group, then the BOM default
    /// finished-good group, then the first non-deleted group of a finished-good output material; 0
    /// if none. For example, with a null quality the first step gives 0, a BOM default of 12 then
    /// becomes the result, and machine materials are not searched.
    /// </summary>
    public static int GetSheetsProductGroupOutId(ErpDatabaseContainer dbContext, Quality productionQuality, List<MachineMaterial> machineMaterials)
    {
      int productTypeFinishedGood = ProductGroupProductTypes.FinishedGood;

      int result = productionQuality?.FluteDefinition.SheetsOrdersFinishedGoodProductGroupId ?? 0;

      // The cast lets the nullable IsNullOrZero helper serve as a zero check on a plain int.
      if (((int?)result).IsNullOrZero())
      {
        result = BomModel.DefaultBomFinishedGoodProductGroupId ?? 0;
      }

      if (((int?)result).IsNullOrZero() && machineMaterials is not null)
      {
        result = machineMaterials.Where(x => !x.IsInputMaterial && x.Material.ProductTypeId == productTypeFinishedGood)
                                 .SelectMany(x => x.Material.ProductGroups.Where(y => !y.IsDeleted))
                                 .Select(x => x.Id)
                                 .FirstOrDefault();
      }

      return result;
    }

    /// <summary>
    /// Unlike the output lookup there is no 0 fallback: First throws when no paper-roll input
    /// material has a non-deleted group, and machineMaterials must not be null.
    /// </summary>
    public static int GetSheetsProductGroupInId(List<MachineMaterial> machineMaterials)
    {
      int productTypePaper = ProductGroupProductTypes.PaperRoll;

      return machineMaterials.Where(x => x.IsInputMaterial && x.Material.ProductTypeId == productTypePaper)
                             .SelectMany(x => x.Material.ProductGroups.Where(y => !y.IsDeleted))
                             .Select(x => x.Id)
                             .First();
    }
  }
}
