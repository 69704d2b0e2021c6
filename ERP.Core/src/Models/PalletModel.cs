/*
 * Wraps one pallet entity as a bindable model for label printing, pallet history and inventory
 * screens. Most getters open a short-lived ErpDatabaseContainer on the selected connection string,
 * run one query keyed on the entity's ids and return a value. Several of them keep their first
 * non-null result in a private field for the life of the instance, so later database changes are
 * not seen on that instance. Static helpers walk the pallet tree through FatherPalletId, upward to
 * find the root, the hierarchical history or the inbound row, and downward to collect a pallet's
 * descendants and their movement rows. The inventory values SituationAtDate, InventoryDepositId
 * and HasPalletBeenFound must be set before InventoryState is read, because it derives the
 * downloaded status and the deposit at that date from them.
 */
using ERP.Core.Components;
using ERP.Core.Models.DrCorrPartials;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System.Windows;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
  /// <summary>
  /// The model's Entity is the Database.Pallet being wrapped. Getters that read navigations such as
  /// Entity.ProductionOrderRow or Entity.DepositLocation.Deposit depend on how that entity was
  /// loaded, either through the include lists defined below or through a context that can still
  /// lazy-load.
  /// </summary>
  public class PalletModel : BaseModel<Pallet, IGenericTable<ITableField>>
  {
    /// <summary>
    /// Cache for PalletQualityStatusComboItems. It stays null until the first read and is never
    /// cleared afterwards.
    /// </summary>
    private Dictionary<int, string>? _palletQualityStatusComboItems;

    /// <summary>
    /// Called by the CQControlId setter each time a value is written, even when the value is
    /// unchanged. When it is null, nothing is called.
    /// </summary>
    public Action? OnCQControlIdChange;

    /// <summary>
    /// Cache for ProductionOrderRowDrCorrModel. It is built from the entity's own
    /// ProductionOrderRow navigation, not from a separate query.
    /// </summary>
    public ProductionOrderRowModel? _productionOrderRowDrCorrModel;

    /// <summary>
    /// Cache for OrderRowDrCorrModel. The ??= assignment fills it on first read.
    /// </summary>
    private OrderRowDrCorrModel _orderRowDrCorrModel;

    /// <summary>
    /// Cache for ArticleDrCorrModel. It stays null while no BOM is found, so every read in that
    /// state queries the database again.
    /// </summary>
    public BomModel? _articleDrCorrModel;

    /// <summary>
    /// Cache for BomComponent. It holds the routing component whose ProductId equals the pallet's
    /// product, with BomRouting and Machine loaded.
    /// </summary>
    public BomComponent? _bomComponent;

    /// <summary>
    /// Cache for NextBomComponent, meaning the component one routing sequence after BomComponent in
    /// the same BOM.
    /// </summary>
    public BomComponent? _nextBomComponent;

    /// <summary>
    /// Cache for PalletProduct. It is an untracked product with ProductGroup.Material loaded, so
    /// IsLastMachine can read the material type after the context is gone.
    /// </summary>
    private Database.Product? _palletProduct;

    /// <summary>
    /// Cache for the leaf-pallet count of the cluster. TotalPallets fills it on first read.
    /// </summary>
    public int? _totalPallets;

    /// <summary>
    /// When this has a value, CurrentIndex returns it at once, ahead of both the stored Sequence
    /// and the computed position. CurrentIndex itself never assigns it.
    /// </summary>
    public int? _currentIndex;

    /// <summary>
    /// Cache for the root pallet of this pallet's chain, loaded with RollStockIncludes so the roll
    /// stock holder getters can reach supplier and machine.
    /// </summary>
    private Database.Pallet? _firstAncestorPalletWithIncludes;

    /// <summary>
    /// Cache for PalletHistory. The collection is built once per instance.
    /// </summary>
    private System.Collections.ObjectModel.ObservableCollection<PalletHistoryCollectionItem>? _palletHistory;

    /// <summary>
    /// Cache for FirstAncestorPalletModel.
    /// </summary>
    private PalletModel? _firstAncestorPalletModel;

    /// <summary>
    /// Cache for Table, which holds the metadata row whose EntityName is "Pallet".
    /// </summary>
    private IGenericTable<ITableField>? _table;

    /// <summary>
    /// Cache for ProductionOrderRowModel. That model wraps a row loaded through the shared
    /// App.DatabaseContext.
    /// </summary>
    private ProductionOrderRowModel? _productionOrderRowModel;

    /// <summary>
    /// Cache for ProductTransactionRowPalletModel. It is set only when a link was found or built.
    /// </summary>
    private DynaInboundProductTransactionRowPalletModel? _productTransactionRowPalletModel;

    /// <summary>
    /// Parsed value of the "COBB_Interno" additional field. Null means the value is not parsed yet,
    /// or could not be parsed.
    /// </summary>
    private int? _COBB_Interno_AdditionalField;

    /// <summary>
    /// Parsed value of the "COBB_Externo" additional field. It follows the same null rule as the
    /// field above.
    /// </summary>
    private int? _COBB_Externo_AdditionalField;

    /// <summary>
    /// Parsed decimal value of the "BCT_value" additional field. Null means the value is not parsed
    /// yet, or could not be parsed.
    /// </summary>
    private decimal? _BCT_value_AdditionalField;

    /// <summary>
    /// Parsed decimal value of the "Weight_value" additional field. Null means the value is not
    /// parsed yet, or could not be parsed.
    /// </summary>
    private decimal? _Weight_value_AdditionalField;

    /// <summary>
    /// Parsed decimal value of the "Estiba_value" additional field. Null means the value is not
    /// parsed yet, or could not be parsed.
    /// </summary>
    private decimal? _Estiba_value_AdditionalField;

    /// <summary>
    /// Maps each non-deleted combo item id of the "PalletQualityStatus" combo box to its display
    /// text. The keys are the values that CQControlId stores, and they can be compared with
    /// ToCheckCQControlId, SuitableCQControlId and UnsuitableCQControlId.
    /// </summary>
    public Dictionary<int, string> PalletQualityStatusComboItems
    {
      get
      {
        // A null field is the only trigger for loading. An empty dictionary also counts as loaded,
        // so no further query runs after a first empty result.
        if (this._palletQualityStatusComboItems == null)
        {
          using ComboBoxItemModel comboBoxItemModel = new ComboBoxItemModel();
          // Loaded once per instance. Display text comes from the resource key, with Name used as
          // the default.
          this._palletQualityStatusComboItems = comboBoxItemModel.GetEntities((System.Linq.Expressions.Expression<System.Func<Database.ComboBoxItem, bool>>) (x => !x.IsDeleted && x.ComboBox.Description == "PalletQualityStatus"), (IEnumerable<string>) new List<string>()
          {
            "ComboBox"
          }).ToDictionary<Database.ComboBoxItem, int, string>((Func<Database.ComboBoxItem, int>) (x => x.Id), (Func<Database.ComboBoxItem, string>) (x => App.Resources.GetByKey(x.NameResourceKey, x.Name)));
        }
        return this._palletQualityStatusComboItems;
      }
    }

    /// <summary>
    /// Reads and writes Entity.CQControlId directly, and the model keeps no copy of its own. A
    /// write therefore changes the entity at once, and only a later Save persists it.
    /// </summary>
    public int? CQControlId
    {
      get => this.Entity.CQControlId;
      set
      {
        this.Entity.CQControlId = value;
        // The callback runs before the change notification, so handlers see the new id before
        // bindings refresh.
        if (this.OnCQControlIdChange != null)
          this.OnCQControlIdChange();
        this.NotifyPropertyChanged(nameof (CQControlId));
      }
    }

    /// <summary>
    /// Leaves initialisation to the base model's parameterless constructor.
    /// </summary>
    public PalletModel()
    {
    }

    /// <summary>
    /// Loads the pallet with the given id through the base model, using the caller's context.
    /// </summary>
    public PalletModel(int palletId, ErpDatabaseContainer dbContext)
      : base(palletId, dbContext)
    {
    }

    /// <summary>
    /// Same as the constructor above, but the base model also applies the given include paths. For
    /// example, DefaultIncludes or RollStockIncludes can be passed here.
    /// </summary>
    public PalletModel(int palletId, ErpDatabaseContainer dbContext, List<string> includes)
      : base(palletId, dbContext, includes)
    {
    }

    /// <summary>
    /// A null argument is replaced by a new, empty Database.Pallet, so the model always wraps an
    /// entity. A new pallet has Id 0, which IsPalletExisting reports as not existing.
    /// </summary>
    public PalletModel(Database.Pallet? entity = null)
      : base(entity ?? new Database.Pallet())
    {
    }

    /// <summary>
    /// Wraps Entity.ProductionOrderRow as it is currently loaded on the entity. OrderNumber and the
    /// Customer* getters read Order and Order.Customer through this model, so those navigations
    /// must be reachable from the entity.
    /// </summary>
    public ProductionOrderRowModel ProductionOrderRowDrCorrModel
    {
      get
      {
        if (this._productionOrderRowDrCorrModel == null)
          this._productionOrderRowDrCorrModel = new ProductionOrderRowModel(this.Entity.ProductionOrderRow);
        return this._productionOrderRowDrCorrModel;
      }
    }

    /// <summary>
    /// The pallet's production order row as the order documents read it (part number,
    /// customer order number, due date, first destination).
    /// </summary>
    public OrderRowDrCorrModel OrderRowDrCorrModel => this._orderRowDrCorrModel ??= new OrderRowDrCorrModel(this.Entity.ProductionOrderRow);

    /// <summary>
    /// The order's document number, reached through the cached production order row model.
    /// </summary>
    public string OrderNumber => this.ProductionOrderRowDrCorrModel.Entity.Order.DocumentNumber;

    public string PartNumber => this.OrderRowDrCorrModel.PartNumber;

    /// <summary>
    /// Joins the order number and the part number with a dot. For example, order "1200" and part
    /// "3" give "1200.3".
    /// </summary>
    public string OrderFullName
    {
      get => this.OrderNumber + "." + this.PartNumber;
    }

    /// <summary>
    /// The customer code, read through Order.Customer of the production order row.
    /// CustomerExternalCode and CustomerName1 below follow the same path.
    /// </summary>
    public string CustomerCode => this.ProductionOrderRowDrCorrModel.Entity.Order.Customer.Code;

    public string CustomerExternalCode => this.ProductionOrderRowDrCorrModel.Entity.Order.Customer.ExternalCode;

    public string CustomerName1 => this.ProductionOrderRowDrCorrModel.Entity.Order.Customer.Name1;

    public string CustomerOrderNumber => this.OrderRowDrCorrModel.CustomerOrderNumber;

    /// <summary>
    /// Returns the BOM model used by the box size, cliché, tool, label type and customer reference
    /// getters. The lookup takes the first BOM row without any ordering. When several BOMs share a
    /// product, the one returned is whichever the database yields first.
    /// </summary>
    public BomModel? ArticleDrCorrModel
    {
      get
      {
        if (this._articleDrCorrModel == null)
        {
          using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          // The BOM of the pallet's own product is tried first. Only if it has none does the
          // lookup fall back to the product of the production order row.
          Database.Bom? entity = ((IQueryable<Database.Bom>) dbContext.Boms).Where<Database.Bom>((System.Linq.Expressions.Expression<System.Func<Database.Bom, bool>>) (x => x.ProductId == this.Entity.ProductId)).FirstOrDefault<Database.Bom>() ?? ((IQueryable<Database.Bom>) dbContext.Boms).Where<Database.Bom>((System.Linq.Expressions.Expression<System.Func<Database.Bom, bool>>) (x => x.ProductId == this.Entity.ProductionOrderRow.ProductId)).FirstOrDefault<Database.Bom>();
          // When neither lookup finds a BOM, the field stays null and the next read queries again.
          if (entity != null)
            this._articleDrCorrModel = new BomModel(entity);
        }
        return this._articleDrCorrModel;
      }
    }

    /// <summary>
    /// The first customer reference of the BOM model found by ArticleDrCorrModel.
    /// </summary>
    public string ProductCustomerReference => this.ArticleDrCorrModel.FirstCustomerReference;

    /// <summary>
    /// Due date of the order row, as the order documents read it.
    /// </summary>
    public DateTime DueDate => this.OrderRowDrCorrModel.DueDate;

    /// <summary>
    /// Quantity of the production order row, not of this pallet.
    /// </summary>
    public decimal QuantityOrdered => this.ProductionOrderRowDrCorrModel.Entity.Quantity;

    /// <summary>
    /// Returns the BOM component that produces the pallet's product, with its routing and machine
    /// loaded. The routing step of that component is what ThisMachineCode, ThisMachineName and,
    /// through the next sequence, NextBomComponent report.
    /// </summary>
    public BomComponent? BomComponent
    {
      get
      {
        if (this._bomComponent == null)
        {
          using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          // Non-deleted components are matched on ProductId only, with no ordering. When the
          // product appears in several BOMs, the component returned depends on the database order.
          BomComponent? bomComponent = ((IQueryable<BomComponent>) dbContext.BomComponents).Where<BomComponent>((System.Linq.Expressions.Expression<Func<BomComponent, bool>>) (x => !x.IsDeleted && x.ProductId == this.Entity.ProductId)).Include<BomComponent, BomRouting>((System.Linq.Expressions.Expression<Func<BomComponent, BomRouting?>>) (x => x.BomRouting)).Include<BomComponent, Machine>((System.Linq.Expressions.Expression<Func<BomComponent, Machine?>>) (x => x.BomRouting.Machine)).FirstOrDefault<BomComponent>();
          // A null result is stored as null, so the getter queries again on the next read.
          this._bomComponent = bomComponent;
        }
        return this._bomComponent;
      }
    }

    /// <summary>
    /// The component one routing sequence later in the same BOM. It exists only when BomComponent
    /// was found and has a routing, and otherwise it is null.
    /// </summary>
    public BomComponent? NextBomComponent
    {
      get
      {
        // Nothing is cached while no component exists at the next sequence, so each read repeats
        // the query.
        if (this._nextBomComponent == null && this.BomComponent != null && this.BomComponent.BomRouting != null)
        {
          using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          // The next step is the routing sequence one higher than this component's, within the
          // same BOM. For example, sequence 3 looks for 4.
          int sequence = this.BomComponent.BomRouting.Sequence + 1;
          // Components without a routing are excluded, so the next step must have a routing with
          // exactly that sequence. A gap, such as 3 followed by 5, means no next component is
          // found.
          BomComponent? bomComponent = ((IQueryable<BomComponent>) dbContext.BomComponents).Where<BomComponent>((System.Linq.Expressions.Expression<Func<BomComponent, bool>>) (x => x.BomId == this.BomComponent.BomId && !x.IsDeleted && x.BomRoutingId != null && x.BomRouting.Sequence == sequence)).Include<BomComponent, BomRouting>((System.Linq.Expressions.Expression<Func<BomComponent, BomRouting?>>) (x => x.BomRouting)).Include<BomComponent, Machine>((System.Linq.Expressions.Expression<Func<BomComponent, Machine?>>) (x => x.BomRouting.Machine)).FirstOrDefault<BomComponent>();
          this._nextBomComponent = bomComponent;
        }
        return this._nextBomComponent;
      }
    }

    /// <summary>
    /// The code of the machine for this pallet's routing step. It is null when there is no
    /// component or when the component has no routing.
    /// </summary>
    public string? ThisMachineCode
    {
      get => this.BomComponent != null ? this.BomComponent?.BomRouting?.Machine.Code : (string) null;
    }

    /// <summary>
    /// The description of the machine for the current routing step. It follows the same null rules
    /// as ThisMachineCode.
    /// </summary>
    public string? ThisMachineName
    {
      get => this.BomComponent != null ? this.BomComponent.BomRouting?.Machine.Description : (string) null;
    }

    /// <summary>
    /// The code of the machine for the next routing step. It is null when NextBomComponent is null.
    /// </summary>
    public string? NextMachineCode
    {
      get => this.NextBomComponent != null ? this.NextBomComponent.BomRouting.Machine.Code : (string) null;
    }

    /// <summary>
    /// The description of the machine for the next routing step.
    /// </summary>
    public string? NextMachineName
    {
      get
      {
        return this.NextBomComponent != null ? this.NextBomComponent.BomRouting.Machine.Description : (string) null;
      }
    }

    /// <summary>
    /// Joins the BOM's width, length and height with " x ". For example, 400, 300 and 250 give "400
    /// x 300 x 250".
    /// </summary>
    public string BoxSize
    {
      get
      {
        return this.ArticleDrCorrModel.BoxWidth + " x " + this.ArticleDrCorrModel.BoxLength + " x " + this.ArticleDrCorrModel.BoxHeight;
      }
    }

    /// <summary>
    /// The first cliché text of the BOM. An empty string is turned into null.
    /// </summary>
    public string StereoName
    {
      get
      {
        return !string.IsNullOrEmpty(this.ArticleDrCorrModel.FirstClicheString) ? this.ArticleDrCorrModel.FirstClicheString : (string) null;
      }
    }

    /// <summary>
    /// The first tool description of the BOM. An empty string is turned into null.
    /// </summary>
    public string ToolName
    {
      get
      {
        return !string.IsNullOrEmpty(this.ArticleDrCorrModel.FirstToolDescriptionString) ? this.ArticleDrCorrModel.FirstToolDescriptionString : (string) null;
      }
    }

    /// <summary>
    /// An untracked product loaded together with its group and material, and cached after the first
    /// non-null result.
    /// </summary>
    public Database.Product? PalletProduct
    {
      get
      {
        if (this._palletProduct == null)
        {
          using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          // The include path is given as a string because it crosses two navigations. Without it,
          // reading ProductGroup.Material after the context is disposed would find nothing loaded.
          this._palletProduct = ((IQueryable<Database.Product>) ((DbQuery<Database.Product>) dbContext.Products).Include("ProductGroup.Material")).Where<Database.Product>((System.Linq.Expressions.Expression<Func<Database.Product, bool>>) (x => x.Id == this.Entity.ProductId)).AsNoTracking<Database.Product>().FirstOrDefault<Database.Product>();
        }
        return this._palletProduct;
      }
    }

    /// <summary>
    /// Returns "1" or "0" as text rather than a bool, for consumers that read string values.
    /// </summary>
    public string? IsLastMachine
    {
      get
      {
        // Without a routing component, the answer depends only on whether the product's material
        // type is FinishedGood.
        if (this.BomComponent == null)
        {
          // PalletProduct is cached, so the material type is queried only once per instance.
          Database.Product? palletProduct = this.PalletProduct;
          // When no product is found, the result is "0".
          if (palletProduct != null && palletProduct.ProductGroup.Material.ProductTypeId == ComboBoxItems.ProductGroupProductTypes.FinishedGood)
            return "1";
          return "0";
        }
        // With a routing component, the pallet is on the last machine only when no component
        // exists at the next sequence. Even then, it counts as last only if there is no production
        // order row, or the row has no successor row.
        return this.NextBomComponent != null ? "0" : (this.Entity.ProductionOrderRowId.IsNullOrZero() || this.Entity.ProductionOrderRow.SuccessorProductionOrderRowId.IsNullOrZero() ? "1" : "0");
      }
    }

    /// <summary>
    /// A text "true" or "false" version of the last-machine test. With no BomComponent,
    /// NextBomComponent is also null, so only the order-row test decides.
    /// </summary>
    public string? IsLastMachineBool
    {
      get
      {
        // Same rule as IsLastMachine for the case with a component, written as "true"/"false".
        // Without a component it skips the FinishedGood check and goes straight to the order-row
        // test.
        return this.NextBomComponent != null ? "false" : (this.Entity.ProductionOrderRowId.IsNullOrZero() || this.Entity.ProductionOrderRow.SuccessorProductionOrderRowId.IsNullOrZero() ? "true" : "false");
      }
    }

    /// <summary>
    /// Takes the last entry of LabelTypes. LabelType uses its key and NumLabelsPerPallet uses its
    /// value.
    /// </summary>
    public string? LabelType => this.ArticleDrCorrModel.LabelTypes.Last<KeyValuePair<string, int>>().Key;

    /// <summary>
    /// The label count configured for the last label type of the BOM.
    /// </summary>
    public int NumLabelsPerPallet => this.ArticleDrCorrModel.LabelTypes.Last<KeyValuePair<string, int>>().Value;

    /// <summary>
    /// The postal code of the order row's first destination. The other Ship* getters read the same
    /// destination and follow its City, Province and Region navigations.
    /// </summary>
    public string ShipPostalCode => this.OrderRowDrCorrModel.FirstDestination.Cap;

    public string ShipCity => this.OrderRowDrCorrModel.FirstDestination.City.Name;

    public string ShipProvince => this.OrderRowDrCorrModel.FirstDestination.City.Province.Name;

    public string ShipRegion => this.OrderRowDrCorrModel.FirstDestination.City.Province.Region.Name;

    public string ShipAddress => this.OrderRowDrCorrModel.FirstDestination.Address;

    public string ShipDescription => this.OrderRowDrCorrModel.FirstDestination.Name1;

    /// <summary>
    /// Runs its query on every read, because nothing is cached. A move to another location is
    /// therefore seen at once.
    /// </summary>
    public string? IsQuarantined
    {
      get
      {
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // Reads the configured combo item id of the Quality deposit type on every call.
        int num = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.DepositTypes:Quality");
        // Quarantined means the deposit of the location has the configured Quality deposit type.
        // First throws when the location is not found.
        return ((IQueryable<DepositLocation>) erpDatabaseContainer.DepositLocations).Where<DepositLocation>((System.Linq.Expressions.Expression<Func<DepositLocation, bool>>) (x => x.Id == this.Entity.DepositLocationId)).Include<DepositLocation, Deposit>((System.Linq.Expressions.Expression<Func<DepositLocation, Deposit?>>) (x => x.Deposit)).First<DepositLocation>().Deposit.DepositTypeId == num ? "true" : "false";
      }
    }

    /// <summary>
    /// Reads InboundProductTransactionRow.ProductTransaction from the entity, so the entity needs
    /// those navigations loaded or lazily loadable.
    /// </summary>
    public DateTime ProductionDate
    {
      get
      {
        // IssueDate takes priority over DocumentDate. This reads the entity's loaded navigation,
        // not the database.
        DateTime? issueDate = this.Entity.InboundProductTransactionRow.ProductTransaction.IssueDate;
        if (issueDate.HasValue)
          return issueDate.GetValueOrDefault();
        return this.Entity.InboundProductTransactionRow.ProductTransaction.DocumentDate;
      }
    }

    /// <summary>
    /// Returns the local clock time at each read, so two reads during one print can differ.
    /// </summary>
    public DateTime LabelPrintDate => DateTime.Now;

    /// <summary>
    /// The counter part of the SSCC, meaning the stored Entity.Sscc rather than CustomSscc.
    /// </summary>
    public string SsccCounter
    {
      get
      {
        // Drops the first character of the SSCC, then any leading zeros. For example, "3000123"
        // gives "123". An SSCC that is all zeros after its first character gives "".
        return this.Entity.Sscc.Substring(1, this.Entity.Sscc.Length - 1).TrimStart('0');
      }
    }

    /// <summary>
    /// SiteName and SiteDescription both return the headquarters' first name line.
    /// </summary>
    public string SiteName => InstallationUtils.HeadquarterName1;

    public string SiteDescription => InstallationUtils.HeadquarterName1;

    /// <summary>
    /// Counts the leaf pallets in the cluster that CurrentIndex and NoPallets use as the
    /// denominator.
    /// </summary>
    public int TotalPallets
    {
      get
      {
        // The count is cached on first read, so pallets added to the cluster later are not
        // reflected on this instance.
        if (!this._totalPallets.HasValue)
        {
          using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          // Collects the ids of the leaf pallets. Only its Count is kept.
          List<int> list = new List<int>();
          // A "cluster" is every non-deleted pallet with this pallet's ProductionOrderRowId and
          // ProductId. When the entity's ProductionOrderRowId is null, nothing matches.
          var currentCluster = ((IQueryable<Database.Pallet>) erpDatabaseContainer.Pallets).Where<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.ProductionOrderRowId != null && x.ProductionOrderRowId == this.Entity.ProductionOrderRowId && this.Entity.ProductId == x.ProductId && !x.IsDeleted)).Select(x => new
          {
            Id = x.Id,
            FatherPalletId = x.FatherPalletId
          }).ToList();
          // Only leaf pallets are counted, meaning those that are not the father of another pallet
          // in the cluster. For example, pallets 10, 11 and 12, where 11 and 12 have father 10,
          // give a total of 2.
          foreach (var element in currentCluster)
          {
            // For each pallet, the father ids are scanned again, so the work grows with the square
            // of the cluster size.
            if (!currentCluster.Where(x => x.FatherPalletId.HasValue).Select(x => x.FatherPalletId).Contains<int?>(new int?(element.Id)))
              list.Add(element.Id);
          }
          // The count is stored, including a count of 0 when the cluster is empty.
          this._totalPallets = new int?(list.Count);
        }
        return this._totalPallets.Value;
      }
    }

    /// <summary>
    /// The 1-based position of this pallet among the cluster's leaf pallets. It is used as the
    /// numerator in NoPallets and IsLastPallet.
    /// </summary>
    public int CurrentIndex
    {
      get
      {
        // An externally set _currentIndex wins over everything else.
        if (this._currentIndex.HasValue)
          return this._currentIndex.Value;
        // A stored non-zero Sequence takes priority over the computed position.
        if (this.Entity.Sequence != 0)
          return this.Entity.Sequence;
        // The computed position is not stored, so each read without a Sequence repeats the cluster
        // query.
        using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          List<int> list = new List<int>();
          // The same cluster filter as TotalPallets: the same order row, the same product, and not
          // deleted.
          var currentCluster = ((IQueryable<Database.Pallet>) erpDatabaseContainer.Pallets).Where<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.ProductionOrderRowId != null && x.ProductionOrderRowId == this.Entity.ProductionOrderRowId && this.Entity.ProductId == x.ProductId && !x.IsDeleted)).Select(x => new
          {
            Id = x.Id,
            FatherPalletId = x.FatherPalletId
          }).ToList();
          // Leaf detection works as in TotalPallets. A pallet that is the father of another pallet
          // in the cluster is left out.
          foreach (var element in currentCluster)
          {
            if (!currentCluster.Where(x => x.FatherPalletId.HasValue).Select(x => x.FatherPalletId).Contains<int?>(new int?(element.Id)))
              list.Add(element.Id);
          }
          // The position is the 1-based index among leaf ids sorted ascending. With leaves 11 and
          // 12, pallet 12 gets 2. A pallet that is not a leaf gets IndexOf = -1, which becomes 0.
          return (from x in list.OrderBy<int, int>((Func<int, int>) (x => x)) select x).ToList<int>().IndexOf(this.Entity.Id) + 1;
        }
      }
    }

    /// <summary>
    /// Built from the two values above, for example "2/5".
    /// </summary>
    public string NoPallets => string.Format("{0}/{1}", (object) this.CurrentIndex, (object) this.TotalPallets);

    /// <summary>
    /// "true" only when the position equals the leaf count. A non-leaf pallet has index 0 and is
    /// never the last.
    /// </summary>
    public string? IsLastPallet => this.CurrentIndex == this.TotalPallets ? "true" : "false";

    /// <summary>
    /// Returns the logon name used for deposit-level printing. Without an override, a fixed prefix
    /// is joined to the deposit code of the pallet's location.
    /// </summary>
    public string? DepositLogonName
    {
      get
      {
        // An overriding logon name takes priority. Otherwise the name is built from the deposit
        // code.
        return !string.IsNullOrEmpty(this.OverridedLogonName) ? this.OverridedLogonName : "jalvovik_" + this.Entity.DepositLocation.Deposit.Code;
      }
    }

    /// <summary>
    /// Without an override, a fixed default logon name is returned.
    /// </summary>
    public string? LogonName
    {
      get => !string.IsNullOrEmpty(this.OverridedLogonName) ? this.OverridedLogonName : "jalvovik_user";
    }

    public string? JalvovikUsername { get; set; }

    /// <summary>
    /// When this is non-empty, it replaces both DepositLogonName and LogonName. It is also required
    /// before _getLabelPrintRequestPersFields returns any field.
    /// </summary>
    public string? OverridedLogonName { get; set; }

    /// <summary>
    /// Builds a single custom field for a label print request that points at the PDF file where the
    /// label will be written.
    /// </summary>
    public DRDataTransferLabelPrintRequestPersField[]? _getLabelPrintRequestPersFields(
      string pdfFileName)
    {
      // No print field is produced without an overriding logon name or a configured PDF path.
      if (string.IsNullOrEmpty(this.OverridedLogonName))
        return (DRDataTransferLabelPrintRequestPersField[]) null;
      // The base folder comes from DRUtils. An empty value turns off the PDF field.
      string labelPrintRequestPdfPath = DRUtils.LabelPrintRequestPdfPath;
      if (string.IsNullOrEmpty(labelPrintRequestPdfPath))
        return (DRDataTransferLabelPrintRequestPersField[]) null;
      // The array always holds exactly one field when it is returned.
      DRDataTransferLabelPrintRequestPersField[] requestPersFieldArray = new DRDataTransferLabelPrintRequestPersField[1];
      DRDataTransferLabelPrintRequestPersField printRequestPersField = new DRDataTransferLabelPrintRequestPersField();
      // The field name is configured in DRUtils, not fixed in this model.
      printRequestPersField.FieldName = DRUtils.LabelPrintRequestPersFieldName;
      // A non-empty pdfFileName is used only when CustomizedCode.IsIxvilix() is true. Otherwise
      // the name is the SSCC followed by the current time as yyyyMMddHHmmss, for example
      // "<sscc>_yyyyMMddHHmmss.pdf".
      printRequestPersField.FieldValue = System.IO.Path.Combine(labelPrintRequestPdfPath, !string.IsNullOrEmpty(pdfFileName) && CustomizedCode.IsIxvilix() ? pdfFileName : string.Format("{0}_{1:yyyyMMddHHmmss}.pdf", (object) this.Entity.Sscc, (object) DateTime.Now));
      // The only slot is filled before the array is returned.
      requestPersFieldArray[0] = printRequestPersField;
      return requestPersFieldArray;
    }

    /// <summary>
    /// Returns a new list on each read, so a caller can add to it without affecting later callers.
    /// The paths cover the inbound row's supplier, machine and linked supplier that _getValue
    /// reads, plus product, order, certification and deposit data.
    /// </summary>
    public static List<string> RollStockIncludes
    {
      get
      {
        return new List<string>()
        {
          "InboundProductTransactionRow",
          "InboundProductTransactionRow.ProductTransaction",
          "InboundProductTransactionRow.ProductTransaction.Supplier",
          "InboundProductTransactionRow.LinkedProductTransactionRow.ProductTransaction.Supplier",
          "InboundProductTransactionRow.ProductTransaction.Machine",
          "Product",
          "Product.ProductGroup",
          "Product.ProductGroup.Material",
          "ProductionOrderRow",
          "ProductionOrderRow.Order",
          "ProductionOrderRow.Order.Customer",
          "Certification",
          "DepositLocation.Deposit"
        };
      }
    }

    /// <summary>
    /// Returns the root of this pallet's chain, with RollStockIncludes applied at every level of
    /// the walk. It is cached after the first non-null result.
    /// </summary>
    public Database.Pallet? FirstAncestorPalletWithIncludes
    {
      get
      {
        if (this._firstAncestorPalletWithIncludes == null)
        {
          using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          // The walk starts from this pallet's own Id, so a pallet with no father returns itself.
          this._firstAncestorPalletWithIncludes = GetFirstAncestor(this.Entity.Id, dbContext, PalletModel.RollStockIncludes);
        }
        return this._firstAncestorPalletWithIncludes;
      }
    }

    /// <summary>
    /// Returns the roll stock holder for a movement row as either a code (isCode) or a name. The
    /// row must have its linked row, transaction, supplier and machine navigations reachable, as
    /// RollStockIncludes provides.
    /// </summary>
    private string? _getValue(bool isCode, ProductTransactionRow inboundProductTransactionRow,bool toTrim = false)
    {
      // Holds the supplier code or name chosen in the two supplier branches.
      string str2;
      // Priority order is the supplier of the linked row, then the supplier of the row's own
      // transaction, then the machine. When none of these is present, the result is null.
      if (inboundProductTransactionRow.LinkedProductTransactionRowId.HasValue)
      {
          // The code is read first and kept when isCode is true.
          str2 = inboundProductTransactionRow.LinkedProductTransactionRow.ProductTransaction.Supplier.Code;
          // With CustomizedCode.IsEmbalajes(), Name3 is used instead of Name1.
          if (!isCode)
              str2 = CustomizedCode.IsEmbalajes() ? inboundProductTransactionRow.LinkedProductTransactionRow.ProductTransaction.Supplier.Name3 : inboundProductTransactionRow.LinkedProductTransactionRow.ProductTransaction.Supplier.Name1;
          // Trimming happens before the cut, so surrounding spaces do not use up the 15
          // characters.
          if (toTrim)
          {
              str2 = str2.Trim();
              // The name is trimmed and cut to at most 15 characters. For example,
              // "ABCDEFGHIJKLMNOPQ" becomes "ABCDEFGHIJKLMNO".
              str2 = str2.Substring(0, Math.Min(15, str2.Length));
          }
          return str2;
      }
      // This is reached only when the row has no linked row. The row's own transaction supplier is
      // used next.
      if (inboundProductTransactionRow.ProductTransaction.SupplierId.HasValue)
      {
        // The same code and name choice as the linked-row branch.
        str2 = inboundProductTransactionRow.ProductTransaction.Supplier.Code;
        if (!isCode)
          str2 = CustomizedCode.IsEmbalajes() ? inboundProductTransactionRow.ProductTransaction.Supplier.Name3 : inboundProductTransactionRow.ProductTransaction.Supplier.Name1;
        // The same trim and 15-character cut as the linked-row branch.
        if (toTrim)
        {
          str2 = str2.Trim();
          str2 = str2.Substring(0, Math.Min(15, str2.Length));
        }
        return str2;
      }
      // The machine fallback is never trimmed, even when toTrim is set.
      return inboundProductTransactionRow.ProductTransaction.MachineId.HasValue ? (isCode ? inboundProductTransactionRow.ProductTransaction.Machine.Code : inboundProductTransactionRow.ProductTransaction.Machine.Description) : (string) null;
    }

    /// <summary>
    /// The holder code of the root pallet's inbound row. It is read through the cached
    /// FirstAncestorPalletWithIncludes.
    /// </summary>
    public string? FirstAncestorRollStockHolderCode => this._getValue(true, this.FirstAncestorPalletWithIncludes.InboundProductTransactionRow);

    /// <summary>
    /// The holder name of the root pallet's inbound row, untrimmed.
    /// </summary>
    public string? FirstAncestorRollStockHolderName => this._getValue(false, this.FirstAncestorPalletWithIncludes.InboundProductTransactionRow);
    /// <summary>
    /// The root pallet's holder name, trimmed and cut to 15 characters, unless it comes from the
    /// machine fallback.
    /// </summary>
    public string? TrimmedFirstAncestorRollStockHolderName => this._getValue(false, this.FirstAncestorPalletWithIncludes.InboundProductTransactionRow,true);

    /// <summary>
    /// The holder code of this pallet's own inbound row. It reads Entity navigations, so it depends
    /// on how the entity was loaded.
    /// </summary>
    public string? RollStockHolderCode => this._getValue(true, this.Entity.InboundProductTransactionRow);

    /// <summary>
    /// The holder name of this pallet's own inbound row, untrimmed.
    /// </summary>
    public string? RollStockHolderName => this._getValue(false, this.Entity.InboundProductTransactionRow);

    /// <summary>
    /// Joins the deposit code and the location code. For example, "D01" and "A-12" give "D01 -
    /// A-12".
    /// </summary>
    public string DepositCodeAndLocation
    {
      get
      {
        return this.Entity.DepositLocation.Deposit.Code + " - " + this.Entity.DepositLocation.Code;
      }
    }

    /// <summary>
    /// A fresh untracked inbound row is returned on each read, with its transaction, type,
    /// treatment combo item and supplier loaded. It is null when no row matches.
    /// </summary>
    public Database.ProductTransactionRow InboundProductTransactionRow
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // The type's TreatmentIdComboBoxItem is included so that callers can read the treatment
        // after the context is disposed.
        return ((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction?>>) (x => x.ProductTransaction)).Include<Database.ProductTransactionRow, TransactionType>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, TransactionType?>>) (x => x.ProductTransaction.TransactionType)).Include<Database.ProductTransactionRow, Database.ComboBoxItem>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Database.ComboBoxItem?>>) (x => x.ProductTransaction.TransactionType.TreatmentIdComboBoxItem)).Include<Database.ProductTransactionRow, Supplier>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Supplier?>>) (x => x.ProductTransaction.Supplier)).AsNoTracking<Database.ProductTransactionRow>().FirstOrDefault<Database.ProductTransactionRow>();
      }
    }

    /// <summary>
    /// A fresh untracked product is returned on each read, with ProductGroup and ProductCategory
    /// loaded.
    /// </summary>
    public Database.Product Product
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        return ((IQueryable<Database.Product>) dbContext.Products).Where<Database.Product>((System.Linq.Expressions.Expression<Func<Database.Product, bool>>) (x => x.Id == this.Entity.ProductId)).Include<Database.Product, ProductGroup>((System.Linq.Expressions.Expression<Func<Database.Product, ProductGroup>>) (x => x.ProductGroup)).Include<Database.Product, ProductCategory>((System.Linq.Expressions.Expression<Func<Database.Product, ProductCategory>>) (x => x.ProductCategory)).AsNoTracking<Database.Product>().FirstOrDefault<Database.Product>();
      }
    }

    /// <summary>
    /// The combo item id of the quality status "ToCheck", read from settings on each call. It can
    /// be compared with CQControlId or used as a PalletQualityStatusComboItems key.
    /// </summary>
    public static int ToCheckCQControlId
    {
      get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:ToCheck");
    }

    /// <summary>
    /// The combo item id of the "Suitable" quality status, read from settings on each call.
    /// </summary>
    public static int SuitableCQControlId
    {
      get => AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Suitable");
    }

    /// <summary>
    /// The combo item id of the "Unsuitable" quality status, read from settings on each call.
    /// </summary>
    public static int UnsuitableCQControlId
    {
      get
      {
        return AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.PalletQualityStatus:Unsuitable");
      }
    }

    /// <summary>
    /// Builds the pallet's movement history in order: the inbound row when needed, then the linked
    /// movement rows, then the outbound row when needed. Each item is flagged when its starting id
    /// does not match the previous item's ending id.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<PalletHistoryCollectionItem> PalletHistory
    {
      get
      {
        if (this._palletHistory == null)
        {
          using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          // Items are added in history order, and the break check below reads them in that order.
          System.Collections.ObjectModel.ObservableCollection<PalletHistoryCollectionItem> observableCollection = new System.Collections.ObjectModel.ObservableCollection<PalletHistoryCollectionItem>();
          // Loads every non-deleted link of this pallet together with the transaction's customer,
          // supplier, deposit, machine, holder deposit and type. The checks and items below read
          // all of these.
          List<ProductTransactionRowPallet> list = ((IQueryable<ProductTransactionRowPallet>) dbContext.ProductTransactionRowPallets).Where<ProductTransactionRowPallet>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, bool>>) (x => !x.IsDeleted && x.PalletId == this.Entity.Id)).Include<ProductTransactionRowPallet, ProductTransactionRow>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, ProductTransactionRow>>) (x => x.ProductTransactionRow)).Include<ProductTransactionRowPallet, ProductTransaction>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, ProductTransaction>>) (x => x.ProductTransactionRow.ProductTransaction)).Include<ProductTransactionRowPallet, Customer>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, Customer>>) (x => x.ProductTransactionRow.ProductTransaction.Customer)).Include<ProductTransactionRowPallet, Supplier>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, Supplier>>) (x => x.ProductTransactionRow.ProductTransaction.Supplier)).Include<ProductTransactionRowPallet, Deposit>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, Deposit>>) (x => x.ProductTransactionRow.ProductTransaction.Deposit)).Include<ProductTransactionRowPallet, Machine>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, Machine>>) (x => x.ProductTransactionRow.ProductTransaction.Machine)).Include<ProductTransactionRowPallet, Deposit>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, Deposit>>) (x => x.ProductTransactionRow.ProductTransaction.HolderDeposit)).Include<ProductTransactionRowPallet, TransactionType>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, TransactionType>>) (x => x.ProductTransactionRow.ProductTransaction.TransactionType)).ToList<ProductTransactionRowPallet>();
          // A synthetic main row for the inbound movement goes first only when no linked row
          // already stands for it. "Standing for it" means the row id equals
          // InboundProductTransactionRowId, its treatment is not outbound, and its MainQuantity
          // has a value and is zero or more.
          if (!((IEnumerable<ProductTransactionRowPallet>) list).Any<ProductTransactionRowPallet>((Func<ProductTransactionRowPallet, bool>) (x =>
          {
            // A link stands for the inbound movement only when its row id equals the pallet's
            // inbound row id.
            int productTransactionRowId = x.ProductTransactionRowId;
            int? inboundProductTransactionRowId = this.Entity.InboundProductTransactionRowId;
            // The expression gives 0 when the ids differ, or when the pallet has no inbound row
            // id. In either case the link is not treated as the inbound movement. An outbound
            // treatment also rules it out.
            if ((productTransactionRowId != inboundProductTransactionRowId.GetValueOrDefault() ? 0 : (inboundProductTransactionRowId.HasValue ? 1 : 0)) == 0 || x.ProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId)
              return false;
            decimal? mainQuantity = x.ProductTransactionRow.MainQuantity;
            decimal num = 0M;
            // A null MainQuantity fails the test, because both HasValue and the zero-or-more
            // comparison must hold.
            return mainQuantity.GetValueOrDefault() >= num & mainQuantity.HasValue;
          })))
          {
            // Every row stays on the same dbContext as the items built from it, because
            // PalletHistoryCollectionItem receives that context while it is still open.
            ProductTransactionRow productTransactionRow = ((IQueryable<ProductTransactionRow>) dbContext.ProductTransactionRows).Where<ProductTransactionRow>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId.Value)).Include<ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).Include<ProductTransactionRow, Customer>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, Customer>>) (x => x.ProductTransaction.Customer)).Include<ProductTransactionRow, Supplier>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, Supplier>>) (x => x.ProductTransaction.Supplier)).Include<ProductTransactionRow, Deposit>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, Deposit>>) (x => x.ProductTransaction.Deposit)).Include<ProductTransactionRow, Machine>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, Machine>>) (x => x.ProductTransaction.Machine)).Include<ProductTransactionRow, Deposit>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, Deposit>>) (x => x.ProductTransaction.HolderDeposit)).Include<ProductTransactionRow, TransactionType>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, TransactionType>>) (x => x.ProductTransaction.TransactionType)).First<ProductTransactionRow>();
            // Each item gets the pallet entity, and window is null because no owning window is
            // involved.
            observableCollection.Add(new PalletHistoryCollectionItem(new ProductTransactionRowModel(productTransactionRow), window: null, dbContext: dbContext, pallet: this.Entity));
          }
          // Linked rows are ordered by link Id, which is taken as the order in which they were
          // created. The StartingId/EndingId check below depends on this order.
          foreach (ProductTransactionRowPallet transactionRowPallet in ((IEnumerable<ProductTransactionRowPallet>) list).OrderBy<ProductTransactionRowPallet, int>((Func<ProductTransactionRowPallet, int>) (x => x.Id)))
            observableCollection.Add(new PalletHistoryCollectionItem(new ProductTransactionRowModel(transactionRowPallet.ProductTransactionRow), window: null, dbContext: dbContext, pallet: this.Entity));
          // The outbound row is added after all linked rows, so the history runs inbound first and
          // outbound last. It is added only when no linked row already carries that id, which
          // avoids a duplicate.
          if (!this.Entity.OutboundProductTransactionRowId.IsNullOrZero() && !((IEnumerable<ProductTransactionRowPallet>) list).Any<ProductTransactionRowPallet>((Func<ProductTransactionRowPallet, bool>) (x =>
          {
            // Compares each link's row id with the pallet's outbound row id.
            int productTransactionRowId = x.ProductTransactionRowId;
            int? transactionRowId = this.Entity.OutboundProductTransactionRowId;
            // When OutboundProductTransactionRowId is null, no link matches. The IsNullOrZero
            // check in the condition above already handles that case.
            return productTransactionRowId == transactionRowId.GetValueOrDefault() & transactionRowId.HasValue;
          })))
          {
            // Loads the outbound row with the same includes as the inbound row, so both synthetic
            // items expose the same data.
            ProductTransactionRow productTransactionRow = ((IQueryable<ProductTransactionRow>) dbContext.ProductTransactionRows).Where<ProductTransactionRow>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>) (x => x.Id == this.Entity.OutboundProductTransactionRowId.Value)).Include<ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).Include<ProductTransactionRow, Customer>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, Customer>>) (x => x.ProductTransaction.Customer)).Include<ProductTransactionRow, Supplier>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, Supplier>>) (x => x.ProductTransaction.Supplier)).Include<ProductTransactionRow, Deposit>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, Deposit>>) (x => x.ProductTransaction.Deposit)).Include<ProductTransactionRow, Machine>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, Machine>>) (x => x.ProductTransaction.Machine)).Include<ProductTransactionRow, Deposit>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, Deposit>>) (x => x.ProductTransaction.HolderDeposit)).Include<ProductTransactionRow, TransactionType>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, TransactionType>>) (x => x.ProductTransaction.TransactionType)).First<ProductTransactionRow>();
            observableCollection.Add(new PalletHistoryCollectionItem(new ProductTransactionRowModel(productTransactionRow), window: null, dbContext: dbContext, pallet: this.Entity));
          }
          // The count is read once, after every item has been added.
          int count = observableCollection.Count;
          for (int index = 0; index < count; ++index)
          {
            // Any two neighbouring history items whose EndingId and StartingId disagree are both
            // flagged, so the break shows on each side. For example, with items A, B and C where A
            // ends at 5 and B starts at 7, A and B are flagged and C is not.
            if (index != 0 && observableCollection[index - 1].EndingId != observableCollection[index].StartingId)
            {
              // Both sides of a break are flagged. A flag is never cleared, so an item between two
              // breaks stays flagged.
              observableCollection[index - 1].IncompatibleIds = true;
              observableCollection[index].IncompatibleIds = true;
            }
          }
          // The finished collection is stored, and later reads return this same instance.
          this._palletHistory = observableCollection;
        }
        return this._palletHistory;
      }
    }

    /// <summary>
    /// The final entry in history order, which is the outbound movement when one is present. It is
    /// null when the history is empty.
    /// </summary>
    public PalletHistoryCollectionItem? LastPalletHistoryItem => this.PalletHistory.LastOrDefault<PalletHistoryCollectionItem>();

    /// <summary>
    /// For example, take items dated on days 1, 10 and 20. A dateTime on day 15 returns the day 10
    /// item, and a dateTime before day 1 returns null. If the pallet is downloaded and dateTime is
    /// day 25, nothing is later, so the result is null.
    /// </summary>
    public PalletHistoryCollectionItem? GetPalletHistoryItemInDate(DateTime dateTime)
    {
      // Returns null when the history is empty. It also returns null when the pallet has been
      // downloaded and no item is dated after dateTime, meaning it was already gone by then.
      // Otherwise it returns the latest item dated on or before dateTime, or null if every item is
      // later.
      return !this.PalletHistory.Any<PalletHistoryCollectionItem>() || this.Entity.HasBeenDownloaded && !((IEnumerable<PalletHistoryCollectionItem>) this.PalletHistory).Any<PalletHistoryCollectionItem>((Func<PalletHistoryCollectionItem, bool>) (x => x.DocumentDate > dateTime)) ? (PalletHistoryCollectionItem) null : ((IEnumerable<PalletHistoryCollectionItem>) ((IEnumerable<PalletHistoryCollectionItem>) this.PalletHistory).Where<PalletHistoryCollectionItem>((Func<PalletHistoryCollectionItem, bool>) (x => x.DocumentDate <= dateTime)).OrderByDescending<PalletHistoryCollectionItem, DateTime>((Func<PalletHistoryCollectionItem, DateTime>) (x => x.DocumentDate))).FirstOrDefault<PalletHistoryCollectionItem>();
    }

    /// <summary>
    /// Runs the ancestor walk in a new context on each read, without includes. The root entity
    /// returned can use only what loads with it.
    /// </summary>
    public Database.Pallet? FirstAncestorPallet
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        return PalletModel.GetFirstAncestor(this.Entity.Id, dbContext);
      }
    }

    /// <summary>
    /// Wraps the root pallet in a model and caches it. When this pallet has no father, the model
    /// wraps the pallet's own entity row as loaded again.
    /// </summary>
    public PalletModel? FirstAncestorPalletModel
    {
      get
      {
        // FirstAncestorPallet is read twice here, and each read walks the whole chain in a fresh
        // context.
        if (this._firstAncestorPalletModel == null && this.FirstAncestorPallet != null)
          this._firstAncestorPalletModel = new PalletModel(this.FirstAncestorPallet);
        return this._firstAncestorPalletModel;
      }
    }

    /// <summary>
    /// Builds an SSCC from the pallet Id through Utility.BuildCustomSscc, so the result depends
    /// only on Id and the prefix.
    /// </summary>
    public string CustomSscc
    {
      get
      {
        // An empty prefix is the default for installations without the customization.
        string ssccPreText = string.Empty;
        // With CustomizedCode.IsSYVAVIO(), a fixed prefix is passed into the SSCC build.
        // Otherwise an empty prefix is passed.
        if (CustomizedCode.IsSYVAVIO())
          ssccPreText = "805772959";
        // The entity's stored Sscc is not used here, only its Id.
        return Utility.BuildCustomSscc(this.Entity.Id, ssccPreText);
      }
    }

    /// <summary>
    /// A common include list for pallet screens. It returns a new list on each read.
    /// </summary>
    public static List<string> DefaultIncludes
    {
      get
      {
        return new List<string>()
        {
          "Product",
          "DepositLocation.Deposit",
          "FatherPallet",
          "Product.ProductGroup",
          "InboundProductTransactionRow.ProductTransaction",
          "OutboundProductTransactionRow.ProductTransaction"
        };
      }
    }

    /// <summary>
    /// The Table metadata for pallets. With lazy loading off, only the Table row itself is loaded,
    /// without its related fields.
    /// </summary>
    public override IGenericTable<ITableField> Table
    {
      get
      {
        if (this._table == null)
        {
          using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          // Loaded once and cached for the life of the model.
          erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;
          // First throws when no table has EntityName "Pallet".
          this._table = (Database.IGenericTable<Database.ITableField>) ((IQueryable<Table>) erpDatabaseContainer.Tables).Where<Table>((System.Linq.Expressions.Expression<Func<Table, bool>>) (x => x.EntityName == "Pallet")).First<Table>();
        }
        return this._table;
      }
    }

    /// <summary>
    /// Climbs from palletId to the root through FatherPalletId and returns the root pallet. On the
    /// way it calls the callback once per level. For example, take C under B under A, starting at
    /// level 0. The calls are (B, sibling of C, 1), then (A, sibling of B, 2), then (null, a leaf
    /// child of A, 3), and A is returned.
    /// </summary>
    public static Database.Pallet GetHierarchicalHistory(
      int palletId,
      ErpDatabaseContainer dbContext,
      Action<Database.Pallet?, Database.Pallet?, int>? hierarchicalCallback,
      int level)
    {
      // Each level is read again from dbContext, so the entities come back tracked by the caller's
      // context.
      Database.Pallet pallet = ((IQueryable<Database.Pallet>) dbContext.Pallets).FirstOrDefault<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.Id == palletId));
      // At the root, the callback receives a null father and a child of the root that has no
      // non-deleted children of its own.
      if (pallet.FatherPalletId.IsNullOrZero())
      {
        if (hierarchicalCallback != null)
        {
          // The root-level callback gets any child of the root that has no non-deleted children.
          // The query applies no ordering and no IsDeleted filter to the child itself.
          Database.Pallet entity = ((IQueryable<Database.Pallet>) dbContext.Pallets).FirstOrDefault<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.FatherPalletId == (int?) pallet.Id && !x.ChildrenPallets.Any<Database.Pallet>((Func<Database.Pallet, bool>) (y => !y.IsDeleted))));
          hierarchicalCallback((Database.Pallet) null, entity, level + 1);
        }
        return pallet;
      }
      // Above the root level, the callback receives the father and a sibling, meaning another
      // pallet with the same father. Level rises by one for each step up.
      if (hierarchicalCallback != null)
      {
        // The father entity is read again here, even though the recursive call below reads it once
        // more.
        Database.Pallet currentFather = ((IQueryable<Database.Pallet>) dbContext.Pallets).FirstOrDefault<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.Id == pallet.FatherPalletId));
        // The sibling is any other pallet under the same father. Deleted siblings are not filtered
        // out, and a pallet with no sibling passes null.
        Database.Pallet entity = ((IQueryable<Database.Pallet>) dbContext.Pallets).FirstOrDefault<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.FatherPalletId == pallet.FatherPalletId && x.Id != palletId));
        hierarchicalCallback(currentFather, entity, level + 1);
      }
      // The level passed on is level + 1, so the next callback receives level + 2.
      return ERP.Core.Models.PalletModel.GetHierarchicalHistory(pallet.FatherPalletId.Value, dbContext, hierarchicalCallback, level + 1);
    }

    /// <summary>
    /// Returns the root of the chain that starts at palletId. Every level uses the same context
    /// and, when given, the same include paths, so the returned root carries those includes.
    /// </summary>
    public static Database.Pallet GetFirstAncestor(
      int palletId,
      ErpDatabaseContainer dbContext,
      List<string>? includes = null)
    {
      // The query is built first, so the include paths can be added to it before it runs.
      IQueryable<Database.Pallet> source = ((IQueryable<Database.Pallet>) dbContext.Pallets).Where<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.Id == palletId));
      // A null list means no includes at all, which is different from an empty list only in that
      // the loop is skipped.
      if (includes != null)
      {
        foreach (string path in includes)
          source = source.Include<Database.Pallet>(path);
      }
      // First throws when no pallet has that id, at any level of the walk.
      Database.Pallet pallet = source.First<Database.Pallet>();
      // Walks up through FatherPalletId until a pallet with no father, or father 0, is reached.
      // The same includes are reapplied at every level.
      return pallet.FatherPalletId.IsNullOrZero() ? pallet : ERP.Core.Models.PalletModel.GetFirstAncestor(pallet.FatherPalletId.Value, dbContext, includes);
    }

    /// <summary>
    /// Depth-first: the pallet comes first, followed by each non-deleted child's subtree in turn.
    /// Deleted children and all of their descendants are skipped.
    /// </summary>
    public static List<Database.Pallet> GetPalletDinasty(int palletId, ErpDatabaseContainer dbContext)
    {
      // Children and links are loaded together with the pallet. The links are not read here, but
      // they are carried on the returned entities.
      Database.Pallet entity = ((IQueryable<Database.Pallet>) dbContext.Pallets).Where<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.Id == palletId)).Include<Database.Pallet, ICollection<Database.Pallet>>((System.Linq.Expressions.Expression<Func<Database.Pallet, ICollection<Database.Pallet>>>) (x => x.ChildrenPallets)).Include<Database.Pallet, ICollection<ProductTransactionRowPallet>>((System.Linq.Expressions.Expression<Func<Database.Pallet, ICollection<ProductTransactionRowPallet>>>) (x => x.ProductTransactionRowPallets)).FirstOrDefault<Database.Pallet>();
      List<Database.Pallet> palletDinasty = new List<Database.Pallet>();
      // The pallet itself comes first, before any descendant, which gives pre-order.
      palletDinasty.Add(entity);
      // Each child is loaded again through the recursive call, which issues one query per
      // descendant.
      foreach (Database.Pallet childrenPallet in entity.ChildrenPallets.Where<Database.Pallet>((Func<Database.Pallet, bool>) (x => !x.IsDeleted)))
        palletDinasty.AddRange((IEnumerable<Database.Pallet>) ERP.Core.Models.PalletModel.GetPalletDinasty(childrenPallet.Id, dbContext));
      // The list also contains deleted pallets when palletId itself names one, because the deleted
      // filter applies only to children.
      return palletDinasty;
    }

    /// <summary>
    /// Merges the inbound rows of every pallet in palletsDinasty with their non-deleted linked
    /// rows, keeps each row once at its earliest date, and returns the rows in time order with
    /// their transaction and type loaded.
    /// </summary>
    public static List<Database.ProductTransactionRow> GetPalletDinastyProductTransactionRows(
      List<Database.Pallet> palletsDinasty,
      ErpDatabaseContainer dbContext)
    {
      // Pairs of row id and the date at which the row entered the dinasty.
      List<KeyValuePair<int, DateTime>> source = new List<KeyValuePair<int, DateTime>>();
      // Each pallet contributes its inbound row, dated by the pallet's creation time. Every pallet
      // in the list must have InboundProductTransactionRowId set, because .Value is read without a
      // check.
      source.AddRange(palletsDinasty.Select<Database.Pallet, KeyValuePair<int, DateTime>>((Func<Database.Pallet, KeyValuePair<int, DateTime>>) (x => new KeyValuePair<int, DateTime>(x.InboundProductTransactionRowId.Value, x.CreatedAt))));
      // One link query runs per pallet.
      foreach (Database.Pallet pallet in palletsDinasty)
      {
        // The inbound row is excluded here because it was already added above with the pallet's
        // CreatedAt.
        List<ProductTransactionRowPallet> list = ((IQueryable<ProductTransactionRowPallet>) dbContext.ProductTransactionRowPallets).Where<ProductTransactionRowPallet>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, bool>>) (x => x.PalletId == pallet.Id && x.ProductTransactionRowId != pallet.InboundProductTransactionRowId && !x.IsDeleted)).Include<ProductTransactionRowPallet, ProductTransactionRow>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, ProductTransactionRow>>) (x => x.ProductTransactionRow)).Include<ProductTransactionRowPallet, ProductTransaction>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, ProductTransaction>>) (x => x.ProductTransactionRow.ProductTransaction)).ToList<ProductTransactionRowPallet>();
        // Linked rows are dated by the link's CreatedAt, not by the transaction's own dates.
        source.AddRange((IEnumerable<KeyValuePair<int, DateTime>>) list.Select<ProductTransactionRowPallet, KeyValuePair<int, DateTime>>((Func<ProductTransactionRowPallet, KeyValuePair<int, DateTime>>) (x => new KeyValuePair<int, DateTime>(x.ProductTransactionRowId, x.CreatedAt))).ToList<KeyValuePair<int, DateTime>>());
      }
      // A row shared by several pallets keeps only its earliest date. For example, row 7 seen at
      // 09:00 and 11:00 keeps 09:00.
      foreach (int movement in source.Select<KeyValuePair<int, DateTime>, int>((Func<KeyValuePair<int, DateTime>, int>) (x => x.Key)).Distinct<int>().ToList<int>())
      {
        // The earliest date recorded for this row id across all pallets.
        DateTime minDate = source.Where<KeyValuePair<int, DateTime>>((Func<KeyValuePair<int, DateTime>, bool>) (x => x.Key == movement)).Select<KeyValuePair<int, DateTime>, DateTime>((Func<KeyValuePair<int, DateTime>, DateTime>) (x => x.Value)).Min<DateTime>();
        // Only entries later than the minimum are removed. Several entries with the same id and
        // the same minimum date stay, and the Distinct in the return collapses them.
        source.RemoveAll((Predicate<KeyValuePair<int, DateTime>>) (x => x.Key == movement && x.Value != minDate));
      }
      // Rows are ordered by that earliest date. On equal dates the higher row id comes first, and
      // each row is loaded separately with its transaction and type.
      return source.Distinct<KeyValuePair<int, DateTime>>().ToList<KeyValuePair<int, DateTime>>().OrderBy<KeyValuePair<int, DateTime>, DateTime>((Func<KeyValuePair<int, DateTime>, DateTime>) (x => x.Value)).ThenByDescending<KeyValuePair<int, DateTime>, int>((Func<KeyValuePair<int, DateTime>, int>) (x => x.Key)).Select<KeyValuePair<int, DateTime>, int>((Func<KeyValuePair<int, DateTime>, int>) (x => x.Key)).Distinct<int>().Select<int, Database.ProductTransactionRow>((Func<int, Database.ProductTransactionRow>) (rowId => ((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (row => row.Id == rowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (row => row.ProductTransaction)).Include<Database.ProductTransactionRow, TransactionType>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, TransactionType>>) (row => row.ProductTransaction.TransactionType)).First<Database.ProductTransactionRow>())).ToList<Database.ProductTransactionRow>();
    }

    public static string ImportedPalletSscc => "##################";

    /// <summary>
    /// A fresh untracked certification is returned on each read. It is null when CertificationId
    /// matches no row or the certification is deleted.
    /// </summary>
    public Certification? Certification
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        return ((IQueryable<Certification>) dbContext.Certifications).Where<Certification>((System.Linq.Expressions.Expression<Func<Certification, bool>>) (x => x.Id == this.Entity.CertificationId && !x.IsDeleted)).AsNoTracking<Certification>().FirstOrDefault<Certification>();
      }
    }

    /// <summary>
    /// A fresh untracked declaration is returned on each read. It is null when DeclarationId
    /// matches no row or the declaration is deleted.
    /// </summary>
    public Declaration? Declaration
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        return ((IQueryable<Declaration>) dbContext.Declarations).Where<Declaration>((System.Linq.Expressions.Expression<Func<Declaration, bool>>) (x => x.Id == this.Entity.DeclarationId && !x.IsDeleted)).AsNoTracking<Declaration>().FirstOrDefault<Declaration>();
      }
    }

    /// <summary>
    /// True when the product's material type is the PaperRoll combo item. RollSize relies on it,
    /// and it queries on every read.
    /// </summary>
    public bool IsPaperRoll
    {
      get
      {
        // The PaperRoll id is read into a local variable before the query, so the comparison is
        // made in memory after loading.
        int paperRoll = ComboBoxItems.ProductGroupProductTypes.PaperRoll;
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // The product, group and material are loaded and then compared. The query result is not
        // cached.
        return ((IQueryable<Database.Product>) ((DbQuery<Database.Product>) erpDatabaseContainer.Products).Include("ProductGroup").Include("ProductGroup.Material")).Where<Database.Product>((System.Linq.Expressions.Expression<Func<Database.Product, bool>>) (x => x.Id == this.Entity.ProductId)).FirstOrDefault<Database.Product>().ProductGroup.Material.ProductTypeId == paperRoll;
      }
    }

    /// <summary>
    /// The reference of the first non-deleted customer reference for the pallet's product, with no
    /// ordering. When there is none, the result is an empty string.
    /// </summary>
    public string? FirstProductCustomerReference
    {
      get
      {
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        ProductCustomerReference customerReference = ((IQueryable<ProductCustomerReference>) erpDatabaseContainer.ProductCustomerReferences).Where<ProductCustomerReference>((System.Linq.Expressions.Expression<Func<ProductCustomerReference, bool>>) (x => !x.IsDeleted && x.ProductId == (int?) this.Entity.ProductId)).FirstOrDefault<ProductCustomerReference>();
        // A missing row gives string.Empty rather than null.
        return customerReference == null ? string.Empty : customerReference.Reference;
      }
    }

    /// <summary>
    /// The storage location code of the pallet's product. When ProductId is zero, the result is
    /// empty without any query.
    /// </summary>
    public string? ProductDepositLocationCode
    {
      get
      {
        // ProductId is wrapped in int? only so that IsNullOrZero can be applied to it.
        if (new int?(this.Entity.ProductId).IsNullOrZero())
          return string.Empty;
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // The product's DepositLocation is included, so its Code is available after the context is
        // disposed.
        Database.Product product = ((IQueryable<Database.Product>) ((DbQuery<Database.Product>) erpDatabaseContainer.Products).Include("DepositLocation")).Where<Database.Product>((System.Linq.Expressions.Expression<Func<Database.Product, bool>>) (x => x.Id == this.Entity.ProductId)).AsNoTracking<Database.Product>().FirstOrDefault<Database.Product>();
        // The product's deposit location code is used when the product has a location id.
        // Otherwise its free-text LocationCode is used.
        return !product.DepositLocationId.IsNullOrZero() ? product.DepositLocation.Code : product.LocationCode;
      }
    }

    /// <summary>
    /// True only for a non-null, non-empty ExternalReference. A string of spaces counts as present.
    /// </summary>
    public bool HasExternalReference => !string.IsNullOrEmpty(this.Entity.ExternalReference);

    /// <summary>
    /// RollSize triggers the IsPaperRoll query on every read.
    /// </summary>
    public decimal? RollSize
    {
      // Only paper rolls get a linear length, converted from Quantity, which is taken as weight.
      // Otherwise the result is null.
      get => this.IsPaperRoll ? new decimal?(PalletModel.GetLinearMetersFromWeight(this.Entity.ProductId, this.Entity.Quantity)) : new decimal?();
    }

    /// <summary>
    /// Visible when the pallet has been printed. HasBeenPrintedUncheckedVisibility is its exact
    /// opposite, so exactly one of the two is Visible.
    /// </summary>
    public Visibility HasBeenPrintedCheckedVisibility
    {
      get { return this.Entity.HasBeenPrinted ? Visibility.Visible : Visibility.Collapsed; }
    }

    /// <summary>
    /// Collapsed when the pallet has been printed, and Visible otherwise.
    /// </summary>
    public Visibility HasBeenPrintedUncheckedVisibility
    {
      get { return this.Entity.HasBeenPrinted ? Visibility.Collapsed : Visibility.Visible; }
    }

    /// <summary>
    /// Defaults to true, so the order information shows until it is turned off.
    /// </summary>
    private bool _areOrderInfoVisible = true;

    /// <summary>
    /// A view-only flag. It is not stored on the entity, and it raises a change notification on
    /// each write.
    /// </summary>
    public bool AreOrderInfoVisible
    {
      get => this._areOrderInfoVisible;
      set
      {
        this._areOrderInfoVisible = value;
        this.NotifyPropertyChanged(nameof (AreOrderInfoVisible));
      }
    }

    /// <summary>
    /// Wraps the production order row with its Order loaded, taken from App.DatabaseContext. The
    /// row is cached after the first non-null result, and FinishedPalletQualityAdditionalFields
    /// reads its BomModel.
    /// </summary>
    public ProductionOrderRowModel ProductionOrderRowModel
    {
      get
      {
        if (this._productionOrderRowModel == null)
        {
          // This uses the shared App.DatabaseContext rather than a short-lived one, so entities
          // stay tracked by it.
          Database.ProductionOrderRow entity = ((IQueryable<Database.ProductionOrderRow>) App.DatabaseContext.ProductionOrderRows).Where<Database.ProductionOrderRow>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, bool>>) (x => x.Id == this.Entity.ProductionOrderRowId)).Include<Database.ProductionOrderRow, Database.Order>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, Database.Order>>) (x => x.Order)).FirstOrDefault<Database.ProductionOrderRow>();
          // When there is no row, the field stays null and the next read queries again.
          if (entity != null)
            this._productionOrderRowModel = new ProductionOrderRowModel(entity);
        }
        return this._productionOrderRowModel;
      }
    }

    /// <summary>
    /// The name of whoever sent the pallet in. It is empty when the pallet has no inbound row or
    /// the transaction has no supplier, customer or machine.
    /// </summary>
    public string InboundHolderName
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // Only a non-zero inbound row id triggers the query. When there is none, the result is
        // string.Empty.
        if (!this.Entity.InboundProductTransactionRowId.IsNullOrZero())
        {
          Database.ProductTransactionRow productTransactionRow = ((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).Include<Database.ProductTransactionRow, Supplier>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Supplier>>) (x => x.ProductTransaction.Supplier)).Include<Database.ProductTransactionRow, Customer>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Customer>>) (x => x.ProductTransaction.Customer)).Include<Database.ProductTransactionRow, Machine>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Machine>>) (x => x.ProductTransaction.Machine)).First<Database.ProductTransactionRow>();
          // Priority order is supplier, then customer, then machine. InboundHolderFullName checks
          // machine before customer.
          if (productTransactionRow.ProductTransaction.Supplier != null)
            return productTransactionRow.ProductTransaction.Supplier.Name1;
          if (productTransactionRow.ProductTransaction.Customer != null)
            return productTransactionRow.ProductTransaction.Customer.Name1;
          if (productTransactionRow.ProductTransaction.Machine != null)
            return productTransactionRow.ProductTransaction.Machine.Description;
        }
        // Returned when the pallet has no inbound row, and also when the transaction has no
        // supplier, customer or machine.
        return string.Empty;
      }
    }

    /// <summary>
    /// The inbound holder, written as "Code - Name". For example, a supplier with code "S10" and
    /// Name1 "Paper Co" gives "S10 - Paper Co".
    /// </summary>
    public string InboundHolderFullName
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // The same guard and query as InboundHolderName.
        if (!this.Entity.InboundProductTransactionRowId.IsNullOrZero())
        {
          Database.ProductTransactionRow productTransactionRow = ((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).Include<Database.ProductTransactionRow, Supplier>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Supplier>>) (x => x.ProductTransaction.Supplier)).Include<Database.ProductTransactionRow, Customer>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Customer>>) (x => x.ProductTransaction.Customer)).Include<Database.ProductTransactionRow, Machine>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Machine>>) (x => x.ProductTransaction.Machine)).First<Database.ProductTransactionRow>();
          // Each result is "Code - Name". Supplier comes first, then machine, then customer.
          if (productTransactionRow.ProductTransaction.Supplier != null)
            return productTransactionRow.ProductTransaction.Supplier.Code + " - " + productTransactionRow.ProductTransaction.Supplier.Name1;
          if (productTransactionRow.ProductTransaction.Machine != null)
            return productTransactionRow.ProductTransaction.Machine.Code + " - " + productTransactionRow.ProductTransaction.Machine.Description;
          if (productTransactionRow.ProductTransaction.Customer != null)
            return productTransactionRow.ProductTransaction.Customer.Code + " - " + productTransactionRow.ProductTransaction.Customer.Name1;
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// The inbound transaction's DocumentDate. It is null when the pallet has no inbound row id.
    /// IssueDate is not taken into account here.
    /// </summary>
    public DateTime? InboundDocumentDate
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // First throws when the id points at no row.
        if (!this.Entity.InboundProductTransactionRowId.IsNullOrZero())
          return new DateTime?(((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).First<Database.ProductTransactionRow>().ProductTransaction.DocumentDate);
        return new DateTime?();
      }
    }

    /// <summary>
    /// The expiration date stored on the inbound row itself, not on its transaction. It is null
    /// when there is no inbound row id, or when the row has no date.
    /// </summary>
    public DateTime? InboundExpirationDate
    {
      get
      {
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        return this.Entity.InboundProductTransactionRowId.IsNullOrZero() ? new DateTime?() : ((IQueryable<Database.ProductTransactionRow>) erpDatabaseContainer.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).First<Database.ProductTransactionRow>().ExpirationDate;
      }
    }

    /// <summary>
    /// The inbound transaction's document number. When there is no inbound row, the result is
    /// empty.
    /// </summary>
    public string InboundDocumentNumber
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        return !this.Entity.InboundProductTransactionRowId.IsNullOrZero() ? ((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).First<Database.ProductTransactionRow>().ProductTransaction.DocumentNumber : string.Empty;
      }
    }

    /// <summary>
    /// The same supplier, customer, machine priority as InboundHolderName, applied to the outbound
    /// row. It is empty when the pallet has no outbound row.
    /// </summary>
    public string OutboundHolderName
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        if (!this.Entity.OutboundProductTransactionRowId.IsNullOrZero())
        {
          Database.ProductTransactionRow productTransactionRow = ((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.OutboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).Include<Database.ProductTransactionRow, Supplier>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Supplier>>) (x => x.ProductTransaction.Supplier)).Include<Database.ProductTransactionRow, Customer>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Customer>>) (x => x.ProductTransaction.Customer)).Include<Database.ProductTransactionRow, Machine>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Machine>>) (x => x.ProductTransaction.Machine)).First<Database.ProductTransactionRow>();
          if (productTransactionRow.ProductTransaction.Supplier != null)
            return productTransactionRow.ProductTransaction.Supplier.Name1;
          if (productTransactionRow.ProductTransaction.Customer != null)
            return productTransactionRow.ProductTransaction.Customer.Name1;
          if (productTransactionRow.ProductTransaction.Machine != null)
            return productTransactionRow.ProductTransaction.Machine.Description;
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// A new TableModel is built on each read, over the cached Table row.
    /// </summary>
    public TableModel TableModel => new TableModel(this.Table as Database.Table);

    /// <summary>
    /// The outbound transaction's DocumentDate. It is null when there is no outbound row id.
    /// </summary>
    public DateTime? OutboundDocumentDate
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        if (!this.Entity.OutboundProductTransactionRowId.IsNullOrZero())
          return new DateTime?(((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.OutboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).First<Database.ProductTransactionRow>().ProductTransaction.DocumentDate);
        return new DateTime?();
      }
    }

    /// <summary>
    /// The outbound transaction's document number. When there is no outbound row, the result is
    /// empty.
    /// </summary>
    public string OutboundDocumentNumber
    {
      get
      {
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        return !this.Entity.OutboundProductTransactionRowId.IsNullOrZero() ? ((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.OutboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).First<Database.ProductTransactionRow>().ProductTransaction.DocumentNumber : string.Empty;
      }
    }

    /// <summary>
    /// The order document number, taken from a fresh query rather than from the entity's
    /// navigations. It is empty when there is no production order row.
    /// </summary>
    public string OrderDocumentNumber
    {
      get
      {
        if (this.Entity.ProductionOrderRowId.IsNullOrZero())
          return string.Empty;
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        return ((IQueryable<Database.ProductionOrderRow>) erpDatabaseContainer.ProductionOrderRows).Where<Database.ProductionOrderRow>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, bool>>) (x => x.Id == this.Entity.ProductionOrderRowId)).Include<Database.ProductionOrderRow, Database.Order>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, Database.Order>>) (x => x.Order)).First<Database.ProductionOrderRow>().Order.DocumentNumber;
      }
    }

    /// <summary>
    /// The job name built by ProductionOrderRowModel from a freshly loaded row, its order and its
    /// customer. It is empty when there is no production order row.
    /// </summary>
    public string OrderJobFullName
    {
      get
      {
        if (this.Entity.ProductionOrderRowId.IsNullOrZero())
          return string.Empty;
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        return new ProductionOrderRowModel(((IQueryable<Database.ProductionOrderRow>) erpDatabaseContainer.ProductionOrderRows).Where<Database.ProductionOrderRow>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, bool>>) (x => x.Id == this.Entity.ProductionOrderRowId)).Include<Database.ProductionOrderRow, Database.Order>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, Database.Order>>) (x => x.Order)).Include<Database.ProductionOrderRow, Customer>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, Customer>>) (x => x.Order.Customer)).First<Database.ProductionOrderRow>()).JobFullName;
      }
    }

    /// <summary>
    /// The date of the inbound transaction. The inbound row is required, because the result of
    /// FirstOrDefault is read without a null check.
    /// </summary>
    public DateTime ProductValuesDocumentDate
    {
      get
      {
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        Database.ProductTransactionRow productTransaction = ((IQueryable<Database.ProductTransactionRow>) erpDatabaseContainer.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).AsNoTracking<Database.ProductTransactionRow>().FirstOrDefault<Database.ProductTransactionRow>();
        // IssueDate takes priority over DocumentDate.
        return !productTransaction.ProductTransaction.IssueDate.HasValue ? productTransaction.ProductTransaction.DocumentDate : productTransaction.ProductTransaction.IssueDate.Value;
      }
    }

    /// <summary>
    /// Whole days between the inbound date and the outbound date, or between the inbound date and
    /// today. Two separate queries run when there is an outbound row.
    /// </summary>
    public int DaysInStock
    {
      get
      {
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // With an outbound row, the count runs from inbound IssueDate (or DocumentDate) to
        // outbound TransportDateTime (or DocumentDate). Without one, it runs to today. Only whole
        // days are kept, so 2 days 20 hours gives 2.
        return !this.Entity.OutboundProductTransactionRowId.IsNullOrZero() ? (((IQueryable<Database.ProductTransactionRow>) erpDatabaseContainer.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.OutboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).Select<Database.ProductTransactionRow, DateTime>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, DateTime>>) (x => x.ProductTransaction.TransportDateTime ?? x.ProductTransaction.DocumentDate)).First<DateTime>() - ((IQueryable<Database.ProductTransactionRow>) erpDatabaseContainer.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).Select<Database.ProductTransactionRow, DateTime>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, DateTime>>) (x => x.ProductTransaction.IssueDate ?? x.ProductTransaction.DocumentDate)).First<DateTime>()).Days : (DateTime.Today - ((IQueryable<Database.ProductTransactionRow>) erpDatabaseContainer.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).Select<Database.ProductTransactionRow, DateTime>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, DateTime>>) (x => x.ProductTransaction.IssueDate ?? x.ProductTransaction.DocumentDate)).First<DateTime>()).Days;
      }
    }

    /// <summary>
    /// The customer's Name1, reached through the order row's order. It is empty when there is no
    /// production order row.
    /// </summary>
    public string CustomerName
    {
      get
      {
        if (this.Entity.ProductionOrderRowId.IsNullOrZero())
          return string.Empty;
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        return ((IQueryable<Database.ProductionOrderRow>) erpDatabaseContainer.ProductionOrderRows).Where<Database.ProductionOrderRow>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, bool>>) (x => x.Id == this.Entity.ProductionOrderRowId)).Include<Database.ProductionOrderRow, Customer>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, Customer>>) (x => x.Order.Customer)).First<Database.ProductionOrderRow>().Order.Customer.Name1;
      }
    }

    /// <summary>
    /// The deposit code of the pallet's current location, or "" once the pallet is downloaded.
    /// </summary>
    public string? DepositCodeString
    {
      get
      {
        // Downloaded pallets show empty deposit text. The setters ignore the value they are given.
        return this.Entity.HasBeenDownloaded ? "" : this.Entity.DepositLocation.Deposit.Code;
      }
      set
      {
      }
    }

    /// <summary>
    /// The same rule as DepositCodeString, returning the deposit's description.
    /// </summary>
    public string? DepositDescriptionString
    {
      get
      {
        return this.Entity.HasBeenDownloaded ? "" : this.Entity.DepositLocation.Deposit.Description;
      }
      set
      {
      }
    }

    /// <summary>
    /// The same rule, returning the location's own code.
    /// </summary>
    public string? DepositLocationCodeString
    {
      get
      {
        return this.Entity.HasBeenDownloaded ? "" : this.Entity.DepositLocation.Code;
      }
      set
      {
      }
    }

    /// <summary>
    /// The same rule, returning the location's description.
    /// </summary>
    public string? DepositLocationDescriptionString
    {
      get
      {
        return this.Entity.HasBeenDownloaded ? "" : this.Entity.DepositLocation.Description;
      }
      set
      {
      }
    }

    /// <summary>
    /// Finds the link between this pallet and a row of its own inbound transaction, with the link's
    /// position among that row's links. When the pallet has no such link but has a father, a link
    /// is built from the first inbound row found up the chain.
    /// </summary>
    public DynaInboundProductTransactionRowPalletModel ProductTransactionRowPalletModel
    {
      get
      {
        if (this._productTransactionRowPalletModel == null)
        {
          using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          // The model starts empty. It is replaced only when a link is found or built.
          DynaInboundProductTransactionRowPalletModel rowPalletModel = new DynaInboundProductTransactionRowPalletModel();
          // The pallet's inbound row is needed only for its ProductTransactionId, which links are
          // matched against.
          Database.ProductTransactionRow inboundProductTransactionRow = ((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).Include<Database.ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).First<Database.ProductTransactionRow>();
          // The string includes load each link's row with certification, supplier, purchase order,
          // production order, the row's other links, and the pallet's product data.
          List<ProductTransactionRowPallet> list = ((IQueryable<ProductTransactionRowPallet>) ((DbQuery<ProductTransactionRowPallet>) dbContext.ProductTransactionRowPallets).Include("ProductTransactionRow.Certification").Include("ProductTransactionRow.ProductTransaction.Supplier").Include("ProductTransactionRow.PurchaseOrderRow.PurchaseOrder").Include("ProductTransactionRow.ProductionOrderRow.Order").Include("ProductTransactionRow.ProductTransactionRowPallets").Include("Pallet.Product.MainMeasureUnit").Include("Pallet.Product.ProductGroup.Material")).Where<ProductTransactionRowPallet>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, bool>>) (x => x.PalletId == this.Entity.Id && x.IsDeleted == false)).ToList<ProductTransactionRowPallet>();
          // Records whether any model was set, because the empty default model cannot be told
          // apart from a found one.
          bool flag = false;
          // The outer loop does not stop at a match, so when several links belong to the inbound
          // transaction, the last one in query order wins.
          foreach (ProductTransactionRowPallet productTransactionRowPallet in list)
          {
            // The index is the position of this link among the non-deleted links of the same row,
            // counted from 0. For example, the third link gives PalletIndex 2 and TotalPallets
            // equal to the count.
            if (productTransactionRowPallet.ProductTransactionRow.ProductTransactionId == inboundProductTransactionRow.ProductTransactionId)
            {
              // Counts the position among the row's non-deleted links, in their loaded order.
              int index = 0;
              // The row's links come from the ProductTransactionRow.ProductTransactionRowPallets
              // include, filtered in memory.
              List<ProductTransactionRowPallet> list1 = productTransactionRowPallet.ProductTransactionRow.ProductTransactionRowPallets.Where<ProductTransactionRowPallet>((Func<ProductTransactionRowPallet, bool>) (x => !x.IsDeleted)).ToList<ProductTransactionRowPallet>();
              foreach (ProductTransactionRowPallet transactionRowPallet in list1)
              {
                if (productTransactionRowPallet.Id == transactionRowPallet.Id)
                {
                  // The model wraps the link from the row's own collection, which is the same link
                  // that matched.
                  rowPalletModel = new DynaInboundProductTransactionRowPalletModel(transactionRowPallet);
                  rowPalletModel.DynaInboundProductTransactionRowModel.PalletIndex = index;
                  rowPalletModel.DynaInboundProductTransactionRowModel.TotalPallets = list1.Count;
                  flag = true;
                  break;
                }
                ++index;
              }
            }
          }
          // When no linked row belongs to the pallet's own inbound transaction and the pallet has
          // a father, the inbound row is taken from the ancestry. In that case a link object is
          // built in memory for this pallet and is never saved.
          if (!flag && this.Entity.FatherPalletId.HasValue)
          {
            // The value returned is a ProductTransactionRowId, and it is matched below against the
            // row's Id.
            int inboundProductTransactionId = PalletModel.GetInboundProductTransactionId(this.Entity.Id);
            // Loads the row with its supplier, purchase order and production order. The
            // transaction itself comes in through the supplier path.
            Database.ProductTransactionRow productTransactionRow = ((IQueryable<Database.ProductTransactionRow>) dbContext.ProductTransactionRows).Where<Database.ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, bool>>) (x => x.Id == inboundProductTransactionId)).Include<Database.ProductTransactionRow, Supplier>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Supplier>>) (x => x.ProductTransaction.Supplier)).Include<Database.ProductTransactionRow, PurchaseOrder>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, PurchaseOrder>>) (x => x.PurchaseOrderRow.PurchaseOrder)).Include<Database.ProductTransactionRow, Database.Order>((System.Linq.Expressions.Expression<Func<Database.ProductTransactionRow, Database.Order>>) (x => x.ProductionOrderRow.Order)).First<Database.ProductTransactionRow>();
            // The built link has no Id of its own and is attached to no context.
            ProductTransactionRowPallet productTransactionRowPallet = new ProductTransactionRowPallet();
            productTransactionRowPallet.ProductTransactionRow = productTransactionRow;
            productTransactionRowPallet.Pallet = this.Entity;
            productTransactionRowPallet.PalletId = this.Entity.Id;
            // The quantity is the pallet's whole current quantity.
            productTransactionRowPallet.Quantity = this.Entity.Quantity;
            // Unlike the found case, PalletIndex and TotalPallets are left as the model sets them.
            rowPalletModel = new DynaInboundProductTransactionRowPalletModel(productTransactionRowPallet);
            flag = true;
          }
          // The model is cached only when one was found. Otherwise the getter returns null and
          // searches again on the next read.
          if (flag)
            this._productTransactionRowPalletModel = rowPalletModel;
        }
        return this._productTransactionRowPalletModel;
      }
    }

    /// <summary>
    /// Collects the non-deleted additional fields of the order row's BOM and of this pallet as a
    /// map from definition name to value. It queries on every read.
    /// </summary>
    public Dictionary<string, string> FinishedPalletQualityAdditionalFields
    {
      get
      {
        // Assigned inside the using block and returned after the context is disposed.
        Dictionary<string, string> additionalFields;
        // ToDictionary throws when two fields share a definition name, for example the same name
        // on the BOM and on the pallet.
        using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
          additionalFields = ((IEnumerable<AdditionalField>) ((IQueryable<AdditionalField>) erpDatabaseContainer.AdditionalFields).Where<AdditionalField>((System.Linq.Expressions.Expression<Func<AdditionalField, bool>>) (x => !x.IsDeleted && (x.AdditionalFieldDefinition.Table.Name == "Boms" && x.RecordId == this.ProductionOrderRowModel.BomModel.Entity.Id || x.AdditionalFieldDefinition.Table.Name == "Pallets" && x.RecordId == this.Entity.Id))).Include<AdditionalField, AdditionalFieldDefinition>((System.Linq.Expressions.Expression<Func<AdditionalField, AdditionalFieldDefinition>>) (x => x.AdditionalFieldDefinition)).ToList<AdditionalField>()).OrderBy<AdditionalField, int>((Func<AdditionalField, int>) (x => x.AdditionalFieldDefinition.Sequence)).ToDictionary<AdditionalField, string, string>((Func<AdditionalField, string>) (x => x.AdditionalFieldDefinition.Name), (Func<AdditionalField, string>) (x => x.Value));
        // Never returns null. An empty result becomes a new empty dictionary.
        return additionalFields == null || !additionalFields.Any<KeyValuePair<string, string>>() ? new Dictionary<string, string>() : additionalFields;
      }
    }

    /// <summary>
    /// The COBB_Interno additional field parsed as an int. It is null when the key is missing,
    /// blank or not an integer.
    /// </summary>
    public int? COBB_Interno_AdditionalField
    {
      get
      {
        // A value is cached only after a successful parse, so a missing or unparsable field is
        // re-read each time. The same applies to the four properties below.
        if (!this._COBB_Interno_AdditionalField.HasValue && this.BaseAdditionalFields.ContainsKey("COBB_Interno") && !string.IsNullOrWhiteSpace(this.BaseAdditionalFields["COBB_Interno"]))
        {
          int result;
          // int.TryParse uses the current culture. For example, "12" gives 12, while "12.5" fails
          // and leaves the field null.
          if (int.TryParse(this.BaseAdditionalFields["COBB_Interno"], out result))
            this._COBB_Interno_AdditionalField = new int?(result);
        }
        return this._COBB_Interno_AdditionalField;
      }
    }

    /// <summary>
    /// The same caching and parsing rule as COBB_Interno_AdditionalField, for the "COBB_Externo"
    /// key.
    /// </summary>
    public int? COBB_Externo_AdditionalField
    {
      get
      {
        if (!this._COBB_Externo_AdditionalField.HasValue && this.BaseAdditionalFields.ContainsKey("COBB_Externo") && !string.IsNullOrWhiteSpace(this.BaseAdditionalFields["COBB_Externo"]))
        {
          int result;
          if (int.TryParse(this.BaseAdditionalFields["COBB_Externo"], out result))
            this._COBB_Externo_AdditionalField = new int?(result);
        }
        return this._COBB_Externo_AdditionalField;
      }
    }

    /// <summary>
    /// The BCT_value additional field parsed as a decimal, with the same caching rule.
    /// </summary>
    public decimal? BCT_value_AdditionalField
    {
      get
      {
        if (!this._BCT_value_AdditionalField.HasValue && this.BaseAdditionalFields.ContainsKey("BCT_value") && !string.IsNullOrWhiteSpace(this.BaseAdditionalFields["BCT_value"]))
        {
          decimal result;
          // decimal.TryParse uses the current culture, so the decimal separator follows the
          // machine settings.
          if (decimal.TryParse(this.BaseAdditionalFields["BCT_value"], out result))
            this._BCT_value_AdditionalField = new decimal?(result);
        }
        return this._BCT_value_AdditionalField;
      }
    }

    /// <summary>
    /// The Weight_value additional field parsed as a decimal, with the current-culture rule of
    /// BCT_value_AdditionalField.
    /// </summary>
    public decimal? Weight_value_AdditionalField
    {
      get
      {
        if (!this._Weight_value_AdditionalField.HasValue && this.BaseAdditionalFields.ContainsKey("Weight_value") && !string.IsNullOrWhiteSpace(this.BaseAdditionalFields["Weight_value"]))
        {
          decimal result;
          if (decimal.TryParse(this.BaseAdditionalFields["Weight_value"], out result))
            this._Weight_value_AdditionalField = new decimal?(result);
        }
        return this._Weight_value_AdditionalField;
      }
    }

    /// <summary>
    /// The Estiba_value additional field parsed as a decimal, with the same caching and parsing
    /// rule.
    /// </summary>
    public decimal? Estiba_value_AdditionalField
    {
      get
      {
        if (!this._Estiba_value_AdditionalField.HasValue && this.BaseAdditionalFields.ContainsKey("Estiba_value") && !string.IsNullOrWhiteSpace(this.BaseAdditionalFields["Estiba_value"]))
        {
          decimal result;
          if (decimal.TryParse(this.BaseAdditionalFields["Estiba_value"], out result))
            this._Estiba_value_AdditionalField = new decimal?(result);
        }
        return this._Estiba_value_AdditionalField;
      }
    }

    /// <summary>
    /// The start time of the order row's first routing step that is not on a corrugator machine
    /// group. It is null without an order row, without such a step, or when that step's sequence is
    /// 0.
    /// </summary>
    public DateTime? ProductionStartTime
    {
      get
      {
        if (!this.Entity.ProductionOrderRowId.IsNullOrZero())
        {
          using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          // The three corrugator group ids come from settings and are excluded from the search.
          int corrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator");
          int singleCorrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator");
          int bagsCorrugator = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator");
          // Held in a local list so the query can translate Contains into a set test.
          List<int> machineTypes = new List<int>()
          {
            corrugator,
            singleCorrugator,
            bagsCorrugator
          };
          // Looks for the lowest routing sequence of the order row on a machine outside the three
          // corrugator groups. A sequence of 0 or no match means there is no start time.
          int? sequence = ((IQueryable<ProductionOrderRowRoutingStatus>) dbContext.ProductionOrderRowRoutingStatus).Where<ProductionOrderRowRoutingStatus>((System.Linq.Expressions.Expression<Func<ProductionOrderRowRoutingStatus, bool>>) (x => !x.IsDeleted && x.ProductionOrderRowId == this.Entity.ProductionOrderRowId && !machineTypes.Contains(x.Machine.MachineGroupId))).OrderBy<ProductionOrderRowRoutingStatus, int>((System.Linq.Expressions.Expression<Func<ProductionOrderRowRoutingStatus, int>>) (x => x.Sequence)).Select<ProductionOrderRowRoutingStatus, int>((System.Linq.Expressions.Expression<Func<ProductionOrderRowRoutingStatus, int>>) (x => x.Sequence)).FirstOrDefault<int>();
          // FirstOrDefault on an int gives 0 when nothing matches, so no match and sequence 0 are
          // treated alike. For example, a corrugator at sequence 10 and a cutter at 20 give
          // sequence 20.
          if (!sequence.IsNullOrZero())
          {
            // Loads every non-deleted status row of the order row at that sequence, on any
            // machine.
            List<ProductionOrderRowRoutingStatus> list = ((IQueryable<ProductionOrderRowRoutingStatus>) dbContext.ProductionOrderRowRoutingStatus).Where<ProductionOrderRowRoutingStatus>((System.Linq.Expressions.Expression<Func<ProductionOrderRowRoutingStatus, bool>>) (x => !x.IsDeleted && x.ProductionOrderRowId == this.Entity.ProductionOrderRowId && x.Sequence == sequence.Value)).ToList<ProductionOrderRowRoutingStatus>();
            // Within that sequence, a split row with a father status takes priority, and the one
            // with the smallest Id is used. Otherwise the first row's StartTime is used.
            return list.Any<ProductionOrderRowRoutingStatus>((Func<ProductionOrderRowRoutingStatus, bool>) (x => x.FatherProductionOrderRowRoutingStatusId.HasValue)) ? new DateTime?(list.Where<ProductionOrderRowRoutingStatus>((Func<ProductionOrderRowRoutingStatus, bool>) (x => x.FatherProductionOrderRowRoutingStatusId.HasValue)).OrderBy<ProductionOrderRowRoutingStatus, int>((Func<ProductionOrderRowRoutingStatus, int>) (x => x.Id)).FirstOrDefault<ProductionOrderRowRoutingStatus>().StartTime) : new DateTime?(list.FirstOrDefault<ProductionOrderRowRoutingStatus>().StartTime);
          }
        }
        return new DateTime?();
      }
    }

    /// <summary>
    /// Wraps the outbound row with DynaOutboundProductTransactionRowModel.DefaultIncludes. It is
    /// null when the pallet has no outbound row id, and a new model is built on each read.
    /// </summary>
    public DynaOutboundProductTransactionRowModel DynaOutboundProductTransactionRowModel
    {
      get
      {
        if (!this.Entity.OutboundProductTransactionRowId.HasValue)
          return (DynaOutboundProductTransactionRowModel) null;
        using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // The model is built while the context is open. The context is disposed when the getter
        // returns.
        return new DynaOutboundProductTransactionRowModel(this.Entity.OutboundProductTransactionRowId.Value, dbContext, ERP.Core.Models.DynaOutboundProductTransactionRowModel.DefaultIncludes);
      }
    }

    /// <summary>
    /// Returns the row id of the first inbound or transformation link with a positive quantity,
    /// searching this pallet and then each father in turn.
    /// </summary>
    public static int GetInboundProductTransactionId(int palletId)
    {
      // The treatment ids are read from settings again at every level of the walk.
      int inboundId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Inbound");
      int transformationId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransactionTypeTreatments:Transformation");
      using ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
      // Lazy loading is off, so only the includes listed in each query are loaded.
      dbContext.Configuration.LazyLoadingEnabled = false;
      // Only FatherPalletId is used from this pallet, and only when it has no qualifying link.
      Database.Pallet palletAsNoTracking = ((IQueryable<Database.Pallet>) dbContext.Pallets).Where<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.Id == palletId)).AsNoTracking<Database.Pallet>().First<Database.Pallet>();
      // Searches for a link with positive main quantity whose treatment is Inbound or
      // Transformation. If this pallet has none, the search is repeated on the father, and so on
      // up the chain.
      ProductTransactionRowPallet productTransactionRowPallet1 = ((IQueryable<ProductTransactionRowPallet>) dbContext.ProductTransactionRowPallets).Include<ProductTransactionRowPallet, ProductTransactionRow>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, ProductTransactionRow>>) (x => x.ProductTransactionRow)).Include<ProductTransactionRowPallet, ProductTransaction>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, ProductTransaction>>) (x => x.ProductTransactionRow.ProductTransaction)).Include<ProductTransactionRowPallet, TransactionType>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, TransactionType>>) (x => x.ProductTransactionRow.ProductTransaction.TransactionType)).Where<ProductTransactionRowPallet>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, bool>>) (x => x.PalletId == palletId && (decimal?) x.ProductTransactionRow.MainQuantity > new decimal?(0.0M) && (x.ProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == inboundId || x.ProductTransactionRow.ProductTransaction.TransactionType.TreatmentId == transformationId))).AsNoTracking<ProductTransactionRowPallet>().FirstOrDefault<ProductTransactionRowPallet>();
      // No ordering is applied, so with several qualifying links the first one the database
      // returns is used.
      if (productTransactionRowPallet1 != null)
        return productTransactionRowPallet1.ProductTransactionRowId;
      // GetValueOrDefault gives 0 when the pallet has no father, so the next call looks up pallet
      // id 0.
      int? fatherPalletId = palletAsNoTracking.FatherPalletId;
      return PalletModel.GetInboundProductTransactionId(fatherPalletId.GetValueOrDefault());
    }

    /// <summary>
    /// Loads one pallet by id with the given include paths, untracked. It returns null when no
    /// pallet has that id.
    /// </summary>
    public override Database.Pallet? GetEntity(
      int id,
      IEnumerable<string>? defaultIncludes = null)
    {
      using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
      // Entities come back untracked from a context that is already disposed. Only the listed
      // include paths are available on them.
      IQueryable<Database.Pallet> source = erpDatabaseContainer.Set<Database.Pallet>();
      // A null include list loads the pallet alone.
      if (defaultIncludes != null)
      {
        foreach (string path in defaultIncludes)
          source = source.Include<Database.Pallet>(path);
      }
      return source.Where<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.Id == id)).AsNoTracking<Database.Pallet>().FirstOrDefault<Database.Pallet>();
    }

    /// <summary>
    /// Loads all pallets that match the predicate, with the given include paths, untracked.
    /// </summary>
    public override IEnumerable<Database.Pallet> GetEntities(
      System.Linq.Expressions.Expression<Func<Database.Pallet, bool>> predicate,
      IEnumerable<string>? defaultIncludes = null)
    {
      using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
      IQueryable<Database.Pallet> source = erpDatabaseContainer.Set<Database.Pallet>();
      if (defaultIncludes != null)
      {
        foreach (string path in defaultIncludes)
          source = source.Include<Database.Pallet>(path);
      }
      // ToList runs the query before the context is disposed, so the caller receives a finished
      // list.
      return source.Where<Database.Pallet>(predicate).AsNoTracking<Database.Pallet>().ToList<Database.Pallet>().AsEnumerable<Database.Pallet>();
    }

    /// <summary>
    /// Convert.ToInt32 rounds to nearest with ties to even, so 12.5 gives "12" and 13.5 gives "14".
    /// </summary>
    public string Weight => Convert.ToInt32(this.Entity.Quantity).ToString();

    /// <summary>
    /// The code of the paper type linked to the pallet's product through its first non-deleted
    /// product range. It is empty when there is none.
    /// </summary>
    public string PaperCode
    {
      get
      {
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        int productId = this.Entity.ProductId;
        // The query uses a local copy of ProductId. PaperType is included so its Code can be read
        // after disposal.
        PaperTypeProductRange? paperTypeProductRange = ((IQueryable<PaperTypeProductRange>) ((DbQuery<PaperTypeProductRange>) erpDatabaseContainer.PaperTypeProductRanges).Include("PaperType")).Where<PaperTypeProductRange>((System.Linq.Expressions.Expression<Func<PaperTypeProductRange, bool>>) (x => x.ProductId == productId && !x.IsDeleted)).FirstOrDefault<PaperTypeProductRange>();
        // A missing range gives string.Empty.
        return paperTypeProductRange?.PaperType.Code ?? string.Empty;
      }
    }

    /// <summary>
    /// The code of the father paper type, or of the paper type itself when it has no father. It is
    /// empty when the product has no range.
    /// </summary>
    public string FatherPaperCode
    {
      get
      {
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        int productId = this.Entity.ProductId;
        // The "PaperType.FatherPaperType" path loads both levels in one query.
        PaperTypeProductRange? paperTypeProductRange = ((IQueryable<PaperTypeProductRange>) ((DbQuery<PaperTypeProductRange>) erpDatabaseContainer.PaperTypeProductRanges).Include("PaperType.FatherPaperType")).Where<PaperTypeProductRange>((System.Linq.Expressions.Expression<Func<PaperTypeProductRange, bool>>) (x => x.ProductId == productId && !x.IsDeleted)).FirstOrDefault<PaperTypeProductRange>();
        if (paperTypeProductRange == null)
          return string.Empty;
        // The father paper type's code is used when one exists. Otherwise the paper type's own
        // code is used.
        return !paperTypeProductRange.PaperType.FatherPaperTypeId.IsNullOrZero() ? paperTypeProductRange.PaperType.FatherPaperType.Code : paperTypeProductRange.PaperType.Code;
      }
    }

    /// <summary>
    /// The caller owns dbContext. It is neither created nor disposed here, and any other pending
    /// changes in it are saved as well.
    /// </summary>
    public override Database.Pallet Save(ErpDatabaseContainer dbContext)
    {
      // A detached entity is added, so it is inserted. An entity that is already tracked is saved
      // with its current state.
      if (((DbContext) dbContext).Entry<Database.Pallet>(this.Entity).State == EntityState.Detached)
        dbContext.Pallets.Add(this.Entity);
      // Returns null unless exactly one row was written. Saving a pallet together with other
      // pending changes therefore reports failure even though the save succeeded.
      return ((DbContext) dbContext).SaveChanges() == 1 ? this.Entity : (Database.Pallet) null;
    }

    /// <summary>
    /// Deletes by this entity's Id through the overload below, using the caller's context.
    /// </summary>
    public override bool Delete(ErpDatabaseContainer dbContext)
    {
      return this.Delete(this.Entity.Id, dbContext);
    }

    /// <summary>
    /// A context is created only when none is passed in, and only that created context is disposed.
    /// </summary>
    public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
    {
      // Records whether this method created the context, so that only a context created here is
      // disposed.
      bool flag = false;
      if (dbContext == null)
      {
        dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        flag = true;
      }
      // First throws when no pallet has that id, before anything is removed.
      Database.Pallet entity = ((IQueryable<Database.Pallet>) dbContext.Pallets).Where<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.Id == id)).First<Database.Pallet>();
      // This is a hard delete of the row, not a change to IsDeleted.
      dbContext.Pallets.Remove(entity);
      int num = ((DbContext) dbContext).SaveChanges();
      if (flag)
        ((DbContext) dbContext).Dispose();
      // True only when exactly one row was affected by the removal.
      return num == 1;
    }

    /// <summary>
    /// Validates with PalletValidator through the base model.
    /// </summary>
    public override bool Validate()
    {
      // The validator is created on the first call and reused afterwards.
      if (this.Validator == null)
        this.Validator = (FluentValidation.AbstractValidator<ERP.Domain.BaseModel<Database.Pallet, IGenericTable<ITableField>>>) new ERP.Core.Models.PalletValidator();
      return base.Validate();
    }

    /// <summary>
    /// Returns the non-deleted pallets of an order or an order row, each with its order, product,
    /// material, deposit, father and movement transactions loaded.
    /// </summary>
    public static IEnumerable<PalletModel> GetPalletStatusModels(
      int fatherId,
      bool isOrderHeader = false)
    {
      // fatherId is the production order id when isOrderHeader is true, and the production order
      // row id otherwise. Deleted pallets are excluded.
      System.Linq.Expressions.Expression<Func<Database.Pallet, bool>> predicate = isOrderHeader ? (System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => (int?) x.ProductionOrderRow.ProductionOrderId == (int?) fatherId && !x.IsDeleted) : (System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.ProductionOrderRowId == (int?) fatherId && !x.IsDeleted);
      using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
      // Results are materialised before the context is disposed, and each PalletModel wraps an
      // entity with its includes already loaded.
      return ((IEnumerable<Database.Pallet>) ((DbQuery<Database.Pallet>) erpDatabaseContainer.Pallets).Include("ProductionOrderRow.Order").Include("Product").Include("DepositLocation.Deposit").Include("Product.ProductGroup.Material").Include("FatherPallet").Include("InboundProductTransactionRow.ProductTransaction").Include("OutboundProductTransactionRow.ProductTransaction").Where<Database.Pallet>(predicate).ToList<Database.Pallet>()).Select<Database.Pallet, PalletModel>((Func<Database.Pallet, PalletModel>) (x => new PalletModel(x)));
    }

    /// <summary>
    /// Returns pallets consumed by an order. It finds them through outbound transactions whose
    /// document number contains the order number followed by " - ".
    /// </summary>
    public static IEnumerable<PalletModel> GetConsumedPalletModels(
      int fatherId,
      bool isOrderHeader = false)
    {
      using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
      System.Linq.Expressions.Expression<Func<Database.Pallet, bool>> predicate;
      if (isOrderHeader)
      {
        // First throws when no order has that id.
        Database.Order order = ((IQueryable<Database.Order>) erpDatabaseContainer.Orders).Where<Database.Order>((System.Linq.Expressions.Expression<Func<Database.Order, bool>>) (x => x.Id == fatherId)).First<Database.Order>();
        // For example, order "1200" gives the pattern "1200 - ". Contains also matches "A1200 -
        // 3", because the test is a substring test.
        string transactionDocumentNumber = order.DocumentNumber + " - ";
        // A pallet counts as consumed when its outbound document number contains the order number
        // followed by " - ", and it still has a non-deleted link to that outbound row.
        predicate = (System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.OutboundProductTransactionRow.ProductTransaction.DocumentNumber.Contains(transactionDocumentNumber) && !x.IsDeleted && x.OutboundProductTransactionRow.ProductTransactionRowPallets.Any<ProductTransactionRowPallet>((Func<ProductTransactionRowPallet, bool>) (xx => xx.PalletId == x.Id && !xx.IsDeleted)));
      }
      else
      {
        // Here fatherId is matched against ProductionOrderId and the first row's order is used.
        // That order's number builds the same pattern as the header case.
        Database.Order order = ((IQueryable<Database.ProductionOrderRow>) ((DbQuery<Database.ProductionOrderRow>) erpDatabaseContainer.ProductionOrderRows).Include("Order")).Where<Database.ProductionOrderRow>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, bool>>) (x => x.ProductionOrderId == fatherId)).Select<Database.ProductionOrderRow, Database.Order>((System.Linq.Expressions.Expression<Func<Database.ProductionOrderRow, Database.Order>>) (x => x.Order)).First<Database.Order>();
        string transactionDocumentNumber = order.DocumentNumber + " - ";
        predicate = (System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.OutboundProductTransactionRow.ProductTransaction.DocumentNumber.Contains(transactionDocumentNumber) && !x.IsDeleted && x.OutboundProductTransactionRow.ProductTransactionRowPallets.Any<ProductTransactionRowPallet>((Func<ProductTransactionRowPallet, bool>) (xx => xx.PalletId == x.Id && !xx.IsDeleted)));
      }
      // Uses the same include list as GetPalletStatusModels. Select runs lazily, so each
      // enumeration creates new PalletModel instances over the same entities.
      return ((IEnumerable<Database.Pallet>) ((DbQuery<Database.Pallet>) erpDatabaseContainer.Pallets).Include("ProductionOrderRow.Order").Include("Product").Include("DepositLocation.Deposit").Include("Product.ProductGroup.Material").Include("FatherPallet").Include("InboundProductTransactionRow.ProductTransaction").Include("OutboundProductTransactionRow.ProductTransaction").Where<Database.Pallet>(predicate).ToList<Database.Pallet>()).Select<Database.Pallet, PalletModel>((Func<Database.Pallet, PalletModel>) (x => new PalletModel(x)));
    }

    /// <summary>
    /// Returns pallets of an order or an order row that are still in stock, meaning not deleted,
    /// not downloaded and without an outbound row.
    /// </summary>
    public static IEnumerable<PalletModel> GetAvailablePalletModels(
      int fatherId,
      bool isOrderHeader = false)
    {
      System.Linq.Expressions.Expression<Func<Database.Pallet, bool>> predicate;
      if (isOrderHeader)
      {
        // The id is copied into a local int? so the comparison with the nullable column uses
        // matching types.
        int? orderId = new int?(fatherId);
        // Available means the pallet is not deleted, not downloaded and has no outbound row.
        // fatherId is the order id when isOrderHeader is true, and the order row id otherwise.
        predicate = (System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => (int?) x.ProductionOrderRow.ProductionOrderId == orderId && !x.IsDeleted && !x.HasBeenDownloaded && x.OutboundProductTransactionRowId == new int?());
      }
      else
      {
        int? productionOrderRowId = new int?(fatherId);
        predicate = (System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.ProductionOrderRowId == productionOrderRowId && !x.IsDeleted && !x.HasBeenDownloaded && x.OutboundProductTransactionRowId == new int?());
      }
      using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
      // Materialised before the context is disposed. The include list adds ProductionOrderRow and
      // InboundProductTransactionRow themselves, but not FatherPallet or the outbound row.
      return ((IEnumerable<Database.Pallet>) ((DbQuery<Database.Pallet>) erpDatabaseContainer.Pallets).Include("ProductionOrderRow").Include("ProductionOrderRow.Order").Include("Product").Include("DepositLocation").Include("DepositLocation.Deposit").Include("Product.ProductGroup").Include("Product.ProductGroup.Material").Include("InboundProductTransactionRow").Include("InboundProductTransactionRow.ProductTransaction").Where<Database.Pallet>(predicate).ToList<Database.Pallet>()).Select<Database.Pallet, PalletModel>((Func<Database.Pallet, PalletModel>) (x => new PalletModel(x)));
    }

    /// <summary>
    /// Passes the call straight to PalletExtensions, which does the conversion.
    /// </summary>
    public static decimal GetLinearMetersFromWeight(int productId, decimal weight)
    {
      return PalletExtensions.GetLinearMetersFromWeight(productId, weight);
    }

    /// <summary>
    /// Passes the call straight to PalletExtensions for the reverse conversion.
    /// </summary>
    public static decimal GetWeightFromLinearMeters(int productId, decimal linearMeters)
    {
      return PalletExtensions.GetWeightFromLinearMeters(productId, linearMeters);
    }

    /// <summary>
    /// 0 means not computed, which is the start value.
    /// </summary>
    private decimal _alternativeQuantity = 0.0M;

    /// <summary>
    /// The pallet quantity converted from the product's main unit to its alternative unit. It reads
    /// Entity.Product, so the product must be loaded or lazily loadable. Math.Round on a decimal
    /// rounds ties to even, so 12.345 gives 12.34.
    /// </summary>
    public decimal AlternativeQuantity
    {
      get
      {
        // 0 is used as the "not computed" marker, so a quantity that converts to 0 is recomputed
        // on every read. The result is rounded to 2 decimals.
        if (this._alternativeQuantity == 0.0M)
          this._alternativeQuantity = Math.Round(MeasureUnitModel.ConvertTo(this.Entity.ProductId, this.Entity.Product.MainMeasureUnitId, this.Entity.Product.AlternativeMeasureUnitId, this.Entity.Product.Dimension1 ?? 0M, this.Entity.Product.Dimension2 ?? 0M, this.Entity.Product.Grammage ?? 0, this.Entity.Quantity, 0M), 2);
        return this._alternativeQuantity;
      }
    }

    /// <summary>
    /// Deposit code and description, for example "D01 - Main". It is empty when the location is
    /// deleted or not found.
    /// </summary>
    public string? DepositString
    {
      get
      {
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;
        DepositLocation depositLocation = ((DbQuery<DepositLocation>) erpDatabaseContainer.DepositLocations).Include<DepositLocation, Deposit>((System.Linq.Expressions.Expression<Func<DepositLocation, Deposit>>) (x => x.Deposit)).Where<DepositLocation>((System.Linq.Expressions.Expression<Func<DepositLocation, bool>>) (x => x.Id == this.Entity.DepositLocationId && !x.IsDeleted)).AsNoTracking<DepositLocation>().FirstOrDefault<DepositLocation>();
        return depositLocation != null && depositLocation.Deposit != null ? depositLocation.Deposit.Code + " - " + depositLocation.Deposit.Description : string.Empty;
      }
    }

    /// <summary>
    /// Backing field for IsLastSelected, a view-only flag that is not stored on the entity.
    /// </summary>
    private bool _isLastSelected;

    public bool IsLastSelected
    {
      get => this._isLastSelected;
      set
      {
        this._isLastSelected = value;
        this.NotifyPropertyChanged(nameof (IsLastSelected));
      }
    }

    /// <summary>
    /// Backing field for InventoryDepositId. InventoryState compares it with DepositIdAtDate.
    /// </summary>
    private int? _inventoryDepositId;

    public int? InventoryDepositId
    {
      get => this._inventoryDepositId;
      set
      {
        this._inventoryDepositId = value;
        this.NotifyPropertyChanged(nameof (InventoryDepositId));
      }
    }

    /// <summary>
    /// Backing field for SituationAtDate. Null means current state.
    /// </summary>
    private DateTime? _situationAtDate;

    /// <summary>
    /// The reference date for HasBeenDownloadedAtDate and DepositIdAtDate. Changing it does not
    /// notify those two properties, so bindings to them need their own refresh.
    /// </summary>
    public DateTime? SituationAtDate
    {
      get => this._situationAtDate;
      set
      {
        this._situationAtDate = value;
        this.NotifyPropertyChanged(nameof (SituationAtDate));
      }
    }

    /// <summary>
    /// Whether the pallet had been downloaded as of SituationAtDate. Without a date, it is the
    /// stored flag.
    /// </summary>
    public bool HasBeenDownloadedAtDate
    {
      get
      {
        // Copied into a local so the query captures one value.
        DateTime? situationAtDate = this.SituationAtDate;
        // With no date set, the stored flag is used as it is.
        if (!situationAtDate.HasValue)
          return this.Entity.HasBeenDownloaded;
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        // The outbound row's transaction is reached inside the Any predicate, which is translated
        // into SQL, so lazy loading is not needed.
        erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;
        // The pallet counts as downloaded at the date when it has an outbound row dated on or
        // before SituationAtDate. The Any matches the opposite case, either no outbound row or a
        // later one, and the result is negated.
        return !((DbQuery<Database.Pallet>) erpDatabaseContainer.Pallets).Include<Database.Pallet, ProductTransactionRow>((System.Linq.Expressions.Expression<Func<Database.Pallet, ProductTransactionRow>>) (x => x.OutboundProductTransactionRow)).Where<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.Id == this.Entity.Id)).AsNoTracking<Database.Pallet>().Any<Database.Pallet>((System.Linq.Expressions.Expression<Func<Database.Pallet, bool>>) (x => x.OutboundProductTransactionRowId == new int?() || x.OutboundProductTransactionRowId != new int?() && x.OutboundProductTransactionRow.ProductTransaction.DocumentDate > situationAtDate.Value));
      }
    }

    /// <summary>
    /// The deposit the pallet was in at SituationAtDate, found from its movements, or its current
    /// deposit when no date is set. InventoryState compares it with InventoryDepositId.
    /// </summary>
    public int? DepositIdAtDate
    {
      get
      {
        // The date path gathers every movement row of the pallet and picks the latest one on or
        // before the date.
        if (this.SituationAtDate.HasValue)
        {
          using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
          erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;
          // Only the link rows are selected. Their transactions are loaded separately below.
          List<ProductTransactionRow> list = ((DbQuery<ProductTransactionRowPallet>) erpDatabaseContainer.ProductTransactionRowPallets).Include<ProductTransactionRowPallet, ProductTransactionRow>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, ProductTransactionRow>>) (x => x.ProductTransactionRow)).Where<ProductTransactionRowPallet>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, bool>>) (x => !x.IsDeleted && x.PalletId == this.Entity.Id)).AsNoTracking<ProductTransactionRowPallet>().Select<ProductTransactionRowPallet, ProductTransactionRow>((System.Linq.Expressions.Expression<Func<ProductTransactionRowPallet, ProductTransactionRow>>) (x => x.ProductTransactionRow)).ToList<ProductTransactionRow>();
          // The inbound row is required. First throws when the pallet's inbound row id matches no
          // row.
          list.Add(((IQueryable<ProductTransactionRow>) erpDatabaseContainer.ProductTransactionRows).Where<ProductTransactionRow>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>) (x => x.Id == this.Entity.InboundProductTransactionRowId)).AsNoTracking<ProductTransactionRow>().First<ProductTransactionRow>());
          // The outbound row is added only when the pallet has one.
          if (!this.Entity.OutboundProductTransactionRowId.IsNullOrZero())
            list.Add(((IQueryable<ProductTransactionRow>) erpDatabaseContainer.ProductTransactionRows).Where<ProductTransactionRow>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>) (x => x.Id == this.Entity.OutboundProductTransactionRowId)).AsNoTracking<ProductTransactionRow>().First<ProductTransactionRow>());
          // Keys are row instances, and each distinct id adds a single entry.
          Dictionary<ProductTransactionRow, DateTime> dictionary = new Dictionary<ProductTransactionRow, DateTime>();
          // Ids are made distinct before building the dictionary, because the inbound and outbound
          // rows may also appear as links and a duplicate key would throw.
          foreach (int productTransactionRowId in list.Select<ProductTransactionRow, int>((Func<ProductTransactionRow, int>) (x => x.Id)).Distinct<int>())
          {
            // One query per distinct row, loading the row with its transaction.
            ProductTransactionRow key = ((DbQuery<ProductTransactionRow>) erpDatabaseContainer.ProductTransactionRows).Include<ProductTransactionRow, ProductTransaction>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, ProductTransaction>>) (x => x.ProductTransaction)).Where<ProductTransactionRow>((System.Linq.Expressions.Expression<Func<ProductTransactionRow, bool>>) (x => x.Id == productTransactionRowId)).AsNoTracking<ProductTransactionRow>().First<ProductTransactionRow>();
            // The same date rule as ProductValuesDocumentDate: IssueDate when present, otherwise
            // DocumentDate.
            DateTime documentDate = key.ProductTransaction.IssueDate.HasValue ? key.ProductTransaction.IssueDate.Value : key.ProductTransaction.DocumentDate;
            // Each id is added once, because the loop runs over distinct ids.
            dictionary.Add(key, documentDate);
          }
          // Rebuilt in date order. The selection below uses Max and an explicit ordering, so it
          // does not rely on this order.
          Dictionary<ProductTransactionRow, DateTime> dictionary1 = dictionary.OrderBy<KeyValuePair<ProductTransactionRow, DateTime>, DateTime>((Func<KeyValuePair<ProductTransactionRow, DateTime>, DateTime>) (x => x.Value)).ToDictionary<KeyValuePair<ProductTransactionRow, DateTime>, ProductTransactionRow, DateTime>((Func<KeyValuePair<ProductTransactionRow, DateTime>, ProductTransactionRow>) (x => x.Key), (Func<KeyValuePair<ProductTransactionRow, DateTime>, DateTime>) (x => x.Value));
          // Each movement is dated by IssueDate, or by DocumentDate when IssueDate is missing. The
          // deposit comes from the latest movement on or before SituationAtDate, and a tie goes to
          // the higher row id. When every movement is later, the result is null, meaning the
          // pallet was not yet loaded.
          if (dictionary1.Any<KeyValuePair<ProductTransactionRow, DateTime>>((Func<KeyValuePair<ProductTransactionRow, DateTime>, bool>) (x => x.Value <= this.SituationAtDate.Value)))
          {
            // The comparison uses full DateTime values, so a movement later on the same day as a
            // midnight SituationAtDate counts as after it.
            DateTime maxDateTime = ((IEnumerable<KeyValuePair<ProductTransactionRow, DateTime>>) dictionary1).Where<KeyValuePair<ProductTransactionRow, DateTime>>((Func<KeyValuePair<ProductTransactionRow, DateTime>, bool>) (x => x.Value <= this.SituationAtDate.Value)).Select<KeyValuePair<ProductTransactionRow, DateTime>, DateTime>((Func<KeyValuePair<ProductTransactionRow, DateTime>, DateTime>) (x => x.Value)).Max<DateTime>();
            // On equal dates the row with the highest Id is chosen. For example, rows 40 and 42 on
            // the same day give row 42.
            ProductTransactionRow productTransactionRow = ((IEnumerable<KeyValuePair<ProductTransactionRow, DateTime>>) ((IEnumerable<KeyValuePair<ProductTransactionRow, DateTime>>) dictionary1).Where<KeyValuePair<ProductTransactionRow, DateTime>>((Func<KeyValuePair<ProductTransactionRow, DateTime>, bool>) (x => x.Value == maxDateTime)).OrderByDescending<KeyValuePair<ProductTransactionRow, DateTime>, int>((Func<KeyValuePair<ProductTransactionRow, DateTime>, int>) (x => x.Key.Id))).First<KeyValuePair<ProductTransactionRow, DateTime>>().Key;
            // The deposit of that row's transaction. For example, movements on days 1, 5 and 9
            // into deposits 3, 7 and 4 give 7 for day 6.
            return new int?(productTransactionRow.ProductTransaction.DepositId);
          }
          // Null tells InventoryState that the pallet was loaded after the date.
          return new int?();
        }
        // With no date set, the deposit comes from the current location.
        using (ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
        {
          // The current location is read fresh. First throws when DepositLocationId matches no
          // location.
          erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;
          return new int?(((DbQuery<DepositLocation>) erpDatabaseContainer.DepositLocations).AsNoTracking<DepositLocation>().Where<DepositLocation>((System.Linq.Expressions.Expression<Func<DepositLocation, bool>>) (x => x.Id == this.Entity.DepositLocationId)).First<DepositLocation>().DepositId);
        }
      }
    }

    /// <summary>
    /// Backing field for InventorySscc, the scanned SSCC the inventory screen associates with this
    /// model. It raises a change notification on write.
    /// </summary>
    private string? _inventorySscc;

    public string? InventorySscc
    {
      get => this._inventorySscc;
      set
      {
        this._inventorySscc = value;
        this.NotifyPropertyChanged(nameof (InventorySscc));
      }
    }

    /// <summary>
    /// An Id of 0 means the pallet is not stored, which is the case for an SSCC with no match.
    /// </summary>
    public bool IsPalletExisting => !new int?(this.Entity.Id).IsNullOrZero();

    /// <summary>
    /// Set by the caller once the pallet has been scanned in the inventory. InventoryState checks
    /// it second.
    /// </summary>
    public bool HasPalletBeenFound { get; set; }

    /// <summary>
    /// The product code of an existing pallet, queried on each read. It is empty when the pallet is
    /// not stored.
    /// </summary>
    public string InventoryProduct
    {
      get
      {
        if (!this.IsPalletExisting)
          return string.Empty;
        using ErpDatabaseContainer erpDatabaseContainer = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
        erpDatabaseContainer.Configuration.LazyLoadingEnabled = false;
        return ((DbQuery<Database.Product>) erpDatabaseContainer.Products).AsNoTracking<Database.Product>().Where<Database.Product>((System.Linq.Expressions.Expression<Func<Database.Product, bool>>) (x => x.Id == this.Entity.ProductId)).First<Database.Product>().Code;
      }
    }

    /// <summary>
    /// The pallet quantity, or 0 when the pallet is not stored.
    /// </summary>
    public decimal InventoryQuantity
    {
      get
      {
        return !this.IsPalletExisting ? 0M : this.Entity.Quantity;
      }
    }

    /// <summary>
    /// Returns one of six fixed texts that classify the pallet for the inventory at
    /// SituationAtDate. InventoryDepositId and HasPalletBeenFound must already be set, because the
    /// checks read them.
    /// </summary>
    public string InventoryState
    {
      get
      {
        // The checks run in a fixed order and the first match wins, so a deleted pallet is never
        // reported as downloaded.
        if (!this.IsPalletExisting)
          return "Sscc non individuato a sistema";
        // An existing pallet that has not been scanned stops here, before the deleted and
        // downloaded checks.
        if (!this.HasPalletBeenFound)
          return "Sscc non scannerizzato";
        // Deleted pallets are reported before the downloaded check runs.
        if (this.Entity.IsDeleted)
          return "Bancale individuato ma eliminato";
        // Uses SituationAtDate, so the result depends on the date set and may query the database.
        if (this.HasBeenDownloadedAtDate)
          return "Bancale individuato ma scaricato";
        // The deposit is compared only when an inventory deposit is given. A null value at the
        // date means the pallet was loaded after the date, while any other mismatch means it was
        // in a different deposit.
        if (!this.InventoryDepositId.IsNullOrZero())
        {
          // An inventory deposit of zero or null skips the deposit comparison entirely.
          int? inventoryDepositId = this.InventoryDepositId;
          int? depositIdAtDate = this.DepositIdAtDate;
          // The match needs the same value and the same HasValue. A null DepositIdAtDate never
          // matches a set InventoryDepositId.
          if (!(inventoryDepositId.GetValueOrDefault() == depositIdAtDate.GetValueOrDefault() & inventoryDepositId.HasValue == depositIdAtDate.HasValue))
          {
            // DepositIdAtDate is read again, which repeats its queries.
            depositIdAtDate = this.DepositIdAtDate;
            return !depositIdAtDate.HasValue ? "Caricato successivamente" : "Deposito differente";
          }
        }
        // Reading this property sets InventoryStateFlag as a side effect, and it only ever sets it
        // to true, never back to false.
        this.InventoryStateFlag = true;
        return "Bancale giacente";
      }
    }

    private bool _inventoryStateFlag;

    /// <summary>
    /// Turned on by InventoryState when the pallet is in stock, and raises a change notification on
    /// write.
    /// </summary>
    public bool InventoryStateFlag
    {
      get => this._inventoryStateFlag;
      set
      {
        this._inventoryStateFlag = value;
        this.NotifyPropertyChanged(nameof (InventoryStateFlag));
      }
    }

    private bool _hasJustBeenSplitted;

    /// <summary>
    /// A view flag marking a pallet produced by a recent split. It is not stored on the entity.
    /// </summary>
    public bool HasJustBeenSplitted
    {
      get => this._hasJustBeenSplitted;
      set
      {
        this._hasJustBeenSplitted = value;
        this.NotifyPropertyChanged(nameof (HasJustBeenSplitted));
      }
    }

    private bool _isHighlighted;

    /// <summary>
    /// A view-only highlight flag that raises a change notification on each write.
    /// </summary>
    public bool IsHighlighted
    {
      get => this._isHighlighted;
      set
      {
        this._isHighlighted = value;
        this.NotifyPropertyChanged(nameof (IsHighlighted));
      }
    }
  }
}
