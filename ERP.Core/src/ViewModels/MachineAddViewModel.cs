using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.ViewModels.MachineAvailableFlutes;
using ERP.Core.ViewModels.ToolsMachines;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Classe que representa o ViewModel de uma máquina no cadastro
    /// </summary>
    public class MachineAddViewModel : BaseAddViewModel<MachineModel, Machine>
    {


        #region COMBOBOXITEMS

        /// <summary>
        /// Guarda os itens da combobox de definições de onda
        /// </summary>
        private Dictionary<int, string> _fluteDefinitionsComboItems;

        /// <summary>
        /// Guarda os itens da combobox de Grupos de máquinas
        /// </summary>
        private Dictionary<int, string> _machineGroupsComboItems;

        /// <summary>
        /// Guarda os itens da combobox que contém a lista de medidas de velocidade
        /// </summary>
        private Dictionary<int, string> _speedMeasureUnitsComboItems;

        /// <summary>
        /// Guarda os itens da combobox que contém a lista de modos de cortes
        /// </summary>
        private Dictionary<int, string> _machineCuttingModesComboItems;

        /// <summary>
        /// Combo dos tipos de disposição
        /// </summary>
        private Dictionary<string, string> _dispositionTypesComboItems;

        /// <summary>
        /// Combo dos modos de impressão
        /// </summary>
        private Dictionary<int, string> _machinePrintingModesComboItems;

        /// <summary>
        /// Guarda os itens da combobox que contém a lista de unidades de negócio
        /// </summary>
        private Dictionary<int, string> _businessUnitsComboItems;

        #endregion

        #region LISTS

        private BagsMachineHeightsInnerEditableListViewModel _bagsMachineHeightsInnerEditableListViewModel;
        private MachineAvailableFlutesInnerEditableListViewModel _machineAvailableFlutesInnerEditableListViewModel;
        private MachineSectionsInnerEditableListViewModel _machineSectionsInnerEditableListViewModel;
        private MachineAdjustmentsInnerEditableListViewModel _machineAdjustmentsInnerEditableListViewModel;
        private MachineAdjustmentsInnerEditableListViewModel _setUpMachineAdjustmentsInnerEditableListViewModel;
        private MachineMaterialsInnerEditableListViewModel _inputMachineMaterialsInnerEditableListViewModel;
        private MachineMaterialsInnerEditableListViewModel _outputMachineMaterialsInnerEditableListViewModel;
        private MachineProcessingsInnerEditableListViewModel _machineProcessingsInnerEditableListViewModel;

        /// <summary>
        /// ViewModel da lista com os desperdícios que a máquina possui (Ex.: Rebarba)
        /// </summary>
        private LotMachineWastesInnerEditableListViewModel _lotMachineWastesInnerEditableListViewModel;


        #endregion

        #region PROPERTIES

        /// <summary>
        /// Produto
        /// </summary>
        private int? _productGroupId;
        public int? ProductGroupId
        {
            get => _productGroupId;
            set
            {
                // Only a group change that disagrees with the selected product's group clears the
                // selection; setting null or the same group keeps the product. The old product
                // code is then used as the filter text, so the search re-runs with that code
                // inside the new group.
                _productGroupId = value;
                if (ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null &&
                    _productGroupId != null && _productGroupId != ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    var productCode = ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    ProductGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.SelectedModel = null;
                    // The entity's product is zeroed, not nulled, so the record holds a product id
                    // that matches no selection until the user picks one again.
                    Model.Entity.ProductId = 0;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = productCode;
                    ProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter();
                }
                NotifyPropertyChanged(nameof(ProductGroupId));
            }
        }

        private ProductGroupsProductCategoriesViewModel _productGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel ProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_productGroupsProductCategoriesViewModel == null)
                {
                    // Inicia um novo ViewModel viewmodel de pesquisa de grupo e categoria de produto
                    _productGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        m => ProductGroupId = m,
                        () => new int?(ProductGroupId.GetValueOrDefault()),
                        null,
                        null,
                        m => ProductId = m.GetValueOrDefault(),
                        () => ProductId);
                }
                return _productGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Produto Id
        /// </summary>
        public int? ProductId
        {
            get => Model.Entity.ProductId;
            set
            {
                // Writing the id goes straight to the entity, and the search view model is then
                // told to re-read both group and product.
                Model.Entity.ProductId = value;
                RefreshProductGroupsProductCategoriesViewModel();
            }
        }

        /// <summary>
        /// Atualiza o viewmodel de grupo e categoria de produto
        /// </summary>
        public void RefreshProductGroupsProductCategoriesViewModel()
        {
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupId));
            ProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductId));
        }

        #region PRINTINGPLATEPRODUCTGROUPPRODUCT
        /// <summary>
        /// Produto de clíche
        /// </summary>
        private int? _printingPlateProductGroupId;
        public int? PrintingPlateProductGroupId
        {
            get => _printingPlateProductGroupId;
            set
            {
                _printingPlateProductGroupId = value;
                // Same rule as the product group: a different, non-null printing plate group drops
                // the selected plate product and re-filters by its old code.
                if (PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel != null &&
                    _printingPlateProductGroupId != null && _printingPlateProductGroupId != PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductGroupId)
                {
                    var productCode = PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel.ProductCode;
                    PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.SelectedModel = null;
                    PrintingPlateProductGroupsProductCategoriesViewModel.ProductCategoriesSearchListViewModel.SelectedModel = null;
                    // The printing plate product id is zeroed, not nulled, in the same way as
                    // ProductId.
                    Model.Entity.PrintingPlateProductId = 0;
                    PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.FilterViewModel.MixedFilterString = productCode;
                    PrintingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.Filter();
                }
                NotifyPropertyChanged(nameof(PrintingPlateProductGroupId));
            }
        }

        private ProductGroupsProductCategoriesViewModel _printingPlateProductGroupsProductCategoriesViewModel;
        public ProductGroupsProductCategoriesViewModel PrintingPlateProductGroupsProductCategoriesViewModel
        {
            get
            {
                if (_printingPlateProductGroupsProductCategoriesViewModel is null)
                {
                    // Inicia um novo ViewModel viewmodel de pesquisa de grupo e categoria de produto
                    _printingPlateProductGroupsProductCategoriesViewModel = new ProductGroupsProductCategoriesViewModel(
                        m => PrintingPlateProductGroupId = m,
                        () => new int?(PrintingPlateProductGroupId.GetValueOrDefault()),
                        null,
                        null,
                        m => PrintingPlateProductId = m.GetValueOrDefault(),
                        () => PrintingPlateProductId);

                    // Obtém o id do tipo PrintingPlate
                    int printingPlate = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:PrintingPlate");

                    // Configura o viewmodel para filtrar o tipo PrintingPlate
                    _printingPlateProductGroupsProductCategoriesViewModel.ProductGroupsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == printingPlate);
                    // Both the group search and the product search are limited to the
                    // PrintingPlate product type, so only plate products can be chosen here. The
                    // type id is read from settings once, when the view model is first built.
                    _printingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == printingPlate);

                    // Configura o viewmodel para não permitir cadastrar novos produtos e grupos
                    _printingPlateProductGroupsProductCategoriesViewModel.ProductsSearchListViewModel.CanAddPermission = false;
                }
                return _printingPlateProductGroupsProductCategoriesViewModel;
            }
        }

        /// <summary>
        /// Produto clíche Id
        /// </summary>
        public int? PrintingPlateProductId
        {
            get => Model.Entity.PrintingPlateProductId;
            set
            {
                Model.Entity.PrintingPlateProductId = value;
                RefreshPrintingPlateProductGroupsProductCategoriesViewModel();
            }
        }

        /// <summary>
        /// Atualiza o viewmodel de grupo e categoria de produto
        /// </summary>
        public void RefreshPrintingPlateProductGroupsProductCategoriesViewModel()
        {
            // This notifies the names ProductGroupId and ProductId on the plate view model,
            // because the inner view model exposes the same property names for either caller.
            PrintingPlateProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductGroupId));
            PrintingPlateProductGroupsProductCategoriesViewModel.NotifyPropertyChanged(nameof(ProductId));
        }
        #endregion

        /// <summary>
        /// Cria ou retorna o viewModel da lista de alturas disponiveis para sacos na máquina
        /// </summary>
        public BagsMachineHeightsInnerEditableListViewModel BagsMachineHeightsInnerEditableListViewModel
        {
            get
            {
                if (_bagsMachineHeightsInnerEditableListViewModel == null)
                    _bagsMachineHeightsInnerEditableListViewModel = new BagsMachineHeightsInnerEditableListViewModel(Model.Entity.BagsMachineHeights, DbContext, Model.Entity.Id);
                return _bagsMachineHeightsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// ViewModel da lista de Definição de Ondas 
        /// </summary>
        public MachineAvailableFlutesInnerEditableListViewModel MachineAvailableFlutesInnerEditableListViewModel
        {
            get
            {
                if (_machineAvailableFlutesInnerEditableListViewModel == null)
                    _machineAvailableFlutesInnerEditableListViewModel = new MachineAvailableFlutesInnerEditableListViewModel(Model.Entity.AvailableFlutes, DbContext);

                return _machineAvailableFlutesInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// ViewModel da lista de seções de máquinas
        /// </summary>
        public MachineSectionsInnerEditableListViewModel MachineSectionsInnerEditableListViewModel
        {
            get
            {
                if (_machineSectionsInnerEditableListViewModel == null)
                    _machineSectionsInnerEditableListViewModel = new MachineSectionsInnerEditableListViewModel(Model.Entity.MachineSections, DbContext);
                return _machineSectionsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// ViewModel da lista de Ajustes de máquina
        /// </summary>
        public ERP.Core.ViewModels.ToolsMachines.MachineAdjustmentsInnerEditableListViewModel MachineAdjustmentsInnerEditableListViewModel
        {
            get
            {
                if (_machineAdjustmentsInnerEditableListViewModel == null)
                    _machineAdjustmentsInnerEditableListViewModel = new ERP.Core.ViewModels.ToolsMachines.MachineAdjustmentsInnerEditableListViewModel(Model.Entity, Model.Entity.MachineAdjustments, DbContext, isProductionAdjustment: true, true);
                return _machineAdjustmentsInnerEditableListViewModel;
            }
        }


        public ERP.Core.ViewModels.ToolsMachines.MachineAdjustmentsInnerEditableListViewModel SetUpMachineAdjustmentsInnerEditableListViewModel
        {
            get
            {
                if (_setUpMachineAdjustmentsInnerEditableListViewModel == null)
                    _setUpMachineAdjustmentsInnerEditableListViewModel = new ERP.Core.ViewModels.ToolsMachines.MachineAdjustmentsInnerEditableListViewModel(Model.Entity, Model.Entity.MachineAdjustments, DbContext, isProductionAdjustment: false, true);
                return _setUpMachineAdjustmentsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// ViewModel da lista de Matérias primas de máquina
        /// </summary>
        public ERP.Core.ViewModels.ToolsMachines.MachineMaterialsInnerEditableListViewModel InputMachineMaterialsInnerEditableListViewModel
        {
            get
            {
                // Verifica se a tela é nula 
                if (_inputMachineMaterialsInnerEditableListViewModel == null)
                    _inputMachineMaterialsInnerEditableListViewModel = new ERP.Core.ViewModels.ToolsMachines.MachineMaterialsInnerEditableListViewModel(Model.Entity.MachineMaterials, DbContext, isInputMaterial: true);

                return _inputMachineMaterialsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// ViewModel da lista de Materiais de Saída de máquina 
        /// </summary>
        public ERP.Core.ViewModels.ToolsMachines.MachineMaterialsInnerEditableListViewModel OutputMachineMaterialsInnerEditableListViewModel
        {
            get
            {
                // Verifica se a tela é nula 
                if (_outputMachineMaterialsInnerEditableListViewModel == null)
                    _outputMachineMaterialsInnerEditableListViewModel = new ERP.Core.ViewModels.ToolsMachines.MachineMaterialsInnerEditableListViewModel(Model.Entity.MachineMaterials, DbContext, isInputMaterial: false);

                return _outputMachineMaterialsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// ViewModel da lista de Serviços disponíveis da máquina
        /// </summary>
        public ERP.Core.ViewModels.ToolsMachines.MachineProcessingsInnerEditableListViewModel MachineProcessingsInnerEditableListViewModel
        {
            get
            {
                if (_machineProcessingsInnerEditableListViewModel == null)
                    _machineProcessingsInnerEditableListViewModel = new ERP.Core.ViewModels.ToolsMachines.MachineProcessingsInnerEditableListViewModel(Model.Entity.MachineProcessings, DbContext);
                return _machineProcessingsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// ViewModel da tela de desperdícios de máquina
        /// </summary>
        public LotMachineWastesInnerEditableListViewModel LotMachineWastesInnerEditableListViewModel
        {
            get
            {
                if (_lotMachineWastesInnerEditableListViewModel == null)
                    _lotMachineWastesInnerEditableListViewModel = new LotMachineWastesInnerEditableListViewModel(Model.Entity.LotMachineWastes, DbContext);
                return _lotMachineWastesInnerEditableListViewModel;
            }
        }

        #region COMBOBOXITEMS

        /// <summary>
        /// Obtém os itens da combobox de definições de onda
        /// </summary>
        public Dictionary<int, string> FluteDefinitionsComboItems
        {
            get
            {
                if (_fluteDefinitionsComboItems == null)
                {
                    using (var fluteDefinitionModel = new FluteDefinitionModel())
                    {
                        // Built once and cached for the lifetime of this view model, so flute
                        // definitions added later are not shown until the screen is opened again.
                        // ToDictionary throws if two entities share an Id.
                        _fluteDefinitionsComboItems = fluteDefinitionModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Flute })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _fluteDefinitionsComboItems;
            }
        }

        /// <summary>
        /// Obtém os itens da combobox de grupos de máquinas
        /// </summary>
        public Dictionary<int, string> MachineGroupsComboItems
        {
            get
            {
                if (_machineGroupsComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                        // Filtra os combo box pelo nome da combobox MachineGroups
                        _machineGroupsComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachineGroups", new List<string> { "ComboBox" })
                            .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Description);
                }
                return _machineGroupsComboItems;
            }
        }

        /// <summary>
        /// Obtém os itens da combobox de medidas de velocidade
        /// </summary>
        public Dictionary<int, string> SpeedMeasureUnitsComboItems
        {
            get
            {
                if (_speedMeasureUnitsComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                        // Filtra os combo box pelo nome da combobox MachinesSpeedMeasureUnits
                        _speedMeasureUnitsComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachinesSpeedMeasureUnits", new List<string> { "ComboBox" })
                            .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Description);
                }
                return _speedMeasureUnitsComboItems;
            }
        }

        /// <summary>
        /// Obtém os itens da combobox de modos de cortes
        /// </summary>
        public Dictionary<int, string> MachineCuttingModesComboItems
        {
            get
            {
                if (_machineCuttingModesComboItems == null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                        // Filtra os combo box pelo nome da combobox MachineCuttingModes
                        _machineCuttingModesComboItems = comboBoxItemModel.GetEntities(x => !x.IsDeleted && x.ComboBox.Description == "MachineCuttingModes", new List<string> { "ComboBox" })
                            .Select(x => new { x.Id, Description = App.Resources.GetByKey(x.NameResourceKey) })
                            .ToDictionary(x => x.Id, x => x.Description);
                }
                return _machineCuttingModesComboItems;
            }
        }

        /// <summary>
        /// Combo dos tipos de disposição
        /// </summary>
        public Dictionary<string, string> DispositionTypesComboItems
        {
            get
            {
                if (_dispositionTypesComboItems is null)
                {
                    // Keys are the enum member names, not their numeric values; each label comes
                    // from the resource key "ComboBoxes.DispositionTypes.Items." plus that name.
                    _dispositionTypesComboItems = Enum
                        .GetNames(typeof(PalletSchemaDispositionTypeEnum))
                        .Select(x => new { Id = x, Description = App.Resources.GetByKey("ComboBoxes.DispositionTypes.Items." + x) })
                        .ToDictionary(x => x.Id, x => x.Description);
                }
                return _dispositionTypesComboItems;
            }
        }

        /// <summary>
        /// Combo dos modos de impressão
        /// </summary>
        public Dictionary<int, string> MachinePrintingModesComboItems
        {
            get
            {
                if (_machinePrintingModesComboItems is null)
                {
                    using (var comboBoxItemModel = new ComboBoxItemModel())
                    {
                        // The label is the raw enum name with no resource lookup, and the key is
                        // the enum's integer value. The ComboBoxItemModel opened here is not used
                        // by the query.
                        _machinePrintingModesComboItems = EnumExtensions.GetAllItems<PrintingMode>()
                            .Select(x => new { Id = (int)x, Description = Enum.GetName(typeof(PrintingMode), x) })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }
                return _machinePrintingModesComboItems;
            }
        }

        /// <summary>
        /// Guarda os itens da combobox que contém a lista de unidades de negócio
        /// </summary>        
        public Dictionary<int, string> BusinessUnitsComboItems
        {
            get
            {
                if (_businessUnitsComboItems == null)
                {
                    using (var businessUnitModel = new BusinessUnitModel())
                        _businessUnitsComboItems = businessUnitModel.GetEntities(x => !x.IsDeleted).
                            Select(x => new
                            {
                                Id = x.Id,
                                Description = $"{x.Code} - {x.Description}"
                            })
                            .ToDictionary(x => x.Id, x => x.Description);
                }
                return _businessUnitsComboItems;
            }
        }


        #endregion

        /// <summary>
        /// Identifica se o CustomSetting "bagsFactory" está ativo nas customizações do sistema
        /// </summary>
        public bool IsBagsFactory
        {
            get
            {
                // This is read again on every get and is not cached.
                return InstallationUtils.IsBagsFactory();
            }
        }

        /// <summary>
        /// Total de unidades de impressão
        /// </summary>
        public int? PrintingUnits
        {
            get => Model.Entity.PrintingUnits;
            set
            {
                // A null value is stored as 0, so PrintingUnits always holds a value after any
                // set. The check that follows is therefore always true.
                Model.Entity.PrintingUnits = value;

                if (value is null)
                    Model.Entity.PrintingUnits = 0;

                if (Model.Entity.PrintingUnits.HasValue)
                {   // Caso o valor das unidades de impressão seja informado e, o mesmo não possua definição
                    // de unidades de pintura, define o valor das unidades de pintura igual a 0
                    if (!Model.Entity.PaintingUnits.HasValue)
                    {
                        Model.Entity.PaintingUnits = 0;
                        NotifyPropertyChanged(nameof(PaintingUnits));
                    }
                }

                NotifyPropertyChanged(nameof(PrintingUnits));
            }
        }

        /// <summary>
        /// Total de unidades de pintura
        /// </summary>
        public int? PaintingUnits
        {
            get => Model.Entity.PaintingUnits;
            set
            {
                // This mirrors the PrintingUnits setter: null becomes 0, and a missing
                // PrintingUnits is filled with 0.
                Model.Entity.PaintingUnits = value;

                if (value is null)
                    Model.Entity.PaintingUnits = 0;

                if (Model.Entity.PaintingUnits.HasValue)
                {   // Caso o valor das unidades de pintura seja informado e, o mesmo não possua definição
                    // de unidades de impressão, define o valor das unidades de impressão igual a 0
                    if (!Model.Entity.PrintingUnits.HasValue)
                    {
                        Model.Entity.PrintingUnits = 0;
                        NotifyPropertyChanged(nameof(PrintingUnits));
                    }
                }

                NotifyPropertyChanged(nameof(PaintingUnits));
            }
        }

        #endregion

        #region CONSTRUCTORS       
        /// <summary>
        /// Cria uma nova instância da classe MachineAddViewModel
        /// </summary>
        /// <param name="editableListViewModel">Lista editável</param>        
        public MachineAddViewModel(IEditableListViewModel<MachineModel, Machine> editableListViewModel, MachineModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Fecha o cadastro
        /// </summary>
        public override async Task CancelAsync()
        {
            // Closing is sent to the UI dispatcher with a synchronous Invoke, so the dialog is
            // closed by the time this call returns.
            Application.Current.Dispatcher.Invoke(CloseDialog);
        }

        /// <summary>  
        /// Salva o registro
        /// </summary>  
        public override async Task<bool> SaveAsync()
        {
            // Caso o campo Usa ripas não seja pertencente a máquina Corrugadeira, o valor do campo UsaRipas é setado para false.
            Model.Entity.AreRibbonsSupported = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator") == Model.MachineGroupId && Model.Entity.AreRibbonsSupported;

            // Salva a máquina e salva a referência na variável
            var machine = Model.Save(DbContext);

            // A null result from Save counts as a failed save; in that case the list is not
            // refreshed and the dialog gets false.
            if (machine != null)
            {
                // Caso a lista de máquinas exista
                if (SourceEditableListViewModel != null)
                {
                    // Filtra a lista de máquinas
                    SourceEditableListViewModel.Filter();
                }
                // The source list is filtered again only when one was supplied, so this view model
                // can also be used without a parent list.
                return true;
            }
            return false;
        }
        #endregion

    }
}
