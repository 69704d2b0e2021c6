using System;
using System.Collections.ObjectModel;

namespace ERP.Database
{
    /// <summary>
    /// Database-first entity with the columns and navigations its callers use.
    /// </summary>
    public class Tool : BaseEntity
    {
        private decimal? _boxInternalHeight;
        private decimal? _boxInternalLength;
        private decimal? _boxInternalWidth;
        private int? _bundlesPerLayer;
        private string _code;
        private int? _depositLocationId;
        private string _depositLocationString;
        private string _description1;
        private string _description2;
        private string _description3;
        private int? _fluteDefinitionId;
        private int? _layersPerPallet;
        private decimal? _m2Conai;
        private int _output;
        private int _output1;
        private int _output2;
        private int? _palletOverallHeight;
        private int? _palletOverallLength;
        private int? _palletOverallWidth;
        private int? _palletTypeId;
        private int? _pieceSize1;
        private int? _pieceSize2;
        private int _productId;
        private int? _quantityPerBundle;
        private int? _quantityPerPallet;
        private int? _sheetGrossSize1;
        private int? _sheetGrossSize2;
        private int? _sheetNetSize1;
        private int? _sheetNetSize2;
        private int? _systemStatusId;
        private int? _toolTraceProductId;
        private int? _trim1;
        private int? _trim2;
        private int? _boxHeight;
        private int? _boxLength;
        private int? _boxWidth;
        private DateTime? _internalOkDate;
        private bool? _isToolOrientationStraight;
        private int? _toolFamilyId;
        private int? _toolDetailId;

        public Tool()
        {
            ToolComponents = new ObservableCollection<ToolComponent>();
            AlternativeTools = new ObservableCollection<AlternativeTool>();
            ToolMachines = new ObservableCollection<ToolMachine>();
            ToolRoutingMaterials = new ObservableCollection<ToolRoutingMaterial>();
        }

        public decimal? BoxInternalHeight
        {
            get { return _boxInternalHeight; }
            set { SetProperty(ref _boxInternalHeight, value, nameof(BoxInternalHeight)); }
        }

        public decimal? BoxInternalLength
        {
            get { return _boxInternalLength; }
            set { SetProperty(ref _boxInternalLength, value, nameof(BoxInternalLength)); }
        }

        public decimal? BoxInternalWidth
        {
            get { return _boxInternalWidth; }
            set { SetProperty(ref _boxInternalWidth, value, nameof(BoxInternalWidth)); }
        }

