using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.Models
{
    /// <summary>
    /// Sizes, areas, scores, routings and palletization of a BOM. Sizes are millimetres, areas
    /// square metres, weights grams.
    /// </summary>
    public partial class BomModel
    {
        #region Sheet, tool and piece sizes

        public int SheetWidth
        {
            get => Entity.BomDetail?.SheetWidth ?? 0;
            set => SetSize(d => d.SheetWidth = value, nameof(SheetWidth));
        }

        public int SheetLength
        {
            get => Entity.BomDetail?.SheetLength ?? 0;
            set => SetSize(d => d.SheetLength = value, nameof(SheetLength));
        }

        /// <summary>
        /// The sheet length to work with: the stored one, else (sheets sold by the roll) the
        /// sales roll size.
        /// </summary>
        public int ParsedSheetLength => SheetLength != 0 ? SheetLength : Entity.BomDetail?.SalesRollSize ?? 0;

        public int ToolWidth
        {
            get => Entity.BomDetail?.ToolWidth ?? 0;
            set => SetSize(d => d.ToolWidth = value, nameof(ToolWidth));
        }

        public int ToolLength
        {
            get => Entity.BomDetail?.ToolLength ?? 0;
            set => SetSize(d => d.ToolLength = value, nameof(ToolLength));
        }

        public int PieceWidth
        {
            get => Entity.BomDetail?.PieceWidth ?? 0;
            set => SetSize(d => d.PieceWidth = value, nameof(PieceWidth));
        }

        public int PieceLength
        {
            get => Entity.BomDetail?.PieceLength ?? 0;
            set => SetSize(d => d.PieceLength = value, nameof(PieceLength));
        }

        /// <summary>
        /// The trim between sheet and tool across the width, kept when the tool width changes.
        /// </summary>
        public int SheetToolWidthDifference => SheetWidth - ToolWidth;

        /// <summary>
        /// The trim between sheet and tool along the length, kept when the tool length changes.
        /// </summary>
        public int SheetToolLengthDifference => SheetLength - ToolLength;

        /// <summary>
        /// The larger of sheet width and length.
        /// </summary>
        public int MaxDimension => Math.Max(SheetWidth, SheetLength);

        /// <summary>
        /// Sheet sizes may be edited unless a tool on the routings fixes them.
        /// </summary>
        public bool? CanEditSheetDimensions => !AllTools.Any(x => x.SheetGrossSize1.HasValue && x.SheetGrossSize2.HasValue);

        /// <summary>
        /// Piece sizes may be edited unless a tool on the routings fixes them.
        /// </summary>
        public bool? CanEditPieceDimensions => !AllTools.Any(x => x.PieceSize1.HasValue && x.PieceSize2.HasValue);

        public string SheetDimensions => Dimensions(SheetWidth, SheetLength);

        public string PieceDimensions => Dimensions(PieceWidth, PieceLength);

        private void SetSize(Action<BomDetail> set, string propertyName)
        {
            set(Entity.BomDetail);
            UpdateAreas();
            NotifyPropertyChanged(propertyName);
        }

        private static string Dimensions(params int[] sizes) =>
            string.Join(" x ", sizes.Where(x => x != 0).Select(x => x.ToString()));

        #endregion

        #region Box sizes

        public string BoxWidth => Size(Entity.BomDetail?.BoxWidth);

        public string BoxLength => Size(Entity.BomDetail?.BoxLength);

        public string BoxHeight => Size(Entity.BomDetail?.BoxHeight);

        public string BoxInternalWidth => Size(Entity.BomDetail?.BoxInternalWidth);

        public string BoxInternalLength => Size(Entity.BomDetail?.BoxInternalLength);

        public string BoxInternalHeight => Size(Entity.BomDetail?.BoxInternalHeight);

        /// <summary>
        /// The outer box sizes, "width x length x height", unset sizes left out.
        /// </summary>
        public string PrintableBoxDimensions => Dimensions(Entity.BomDetail?.BoxWidth ?? 0, Entity.BomDetail?.BoxLength ?? 0, Entity.BomDetail?.BoxHeight ?? 0);

        /// <summary>
        /// The inner box sizes, "width x length x height", unset sizes left out.
        /// </summary>
        public string PrintableBoxInternalDimensions => Dimensions(Entity.BomDetail?.BoxInternalWidth ?? 0, Entity.BomDetail?.BoxInternalLength ?? 0, Entity.BomDetail?.BoxInternalHeight ?? 0);

        public int BomDetailBoxWidth
        {
            get => Entity.BomDetail.BoxWidth;
            set => SetBoxSize(d => d.BoxWidth = value, nameof(BoxWidth));
        }

        public int BomDetailBoxLength
        {
            get => Entity.BomDetail.BoxLength;
            set => SetBoxSize(d => d.BoxLength = value, nameof(BoxLength));
        }

        public int BomDetailBoxHeight
        {
            get => Entity.BomDetail.BoxHeight;
            set => SetBoxSize(d => d.BoxHeight = value, nameof(BoxHeight));
        }

        public int BomDetailBoxInternalWidth
        {
            get => Entity.BomDetail.BoxInternalWidth;
            set => SetBoxSize(d => d.BoxInternalWidth = value, nameof(BoxInternalWidth));
        }

        public int BomDetailBoxInternalLength
        {
            get => Entity.BomDetail.BoxInternalLength;
            set => SetBoxSize(d => d.BoxInternalLength = value, nameof(BoxInternalLength));
        }

        public int BomDetailBoxInternalHeight
        {
            get => Entity.BomDetail.BoxInternalHeight;
            set => SetBoxSize(d => d.BoxInternalHeight = value, nameof(BoxInternalHeight));
        }

        private void SetBoxSize(Action<BomDetail> set, string propertyName)
        {
            set(Entity.BomDetail);
            NotifyPropertyChanged(propertyName);
            NotifyPropertyChanged(nameof(PrintableBoxDimensions));
            NotifyPropertyChanged(nameof(PrintableBoxInternalDimensions));
        }

        private static string Size(int? size) => size.IsNullOrZero() ? null : size.ToString();

        #endregion

        #region Areas and weights

        /// <summary>
        /// Sheet area (m²): width by length.
        /// </summary>
        public decimal M2Sheet => Entity.BomDetail?.M2Sheet ?? 0;

        /// <summary>
        /// Net area of one finished unit (m²).
        /// </summary>
        public decimal M2Unit => Entity.BomDetail?.M2Unit ?? 0;

        /// <summary>
        /// The unit area to work with: net, or gross where the setting says so.
        /// </summary>
        public decimal ParsedM2Unit => ShouldUseGrossM2Unit && (Entity.BomDetail?.GrossM2Unit ?? 0) != 0 ? Entity.BomDetail.GrossM2Unit : M2Unit;

        /// <summary>
        /// The area the CONAI weight is taken on (m²); 0 to use the unit area.
        /// </summary>
        public decimal M2Conai
        {
            get => Entity.BomDetail?.M2Conai ?? 0;
            set
            {
                Entity.BomDetail.M2Conai = value;
                NotifyPropertyChanged(nameof(M2Conai));
            }
        }

        /// <summary>
        /// CONAI (packaging levy) weight of one unit (g).
        /// </summary>
        public decimal ConaiWeight
        {
            get => Entity.BomDetail?.ConaiWeight ?? 0;
            set
            {
                Entity.BomDetail.ConaiWeight = value;
                NotifyPropertyChanged(nameof(ConaiWeight));
                NotifyPropertyChanged(nameof(HighLightInfoWeight));
            }
        }

        /// <summary>
        /// Whether the stored CONAI weight differs from the one the sizes and quality give now.
        /// </summary>
        public bool HighLightInfoWeight
        {
            get
            {
                decimal calculated = Math.Round(GetConaiWeight(), AppSettings.GetValue<int>("ManufacturingInformations.ConaiWeightDecimalsNumber"));
                return calculated != 0 && calculated != ConaiWeight;
            }
        }

        /// <summary>
        /// CONAI weight of one unit (g): the CONAI area (else the unit area) by the production
        /// quality's grammage, plus the materials of the routings that add to it.
        /// </summary>
        public decimal GetConaiWeight()
        {
            decimal area = M2Conai != 0 ? M2Conai : M2Unit;
            return area * ProductionQualityTotalGrammage + GetBomRoutingMaterialsWeight();
        }

        /// <summary>
        /// Weight (g) per unit of the routings' materials marked to add to the CONAI weight: the
        /// material quantity by its product's CONAI weight.
        /// </summary>
        public decimal GetBomRoutingMaterialsWeight()
        {
            var materials = Entity.BomComponents
                .Where(x => !x.IsDeleted && x.BomRouting != null)
                .SelectMany(x => x.BomRouting.BomRoutingMaterials)
                .Where(x => !x.IsDeleted && x.ShouldIncreaseConaiWeight)
                .ToList();
            if (!materials.Any())
                return 0;
            var productIds = materials.Select(x => x.ProductId).Distinct().ToList();
            Dictionary<int, decimal> weights;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                weights = dbContext.Products.Where(x => productIds.Contains(x.Id)).ToList()
                    .ToDictionary(x => x.Id, x => x.ConaiWeight ?? 0);
            }
            return materials.Sum(x => x.Quantity * (weights.TryGetValue(x.ProductId, out decimal weight) ? weight : 0));
        }

        /// <summary>
        /// Stores the CONAI weight the sizes, quality and materials give.
        /// </summary>
        public void UpdateBomConai()
        {
            ConaiWeight = Math.Round(GetConaiWeight(), AppSettings.GetValue<int>("ManufacturingInformations.ConaiWeightDecimalsNumber"));
        }

        /// <summary>
        /// Recalculates the stored areas from the sizes and the pieces per sheet: sheet and tool
        /// area, net area per unit (tool area, else sheet area, by pieces) and gross area per unit.
        /// </summary>
        public void UpdateAreas()
        {
            var detail = Entity.BomDetail;
            if (detail == null)
                return;
            detail.M2Sheet = Area(detail.SheetWidth, detail.SheetLength);
            detail.M2Tool = Area(detail.ToolWidth, detail.ToolLength);
            decimal numberOut = BomNumberOutDynamic;
            detail.M2Unit = Math.Round((detail.M2Tool != 0 ? detail.M2Tool : detail.M2Sheet) / numberOut, 6);
            SetGrossM2Unit();
            NotifyPropertyChanged(nameof(M2Sheet));
            NotifyPropertyChanged(nameof(M2Unit));
            NotifyPropertyChanged(nameof(MaxDimension));
        }

        /// <summary>
        /// Gross area of one unit: the sheet area shared by the pieces cut from a sheet.
        /// </summary>
        public void SetGrossM2Unit()
        {
            if (Entity.BomDetail == null)
                return;
            Entity.BomDetail.GrossM2Unit = Math.Round(Area(SheetWidth, SheetLength) / BomNumberOutDynamic, 6);
        }

        /// <summary>
        /// Area (m²) of a rectangle given in millimetres.
        /// </summary>
        public static decimal Area(int width, int length) => (decimal)width * length / 1000000m;

        /// <summary>
        /// The area of one unit of the BOM (m²): gross or net as the setting says.
        /// </summary>
        public static decimal GetM2UnitFromBom(Bom bom)
        {
            var detail = bom?.BomDetail;
            if (detail == null)
                return 0;
            return ShouldUseGrossM2Unit && detail.GrossM2Unit != 0 ? detail.GrossM2Unit : detail.M2Unit;
        }

        public static decimal GetM2UnitFromBom(int bomId, ErpDatabaseContainer dbContext = null) =>
            WithContext(dbContext, context => GetM2UnitFromBom(context.Boms.Include(x => x.BomDetail).AsNoTracking().FirstOrDefault(x => x.Id == bomId)));

        /// <summary>
        /// The area of one unit of a product (m²): from its live BOM, else its own sizes (width by
        /// length, millimetres); 0 when neither is known.
        /// </summary>
        public static decimal GetM2UnitFromProduct(int? productId, ErpDatabaseContainer dbContext = null)
        {
            if (productId.IsNullOrZero())
                return 0;
            return WithContext(dbContext, context =>
            {
                var bom = context.Boms.Include(x => x.BomDetail).AsNoTracking().FirstOrDefault(x => x.ProductId == productId && !x.IsDeleted);
                if (bom != null)
                    return GetM2UnitFromBom(bom);
                var product = context.Products.AsNoTracking().FirstOrDefault(x => x.Id == productId);
                if (product == null)
                    return 0;
                return (product.Dimension1 ?? 0) * (product.Dimension2 ?? 0) / 1000000m;
            });
        }

        private static T WithContext<T>(ErpDatabaseContainer dbContext, Func<ErpDatabaseContainer, T> action)
        {
            if (dbContext != null)
                return action(dbContext);
            using (var context = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return action(context);
            }
        }

        #endregion

        #region Scores

        private List<BomScoreType> Scores(int orientationId) =>
            Entity.BomScoreTypes.Where(x => !x.IsDeleted && x.OrientationId == orientationId).OrderBy(x => x.Sequence).ToList();

        /// <summary>
        /// The scores across the sheet (along its length).
        /// </summary>
        public List<BomScoreType> HorizontalScores => Scores(BomScoreTypeModel.HorizontalOrientationId);

        /// <summary>
        /// The scores along the sheet (across its width), the corrugator's scores.
        /// </summary>
        public List<BomScoreType> VerticalScores => Scores(BomScoreTypeModel.VerticalOrientationId);

        public string VerticalScoresString => GetScoresString(this, true);

        /// <summary>
        /// The scores of one orientation as "value+code" joined by "-", e.g. "30-200A-30"; codes of
        /// default score types are left out.
        /// </summary>
        public static string GetScoresString(BomModel bomModel, bool vertical)
        {
            var scores = vertical ? bomModel.VerticalScores : bomModel.HorizontalScores;
            if (!scores.Any())
                return string.Empty;
            var scoreTypeIds = scores.Where(x => x.ScoreTypeId.HasValue).Select(x => x.ScoreTypeId.Value).Distinct().ToList();
            Dictionary<int, string> codes;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                codes = dbContext.ScoreTypes.Where(x => scoreTypeIds.Contains(x.Id) && !x.IsDefault).ToDictionary(x => x.Id, x => x.Code);
            }
            return string.Join("-", scores.Select(x => $"{x.Value}{(x.ScoreTypeId.HasValue && codes.TryGetValue(x.ScoreTypeId.Value, out string code) ? code : string.Empty)}"));
        }

        /// <summary>
        /// The sum of the corrugator (vertical) scores, 0 when there are none; it equals the sheet
        /// width when the scores cover the sheet.
        /// </summary>
        public int CorrugatorScoresTotal => VerticalScores.Sum(x => x.Value);

        /// <summary>
        /// The corrugator scores' sum read from the stored scores of the BOM.
        /// </summary>
        public int CorrugatorScoresTotalAsync
        {
            get
            {
                if (Entity.IsNew)
                    return CorrugatorScoresTotal;
                int verticalId = BomScoreTypeModel.VerticalOrientationId;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Boms.Where(x => x.Id == Entity.Id).SelectMany(x => x.BomScoreTypes)
                        .Where(x => !x.IsDeleted && x.OrientationId == verticalId)
                        .Select(x => (int?)x.Value).Sum() ?? 0;
                }
            }
        }

        #endregion

        #region Routings

        private List<BomRoutingModel> _bomRoutingModels;

        /// <summary>
        /// The BOM's live routings in sequence.
        /// </summary>
        public List<BomRoutingModel> BomRoutingModels =>
            _bomRoutingModels ??= RoutingsInSequence().Select(x => new BomRoutingModel(x)).ToList();

        /// <summary>
        /// The routings as the edit grid holds them now (read afresh each time).
        /// </summary>
        public List<BomRoutingModel> BomRoutingModelsInGrid => RoutingsInSequence().Select(x => new BomRoutingModel(x)).ToList();

        private IEnumerable<BomRouting> RoutingsInSequence() =>
            Entity.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null && !x.BomRouting.IsDeleted)
                .Select(x => x.BomRouting).OrderBy(x => x.Sequence);

        /// <summary>
        /// The last routing of the BOM as it was when <see cref="UpdateLastBomRouting"/> last ran.
        /// </summary>
        public BomRouting LastBomRoutingDynamic { get; private set; }

        public BomRoutingModel LastBomRoutingModel { get; private set; }

        /// <summary>
        /// Takes the last routing of the components the BOM holds now.
        /// </summary>
        public void UpdateLastBomRouting()
        {
            LastBomRoutingDynamic = RoutingsInSequence().LastOrDefault();
            LastBomRoutingModel = LastBomRoutingDynamic == null ? null : new BomRoutingModel(LastBomRoutingDynamic);
            _bomRoutingModels = null;
            NotifyPropertyChanged(nameof(ShowLastBomRoutingPalletizationAlert));
        }

        private BomRouting LastRouting => LastBomRoutingDynamic ?? RoutingsInSequence().LastOrDefault();

        /// <summary>
        /// Pieces per sheet: the product of the routings' outputs per input (1 without routings).
        /// </summary>
        public decimal BomNumberOut
        {
            get
            {
                decimal result = 1;
                foreach (var routing in RoutingsInSequence())
                {
                    if (routing.NumberIn != 0 && routing.NumberOut != 0)
                        result = result * routing.NumberOut / routing.NumberIn;
                }
                return result == 0 ? 1 : result;
            }
        }

        /// <summary>
        /// Pieces per sheet of the routings as edited now (never 0).
        /// </summary>
        public decimal BomNumberOutDynamic => BomNumberOut;

        /// <summary>
        /// The codes of the routings' machines, in sequence, joined by ", ".
        /// </summary>
        public string MachineCodes => string.Join(", ", RoutingsInSequence().Select(x => MachineCode(x.MachineId)).Where(x => !string.IsNullOrEmpty(x)));

        /// <summary>
        /// The machines' codes each with the routing's outputs per input, e.g. "FLX01 (1/2)".
        /// </summary>
        public string MachineCodesWithYield => string.Join(", ", RoutingsInSequence().Select(x => $"{MachineCode(x.MachineId)} ({x.NumberIn}/{x.NumberOut})"));

        private string MachineCode(int machineId)
        {
            var loaded = RoutingsInSequence().Select(x => x.Machine).FirstOrDefault(x => x != null && x.Id == machineId);
            if (loaded != null)
                return loaded.Code;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Machines.Where(x => x.Id == machineId).Select(x => x.Code).FirstOrDefault();
            }
        }

        private List<BomRoutingMaterial> LiveMaterials() =>
            RoutingsInSequence().SelectMany(x => x.BomRoutingMaterials).Where(x => !x.IsDeleted).ToList();

        private int CountMaterials(int productTypeId)
        {
            int processing = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");
            var productIds = LiveMaterials().Where(x => x.TypeId == processing).Select(x => x.ProductId).ToList();
            if (!productIds.Any())
                return 0;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var ofType = dbContext.Products.Where(x => productIds.Contains(x.Id) && x.ProductGroup.Material.ProductTypeId == productTypeId).Select(x => x.Id).ToList();
                return productIds.Count(x => ofType.Contains(x));
            }
        }

        /// <summary>
        /// Colours printed: processing materials whose product is a colour.
        /// </summary>
        public int BomColorsNumber => CountMaterials(ProductGroupProductTypes.Color);

        /// <summary>
        /// Special colours printed: processing materials whose product is a special colour.
        /// </summary>
        public int BomSpecialColorsNumber => CountMaterials(AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:SpecialColor"));

        /// <summary>
        /// Paints: processing materials whose product is a paint.
        /// </summary>
        public int BomPaintsNumber => CountMaterials(ProductGroupProductTypes.Paint);

        /// <summary>
        /// Share of the piece covered by ink (the detail's ink coverage); setting it also sets the
        /// inked area from the unit area, as a plate's definition does.
        /// </summary>
        public decimal InkCoverage
        {
            get => Entity.BomDetail?.InkCoverage ?? 0;
            set
            {
                Entity.BomDetail.InkCoverage = value;
                Entity.BomDetail.M2Ink = M2Unit / 100 * value;
                NotifyPropertyChanged(nameof(InkCoverage));
                NotifyPropertyChanged(nameof(M2Ink));
            }
        }

        /// <summary>
        /// Share of the piece covered by paint: the detail's when set, else the largest coverage of
        /// the routings' paints; setting it also sets the painted area.
        /// </summary>
        public decimal PaintCoverage
        {
            get => Entity.BomDetail?.PaintCoverage ?? LiveMaterials().Where(x => x.MaterialTypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:Paint"))
                .Select(x => x.Coverage ?? 0).DefaultIfEmpty(0).Max();
            set
            {
                Entity.BomDetail.PaintCoverage = value;
                Entity.BomDetail.M2Paint = M2Unit / 100 * value;
                NotifyPropertyChanged(nameof(PaintCoverage));
                NotifyPropertyChanged(nameof(M2Paint));
            }
        }

        /// <summary>
        /// Inked area of one unit (m²): the detail's when set, else from the coverage.
        /// </summary>
        public decimal M2Ink
        {
            get => Entity.BomDetail?.M2Ink ?? M2Unit * InkCoverage / 100m;
            set
            {
                Entity.BomDetail.M2Ink = value;
                NotifyPropertyChanged(nameof(M2Ink));
            }
        }

        /// <summary>
        /// Painted area of one unit (m²): the detail's when set, else from the coverage.
        /// </summary>
        public decimal M2Paint
        {
            get => Entity.BomDetail?.M2Paint ?? M2Unit * PaintCoverage / 100m;
            set
            {
                Entity.BomDetail.M2Paint = value;
                NotifyPropertyChanged(nameof(M2Paint));
            }
        }

        /// <summary>
        /// The tools (cutters) the routings use.
        /// </summary>
        public List<Tool> AllTools
        {
            get
            {
                var productIds = LiveMaterials().Select(x => x.ProductId).Distinct().ToList();
                if (!productIds.Any())
                    return new List<Tool>();
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Tools.Where(x => !x.IsDeleted && productIds.Contains(x.ProductId)).AsNoTracking().ToList();
                }
            }
        }

        private List<BomRoutingMaterialModel> MaterialsOfType(string materialType)
        {
            int typeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialMaterialTypes:" + materialType);
            return LiveMaterials().Where(x => x.MaterialTypeId == typeId).Select(x => new BomRoutingMaterialModel(x)).ToList();
        }

        private Product MaterialProduct(BomRoutingMaterialModel material)
        {
            if (material == null)
                return null;
            if (material.Entity.Product != null)
                return material.Entity.Product;
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return dbContext.Products.Include(x => x.DepositLocation).AsNoTracking().FirstOrDefault(x => x.Id == material.Entity.ProductId);
            }
        }

        private BomRoutingMaterialModel FirstCutter => RoutingsInSequence().Select(x => new BomRoutingModel(x)).SelectMany(x => x.BomRoutingsCutters).FirstOrDefault();

        /// <summary>
        /// The code of the first cliché of the routings.
        /// </summary>
        public string FirstClicheString => MaterialProduct(MaterialsOfType("Cliche").FirstOrDefault())?.Code;

        /// <summary>
        /// The code of the first cutter of the routings.
        /// </summary>
        public string FirstToolString => MaterialProduct(FirstCutter)?.Code;

        public string FirstToolDescriptionString => MaterialProduct(FirstCutter)?.Description1;

        /// <summary>
        /// Where the first cutter is kept (its location code).
        /// </summary>
        public string FirstToolLocationString
        {
            get
            {
                var product = MaterialProduct(FirstCutter);
                return product?.LocationCode ?? product?.DepositLocation?.Code;
            }
        }

        /// <summary>
        /// The product kind the stack rules of the palletizer know ("A", "W"...): the code of the
        /// BOM's product category.
        /// </summary>
        public string MilalorProductType
        {
            get
            {
                int? categoryId = Entity.BomDetail?.ProductCategoryId;
                if (categoryId.IsNullOrZero())
                    return null;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.ProductCategories.Where(x => x.Id == categoryId).Select(x => x.Code).FirstOrDefault();
                }
            }
        }

        #endregion

        #region Palletization

        public int? PalletTypeId => LastRouting?.PalletTypeId;

        /// <summary>
        /// The pallet type of the last routing.
        /// </summary>
        public PalletType PalletTypeDynamic
        {
            get
            {
                var routing = LastRouting;
                if (routing == null || routing.PalletTypeId.IsNullOrZero())
                    return null;
                if (routing.PalletType != null)
                    return routing.PalletType;
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.PalletTypes.AsNoTracking().FirstOrDefault(x => x.Id == routing.PalletTypeId);
                }
            }
        }

        public int QuantityPerBundle => LastRouting?.QuantityPerBundle ?? 0;

        public int BundlesPerLayer => LastRouting?.BundlesPerLayer ?? 0;

        public int LayersPerPallet => LastRouting?.LayersPerPallet ?? 0;

        public int QuantityPerPallet => LastRouting?.QuantityPerPallet ?? 0;

        public decimal PalletOverallWidth => LastRouting?.PalletOverallWidth ?? 0;

        public decimal PalletOverallLength => LastRouting?.PalletOverallLength ?? 0;

        public decimal PalletOverallHeight => LastRouting?.PalletOverallHeight ?? 0;

        /// <summary>
        /// Whether the last routing's pallet is higher than the customer allows.
        /// </summary>
        public bool ShowLastBomRoutingPalletizationAlert =>
            LastBomRoutingDynamic?.PalletOverallHeight != null && Customer?.PalletMaxHeight != null &&
            LastBomRoutingDynamic.PalletOverallHeight > Customer.PalletMaxHeight;

        /// <summary>
        /// Units per pallet of a product: the last routing of its live BOM; 0 without one.
        /// </summary>
        public static int GetQuantityPerPallet(int productId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var routing = dbContext.BomComponents
                    .Where(x => !x.IsDeleted && x.BomRoutingId != null && x.Bom.ProductId == productId && !x.Bom.IsDeleted)
                    .Select(x => x.BomRouting).OrderByDescending(x => x.Sequence).FirstOrDefault();
                return routing?.QuantityPerPallet ?? 0;
            }
        }

        /// <summary>
        /// The sizes a pallet schema is worked out from: the volumetric sizes of one unit (two
        /// sides and its thickness) and the compression the customer tolerates. The FEFCO
        /// expressions of the last routing give them; otherwise a glued box lies folded flat (half
        /// the sheet length by the sheet width, two boards thick) and anything else as a sheet.
        /// </summary>
        public static void PalletDimensionsSetup(BomModel bomModel, ErpDatabaseContainer dbContext, out int volumetricDimension1, out int volumetricDimension2, out decimal volumetricDimension3, out int compressionTolerance)
        {
            var last = bomModel.LastBomRoutingModel;
            decimal thickness = bomModel.QualityThickness;
            bool isGlued = bomModel.FefcoBox?.IsGlued == true;

            int width = bomModel.PieceWidth != 0 ? bomModel.PieceWidth : bomModel.SheetWidth;
            int length = bomModel.PieceLength != 0 ? bomModel.PieceLength : bomModel.SheetLength;
            if (isGlued)
                length /= 2;

            volumetricDimension1 = last?.VolumetricDimension1 ?? width;
            volumetricDimension2 = last?.VolumetricDimension2 ?? length;
            volumetricDimension3 = last?.VolumetricDimension3 ?? (isGlued ? thickness * 2 : thickness);
            compressionTolerance = last?.CompressionTolerance ?? 0;
        }

        /// <summary>
        /// Copies a palletization chosen on an estimate onto the BOM's last routing.
        /// </summary>
        public static void PopulatePalletizationInfosFrom(BomModel bomModel, int? palletTypeId, int? quantityPerBundle, int? bundlesPerLayer, int? layersPerPallet, int? quantityPerPallet)
        {
            var routing = bomModel.LastRouting;
            if (routing == null)
                return;
            routing.PalletTypeId = palletTypeId;
            routing.QuantityPerBundle = quantityPerBundle;
            routing.BundlesPerLayer = bundlesPerLayer;
            routing.LayersPerPallet = layersPerPallet;
            routing.QuantityPerPallet = quantityPerPallet;
        }

        #endregion
    }
}
