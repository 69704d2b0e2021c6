using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Core.ViewModels;

namespace ERP.Core.Models
{
    public partial class BomRoutingMaterialModel : BaseModel<BomRoutingMaterial, IGenericTable<ITableField>>
    {
        public BomRoutingMaterialModel() : base() { }
        public BomRoutingMaterialModel(BomRoutingMaterial entity) : base(entity ?? new BomRoutingMaterial()) { }
        public BomRoutingMaterialModel(int id, ErpDatabaseContainer dbContext) : base(id, dbContext) { }
        public BomRoutingMaterialModel(int id, ErpDatabaseContainer dbContext, List<string> includes) : base(id, dbContext, includes) { }

        /// <summary>
        /// The order customer, production row and sales row the material is exported for, as the
        /// routing hands them on.
        /// </summary>
        public int DrOrderCustomerId { get; set; }

        public int DrProductionOrderRowId { get; set; }

        public int DrSalesOrderRowId { get; set; }

        /// <summary>
        /// The BOM the material's routing serves: the BOM of the routing's first component, as the
        /// cutter and cliche location reports filter and sort by it.
        /// </summary>
        public Bom CutterBom => Entity.BomRouting?.BomComponents.FirstOrDefault()?.Bom;

        public Bom ClicheBom => CutterBom;

        /// <summary>
        /// The cliche of the material: its product, else its stereo product, whichever is of the
        /// cliche product type.
        /// </summary>
        public Product ClicheProduct => Entity.Product?.ProductGroup?.Material?.ProductTypeId == ProductGroupProductTypes.Cliche
            ? Entity.Product
            : Entity.StereoProduct;

        /// <summary>
        /// The last production order row that made the product of the routing's BOM (with its
        /// order); null when none did.
        /// </summary>
        public ProductionOrderRow CutterLastProductionOrderRow => GetLastProductionOrderRow(CutterBom);

        public ProductionOrderRow ClicheLastProductionOrderRow => GetLastProductionOrderRow(ClicheBom);

        private static ProductionOrderRow GetLastProductionOrderRow(Bom bom)
        {
            if (bom == null)
                return null;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.ProductionOrderRows.Include(x => x.Order)
                    .Where(x => !x.IsDeleted && x.ProductId == bom.ProductId)
                    .OrderByDescending(x => x.ProductionDate)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Where the cutter is kept: its product's deposit location (code and description); null
        /// when it has none.
        /// </summary>
        public string CutterDepositLocationName
        {
            get
            {
                DepositLocation location = Entity.Product?.DepositLocation;
                return location == null ? null : $"{location.Code} - {location.Description}";
            }
        }

        private ProductsSearchListViewModel _productsSearchListViewModel;
        private bool _detailsAreVisible;

        /// <summary>
        /// The search the material's product is picked from, created on its current product on first read.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get => _productsSearchListViewModel ?? (_productsSearchListViewModel = new ProductsSearchListViewModel(Entity.ProductId));
            set => _productsSearchListViewModel = value;
        }

        /// <summary>
        /// The machine of the step the material belongs to.
        /// </summary>
        public Machine BomRoutingMachine { get; set; }

        public bool DetailsAreVisible
        {
            get => _detailsAreVisible;
            set
            {
                _detailsAreVisible = value;
                NotifyPropertyChanged(nameof(DetailsAreVisible));
            }
        }

        /// <summary>
        /// The quantity shown in g/m²: the stored quantity times 1000 (0.0025 shows as 2.5).
        /// </summary>
        public decimal Quantity_gm2
        {
            get => Entity.Quantity * 1000;
            set
            {
                Entity.Quantity = value / 1000;
                NotifyPropertyChanged(nameof(Quantity_gm2));
            }
        }

        public string MainUnit => Entity.Product?.MainMeasureUnit?.Code ?? string.Empty;

        public string StereoInkGramsAsString => Entity.Product?.StereoInkGrams?.ToString() ?? string.Empty;

        public string StereoPrintAreaAsString => Entity.Product?.StereoPrintArea?.ToString() ?? string.Empty;

        public static bool IsProcessingMaterial(BomRoutingMaterial bomRoutingMaterial)
        {
            return bomRoutingMaterial != null && bomRoutingMaterial.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
        }

        /// <summary>
        /// A material is a cutter when its product's group material has the Cutter product type;
        /// false for null or a ProductId of 0.
        /// </summary>
        public static bool IsCutterMaterial(BomRoutingMaterial bomRoutingMaterial)
        {
            if (bomRoutingMaterial == null || bomRoutingMaterial.ProductId == 0)
            {
                return false;
            }

            int cutterId = ProductGroupProductTypes.Cutter;
            if (bomRoutingMaterial.Product?.ProductGroup?.Material != null)
            {
                return bomRoutingMaterial.Product.ProductGroup.Material.ProductTypeId == cutterId;
            }

            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                int? productTypeId = dbContext.Products.AsNoTracking().Where(x => x.Id == bomRoutingMaterial.ProductId).Select(x => (int?)x.ProductGroup.Material.ProductTypeId).FirstOrDefault();
                return productTypeId == cutterId;
            }
        }

        /// <summary>
        /// The coverage as a percentage (it is stored as a fraction: 0.25 is 25).
        /// </summary>
        public decimal? GetCoverage()
        {
            return Entity.Coverage * 100;
        }

        /// <summary>
        /// Stores a coverage given as a percentage as a fraction (25 is stored as 0.25).
        /// </summary>
        public void SetCoverage(decimal? coveragePercentage)
        {
            Entity.Coverage = coveragePercentage / 100;
            NotifyPropertyChanged(nameof(Entity.Coverage));
        }

        /// <summary>
        /// The ink laid on in g/m²: the stored quantity (kg/m², as the machine's ink quantity) times 1000.
        /// </summary>
        public decimal GetGrammageQuantity()
        {
            return Entity.Quantity * 1000;
        }

        /// <summary>
        /// The ink laid on: the machine's ink quantity (g/m² at full coverage) times the coverage.
        /// </summary>
        public void SetGrammageQuantity(decimal machineInkQuantity)
        {
            Entity.Quantity = machineInkQuantity * (Entity.Coverage ?? 0);
            NotifyPropertyChanged(nameof(Entity.Quantity));
        }
    }
}