        public int? BundlesPerLayer
        {
            get { return _bundlesPerLayer; }
            set { SetProperty(ref _bundlesPerLayer, value, nameof(BundlesPerLayer)); }
        }

        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value, nameof(Code)); }
        }

        public int? DepositLocationId
        {
            get { return _depositLocationId; }
            set { SetProperty(ref _depositLocationId, value, nameof(DepositLocationId)); }
        }

        public string DepositLocationString
        {
            get { return _depositLocationString; }
            set { SetProperty(ref _depositLocationString, value, nameof(DepositLocationString)); }
        }

        public string Description1
        {
            get { return _description1; }
            set { SetProperty(ref _description1, value, nameof(Description1)); }
        }

        public string Description2
        {
            get { return _description2; }
            set { SetProperty(ref _description2, value, nameof(Description2)); }
        }

        public string Description3
        {
            get { return _description3; }
            set { SetProperty(ref _description3, value, nameof(Description3)); }
        }

        public int? FluteDefinitionId
        {
            get { return _fluteDefinitionId; }
            set { SetProperty(ref _fluteDefinitionId, value, nameof(FluteDefinitionId)); }
        }

        public int? LayersPerPallet
        {
            get { return _layersPerPallet; }
            set { SetProperty(ref _layersPerPallet, value, nameof(LayersPerPallet)); }
        }

        public decimal? M2Conai
        {
            get { return _m2Conai; }
            set { SetProperty(ref _m2Conai, value, nameof(M2Conai)); }
        }

        public int Output
        {
            get { return _output; }
            set { SetProperty(ref _output, value, nameof(Output)); }
        }

        public int Output1
        {
            get { return _output1; }
            set { SetProperty(ref _output1, value, nameof(Output1)); }
        }

        public int Output2
        {
            get { return _output2; }
            set { SetProperty(ref _output2, value, nameof(Output2)); }
        }

        public int? PalletOverallHeight
        {
            get { return _palletOverallHeight; }
            set { SetProperty(ref _palletOverallHeight, value, nameof(PalletOverallHeight)); }
        }

        public int? PalletOverallLength
        {
            get { return _palletOverallLength; }
            set { SetProperty(ref _palletOverallLength, value, nameof(PalletOverallLength)); }
        }

        public int? PalletOverallWidth
        {
            get { return _palletOverallWidth; }
            set { SetProperty(ref _palletOverallWidth, value, nameof(PalletOverallWidth)); }
        }

        public int? PalletTypeId
        {
            get { return _palletTypeId; }
            set { SetProperty(ref _palletTypeId, value, nameof(PalletTypeId)); }
        }

        public int? PieceSize1
        {
            get { return _pieceSize1; }
            set { SetProperty(ref _pieceSize1, value, nameof(PieceSize1)); }
        }

        public int? PieceSize2
        {
            get { return _pieceSize2; }
            set { SetProperty(ref _pieceSize2, value, nameof(PieceSize2)); }
        }

        public int ProductId
        {
            get { return _productId; }
            set { SetProperty(ref _productId, value, nameof(ProductId)); }
        }

        public int? QuantityPerBundle
        {
            get { return _quantityPerBundle; }
            set { SetProperty(ref _quantityPerBundle, value, nameof(QuantityPerBundle)); }
        }

        public int? QuantityPerPallet
        {
            get { return _quantityPerPallet; }
            set { SetProperty(ref _quantityPerPallet, value, nameof(QuantityPerPallet)); }
        }

        public int? SheetGrossSize1
        {
            get { return _sheetGrossSize1; }
            set { SetProperty(ref _sheetGrossSize1, value, nameof(SheetGrossSize1)); }
        }

        public int? SheetGrossSize2
        {
            get { return _sheetGrossSize2; }
            set { SetProperty(ref _sheetGrossSize2, value, nameof(SheetGrossSize2)); }
        }

        public int? SheetNetSize1
        {
            get { return _sheetNetSize1; }
            set { SetProperty(ref _sheetNetSize1, value, nameof(SheetNetSize1)); }
        }

        public int? SheetNetSize2
        {
            get { return _sheetNetSize2; }
            set { SetProperty(ref _sheetNetSize2, value, nameof(SheetNetSize2)); }
        }

        public int? SystemStatusId
        {
            get { return _systemStatusId; }
            set { SetProperty(ref _systemStatusId, value, nameof(SystemStatusId)); }
        }


        public int? ToolTraceProductId
        {
            get { return _toolTraceProductId; }
            set { SetProperty(ref _toolTraceProductId, value, nameof(ToolTraceProductId)); }
        }

        public int? Trim1
        {
            get { return _trim1; }
            set { SetProperty(ref _trim1, value, nameof(Trim1)); }
        }

        public int? Trim2
        {
            get { return _trim2; }
            set { SetProperty(ref _trim2, value, nameof(Trim2)); }
        }

        public int? BoxHeight
        {
            get { return _boxHeight; }
            set { SetProperty(ref _boxHeight, value, nameof(BoxHeight)); }
        }

        public int? BoxLength
        {
            get { return _boxLength; }
            set { SetProperty(ref _boxLength, value, nameof(BoxLength)); }
        }

        public int? BoxWidth
        {
            get { return _boxWidth; }
            set { SetProperty(ref _boxWidth, value, nameof(BoxWidth)); }
        }

        public DateTime? InternalOkDate
        {
            get { return _internalOkDate; }
            set { SetProperty(ref _internalOkDate, value, nameof(InternalOkDate)); }
        }

        public bool? IsToolOrientationStraight
        {
            get { return _isToolOrientationStraight; }
            set { SetProperty(ref _isToolOrientationStraight, value, nameof(IsToolOrientationStraight)); }
        }

        public int? ToolFamilyId
        {
            get { return _toolFamilyId; }
            set { SetProperty(ref _toolFamilyId, value, nameof(ToolFamilyId)); }
        }

        public int? ToolDetailId
        {
            get { return _toolDetailId; }
            set { SetProperty(ref _toolDetailId, value, nameof(ToolDetailId)); }
        }

        public virtual Product Product { get; set; }
        public virtual SystemStatus SystemStatus { get; set; }
        public virtual ObservableCollection<AlternativeTool> AlternativeTools { get; set; }
        public virtual ObservableCollection<ToolMachine> ToolMachines { get; set; }
        public virtual ObservableCollection<ToolRoutingMaterial> ToolRoutingMaterials { get; set; }
        public virtual ObservableCollection<ToolComponent> ToolComponents { get; set; }
        public virtual ToolDetail ToolDetail { get; set; }
    }
}
