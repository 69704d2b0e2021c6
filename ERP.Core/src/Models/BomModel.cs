using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of a bill of materials (a box, sheet, bag or group of a multi-BOM): its header, its
    /// detail (qualities, sheet, tool, piece and box sizes, areas, CONAI weight, status), the
    /// finished product it describes, its routings and its scores. A new BOM gets an empty detail
    /// and a new product, saved with it.
    /// </summary>
    public partial class BomModel : BaseModel<Bom, IGenericTable<ITableField>>
    {
        #region Includes and settings

        /// <summary>
        /// The paths lists and reports load with a BOM.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>
        {
            "BomDetail",
            "BomDetail.ProductionQuality",
            "BomDetail.RequestQuality",
            "BomDetail.FefcoBox",
            "Product",
            "Product.ProductGroup",
            "Customer",
            "BomComponents.BomRouting",
        };

        /// <summary>
        /// The paths the edit screens load with a BOM: the list ones plus routings with their
        /// machines and materials, scores, BCT values and the product's references and alarms.
        /// </summary>
        public static List<string> DefaultEditIncludes => DefaultIncludes.Concat(new List<string>
        {
            "BomDetail.ProductionQuality.FluteDefinition",
            "BomDetail.Destination",
            "BomComponents.BomRouting.Machine",
            "BomComponents.BomRouting.BomRoutingMaterials.Product.ProductGroup.Material",
            "BomScoreTypes",
            "BomDetailBctValues",
            "BomRawMaterialRestrictions",
            "Product.ProductCustomerReferences",
            "Product.ProductDepositAlarmStocks",
        }).ToList();

        /// <summary>
        /// Whether width and length keys swap places on the sizes the screens show (setting).
        /// </summary>
        public static bool ShouldSwitchWidthLengthKeys => AppSettings.GetValue<bool>("ManufacturingInformations.ShouldSwitchWidthLengthKeys");

        /// <summary>
        /// Whether areas per unit are read gross (sheet area per piece) instead of net (setting).
        /// </summary>
        public static bool ShouldUseGrossM2Unit => AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUseGrossM2Unit");

        /// <summary>
        /// The code of the product group new finished goods of a BOM go in (setting).
        /// </summary>
        public static string DefaultBomFinishedGoodProductGroupCode => AppSettings.GetValue<string>("Boms.DefaultBomFinishedGoodProductGroupCode");

        /// <summary>
        /// The id of the group named by <see cref="DefaultBomFinishedGoodProductGroupCode"/>; null
        /// when the setting is empty or names no live group.
        /// </summary>
        public static int? DefaultBomFinishedGoodProductGroupId
        {
            get
            {
                string code = DefaultBomFinishedGoodProductGroupCode;
                if (string.IsNullOrEmpty(code))
                    return null;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Code == code).Select(x => (int?)x.Id).FirstOrDefault();
                }
            }
        }

        #endregion

        #region Constructors

        public BomModel() : this(new Bom())
        {
        }

        /// <summary>
        /// A BOM without detail gets an empty one, and a new BOM without product a new product, so
        /// the sizes and descriptions can be set right away.
        /// </summary>
        public BomModel(Bom entity) : base(entity ?? new Bom())
        {
        }

        public BomModel(int bomId, ErpDatabaseContainer dbContext) : base(bomId, dbContext)
        {
        }

        public BomModel(int bomId, ErpDatabaseContainer dbContext, List<string> props) : base(bomId, dbContext, props)
        {
        }

        public override void InitializeModel()
        {
            if (Entity == null)
                return;
            if (Entity.BomDetail == null)
                Entity.BomDetail = new BomDetail { Bom = Entity };
            if (Entity.Product == null && Entity.ProductId.IsNullOrZero())
                Entity.Product = new Product();
            if (Entity.IsNew && Entity.VersionDate == default)
                Entity.VersionDate = DateTime.Now;
        }

        /// <summary>
        /// Clears what was read for the previous entity, so a reloaded BOM is read afresh.
        /// </summary>
        public void _initModel()
        {
            InitializeModel();
            _bomDetailModel = null;
            _bomRoutingModels = null;
            _attachmentModels = null;
            _ordersRecapModels = null;
            _estimatesRecapItems = null;
            _customer = null;
            LastBomRoutingDynamic = null;
            LastBomRoutingModel = null;
            _initQualityProperties();
        }

        /// <summary>
        /// Reads the qualities the detail names again, so their grammage and thickness follow a
        /// quality change.
        /// </summary>
        public void _initQualityProperties()
        {
            _productionQuality = null;
            _requestQuality = null;
            NotifyPropertyChanged(nameof(ProductionQuality));
            NotifyPropertyChanged(nameof(RequestQuality));
            NotifyPropertyChanged(nameof(ProductionQualityTotalGrammage));
            NotifyPropertyChanged(nameof(QualityThickness));
        }

        #endregion

        #region Header

        public BomDetail BomDetail => Entity.BomDetail;

        private BomDetailModel _bomDetailModel;

        /// <summary>
        /// The model of the detail, kept for the life of this model so the screens' flags on it
        /// (enabled sizes, FEFCO recalculation) persist.
        /// </summary>
        public BomDetailModel BomDetailModel
        {
            get
            {
                if (_bomDetailModel == null || _bomDetailModel.Entity != Entity.BomDetail)
                    _bomDetailModel = new BomDetailModel(Entity.BomDetail);
                return _bomDetailModel;
            }
        }

        /// <summary>
        /// The customer id, 0 for none.
        /// </summary>
        public int CustomerId
        {
            get => Entity.CustomerId ?? 0;
            set
            {
                Entity.CustomerId = value == 0 ? null : value;
                _customer = null;
                NotifyPropertyChanged(nameof(CustomerId));
                NotifyPropertyChanged(nameof(Customer));
            }
        }

        private Customer _customer;

        /// <summary>
        /// The BOM's customer: the loaded one, else read by its id; null for none.
        /// </summary>
        public Customer Customer
        {
            get
            {
                if (Entity.CustomerId.IsNullOrZero())
                    return null;
                if (Entity.Customer != null && Entity.Customer.Id == Entity.CustomerId)
                    return Entity.Customer;
                if (_customer == null || _customer.Id != Entity.CustomerId)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _customer = dbContext.Customers.AsNoTracking().FirstOrDefault(x => x.Id == Entity.CustomerId);
                    }
                }
                return _customer;
            }
        }

        /// <summary>
        /// The customer's code and name, for exports.
        /// </summary>
        public string ExportCustomerFullName => Customer == null ? string.Empty : $"{Customer.Code} - {Customer.Name1}".Trim(' ', '-');

        /// <summary>
        /// The purchase supplier of the sheets, null for none.
        /// </summary>
        public int? PurchaseSupplierId
        {
            get => Entity.PurchaseSupplierId == 0 ? null : Entity.PurchaseSupplierId;
            set
            {
                Entity.PurchaseSupplierId = value ?? 0;
                NotifyPropertyChanged(nameof(PurchaseSupplierId));
            }
        }

        public bool IsGeneric
        {
            get => Entity.IsGeneric;
            set
            {
                Entity.IsGeneric = value;
                NotifyPropertyChanged(nameof(IsGeneric));
            }
        }

        /// <summary>
        /// The delivery destination the BOM's palletization follows, null for none.
        /// </summary>
        public int? DestinationId
        {
            get => Entity.BomDetail?.DestinationId;
            set
            {
                Entity.BomDetail.DestinationId = value.IsNullOrZero() ? null : value;
                NotifyPropertyChanged(nameof(DestinationId));
            }
        }

        public int BomStatusId
        {
            get => Entity.BomDetail?.BomStatusId ?? 0;
            set
            {
                Entity.BomDetail.BomStatusId = value;
                NotifyPropertyChanged(nameof(BomStatusId));
                NotifyPropertyChanged(nameof(BomStatusEntity));
            }
        }

        /// <summary>
        /// The status row of the BOM, read by its id; null for none.
        /// </summary>
        public BomStatus BomStatusEntity
        {
            get
            {
                if (BomStatusId == 0)
                    return null;
                if (Entity.BomDetail.BomStatus != null && Entity.BomDetail.BomStatus.Id == BomStatusId)
                    return Entity.BomDetail.BomStatus;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.BomStatus.AsNoTracking().FirstOrDefault(x => x.Id == BomStatusId);
                }
            }
        }

        public int? ProductCategoryId
        {
            get => Entity.BomDetail?.ProductCategoryId;
            set
            {
                Entity.BomDetail.ProductCategoryId = value;
                if (Entity.Product != null)
                    Entity.Product.ProductCategoryId = value;
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        public int? FefcoBoxId
        {
            get => Entity.BomDetail?.FefcoBoxId;
            set
            {
                Entity.BomDetail.FefcoBoxId = value;
                Entity.BomDetail.FefcoBox = null;
                NotifyPropertyChanged(nameof(FefcoBoxId));
                NotifyPropertyChanged(nameof(FefcoBox));
            }
        }

        /// <summary>
        /// The FEFCO style of the box, read by its id; null for none.
        /// </summary>
        public FefcoBox FefcoBox
        {
            get
            {
                int? id = Entity.BomDetail?.FefcoBoxId;
                if (id.IsNullOrZero())
                    return null;
                if (Entity.BomDetail.FefcoBox != null && Entity.BomDetail.FefcoBox.Id == id)
                    return Entity.BomDetail.FefcoBox;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.FefcoBoxes.AsNoTracking().FirstOrDefault(x => x.Id == id);
                }
            }
        }

        /// <summary>
        /// Set when a FEFCO expression changed the sizes, so the routings are recalculated.
        /// </summary>
        public bool IsFefcoBoxForcingRecalc { get; set; }

        /// <summary>
        /// A score moved by the user (its position changed) forces the FEFCO recalculation.
        /// </summary>
        public void SetIsFefcoBoxForcingRecalc(int oldVisualValue, int newVisualValue)
        {
            if (oldVisualValue != newVisualValue)
                IsFefcoBoxForcingRecalc = true;
        }

        /// <summary>
        /// The flute definition a FEFCO expression was last evaluated for; null to evaluate again.
        /// </summary>
        public FluteDefinition FefcoExpressionFluteDefinition { get; set; }

        /// <summary>
        /// The prototype type the BOM is being designed as (prototype screens).
        /// </summary>
        public PrototypeType PrototypeType { get; set; }

        /// <summary>
        /// Marks the BOM as picked in the bulk edit list.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// Supplies the roll heights a bag BOM may be cut from (set by the bag screen).
        /// </summary>
        public Func<List<int>> GetRollHeights { get; set; }

        /// <summary>
        /// The code as a number (codes are numeric where a counter makes them), 0 otherwise.
        /// </summary>
        public int IntegerBomCode => int.TryParse(Entity.Code, out int code) ? code : 0;

        /// <summary>
        /// The BCT (box compression) last calculated for the BOM.
        /// </summary>
        public decimal? CalculatedBCT { get; set; }

        #endregion

        #region Product

        /// <summary>
        /// The finished product of the BOM; a new one for a new BOM.
        /// </summary>
        public Product Product
        {
            get
            {
                if (Entity.Product != null || Entity.ProductId.IsNullOrZero())
                    return Entity.Product;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Products.Include(x => x.ProductGroup).AsNoTracking().FirstOrDefault(x => x.Id == Entity.ProductId);
                }
            }
        }

        public string Description1
        {
            get => Entity.Product?.Description1;
            set => SetProductText(p => p.Description1 = value, nameof(Description1));
        }

        public string Description2
        {
            get => Entity.Product?.Description2;
            set => SetProductText(p => p.Description2 = value, nameof(Description2));
        }

        public string Description3
        {
            get => Entity.Product?.Description3;
            set => SetProductText(p => p.Description3 = value, nameof(Description3));
        }

        /// <summary>
        /// The external code of the finished product.
        /// </summary>
        public string ProductExternalCode
        {
            get => Entity.Product?.ExternalCode;
            set => SetProductText(p => p.ExternalCode = value, nameof(ProductExternalCode));
        }

        private void SetProductText(Action<Product> set, string propertyName)
        {
            if (Entity.Product == null)
                Entity.Product = new Product();
            set(Entity.Product);
            NotifyPropertyChanged(propertyName);
        }

        /// <summary>
        /// The customer's reference of the product: the first live reference of the BOM's
        /// customer, else the first live reference.
        /// </summary>
        public string CustomerReference
        {
            get
            {
                var references = Entity.Product?.ProductCustomerReferences?.Where(x => !x.IsDeleted).ToList();
                if (references == null || !references.Any())
                    return null;
                return (references.FirstOrDefault(x => x.CustomerId == Entity.CustomerId) ?? references.First()).Reference;
            }
            set
            {
                // Setting it writes the reference of the BOM's customer, adding it when the
                // product has none for that customer.
                if (Entity.Product == null || Entity.CustomerId.IsNullOrZero())
                    return;
                var reference = Entity.Product.ProductCustomerReferences.FirstOrDefault(x => !x.IsDeleted && x.CustomerId == Entity.CustomerId);
                if (reference == null)
                {
                    reference = new ProductCustomerReference { CustomerId = Entity.CustomerId.Value, Product = Entity.Product };
                    Entity.Product.ProductCustomerReferences.Add(reference);
                }
                reference.Reference = value;
                NotifyPropertyChanged(nameof(CustomerReference));
            }
        }

        public string FirstCustomerReference => CustomerReference;

        /// <summary>
        /// The customer references the BOM screens edit, one view model per reference.
        /// </summary>
        public ObservableCollection<ViewModels.ProductCustomerReferenceComponent> ProductCustomerReferenceComponents { get; set; } =
            new ObservableCollection<ViewModels.ProductCustomerReferenceComponent>();

        /// <summary>
        /// The stock alarms of the finished product per deposit.
        /// </summary>
        public ObservableCollection<ProductDepositAlarmStock> ProductDepositAlarmStocks
        {
            get
            {
                if (Entity.Product == null)
                    Entity.Product = new Product();
                return Entity.Product.ProductDepositAlarmStocks;
            }
        }

        #endregion

        #region Qualities

        private Quality _productionQuality;
        private Quality _requestQuality;

        /// <summary>
        /// The board quality produced, 0 for none.
        /// </summary>
        public int ProductionQualityId
        {
            get => Entity.BomDetail?.ProductionQualityId ?? 0;
            set
            {
                Entity.BomDetail.ProductionQualityId = value;
                _productionQuality = null;
                NotifyPropertyChanged(nameof(ProductionQualityId));
                NotifyPropertyChanged(nameof(ProductionQuality));
                NotifyPropertyChanged(nameof(ProductionQualityTotalGrammage));
                NotifyPropertyChanged(nameof(QualityThickness));
            }
        }

        /// <summary>
        /// The board quality the customer asked for, 0 for none.
        /// </summary>
        public int RequestQualityId
        {
            get => Entity.BomDetail?.RequestQualityId ?? 0;
            set
            {
                Entity.BomDetail.RequestQualityId = value == 0 ? null : value;
                _requestQuality = null;
                NotifyPropertyChanged(nameof(RequestQualityId));
                NotifyPropertyChanged(nameof(RequestQuality));
            }
        }

        public Quality ProductionQuality => _productionQuality ??= ReadQuality(ProductionQualityId, Entity.BomDetail?.ProductionQuality);

        /// <summary>
        /// The production quality read for the screens (the same as <see cref="ProductionQuality"/>).
        /// </summary>
        public Quality ProductionQualityAsync => ProductionQuality;

        public Quality RequestQuality => _requestQuality ??= ReadQuality(RequestQualityId, Entity.BomDetail?.RequestQuality);

        private static Quality ReadQuality(int qualityId, Quality loaded)
        {
            if (qualityId == 0)
                return null;
            if (loaded != null && loaded.Id == qualityId)
                return loaded;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Qualities.Include(x => x.FluteDefinition).AsNoTracking().FirstOrDefault(x => x.Id == qualityId);
            }
        }

        /// <summary>
        /// The grammage (g/m²) of the production quality: the sum of its papers.
        /// </summary>
        public decimal ProductionQualityTotalGrammage => ProductionQualityId == 0 ? 0 : QualityModel.GetGrammage(ProductionQualityId, null);

        /// <summary>
        /// The board thickness (mm) of the production quality, 0 when unknown.
        /// </summary>
        public decimal QualityThickness => ProductionQualityId == 0 ? 0 : QualityModel.GetThickness(ProductionQualityId) ?? 0;

        /// <summary>
        /// The flute code of the production quality (its flute definition's external code).
        /// </summary>
        public string FluteType => ProductionQuality?.FluteDefinition?.ExternalCode ?? string.Empty;

        /// <summary>
        /// Refreshes the request quality after the production quality changed: a quality that
        /// names its production quality points at it; without a request quality the production one
        /// stands for it.
        /// </summary>
        public void UpdateRequestQuality()
        {
            if (RequestQualityId == 0 && ProductionQualityId != 0)
                RequestQualityId = ProductionQualityId;
            _initQualityProperties();
        }

        #endregion
    }
}
