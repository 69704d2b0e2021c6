using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Requirements;
using ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs;
using ERP.Core.ViewModels.Requirements;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams
{
    /// <summary>
    /// Classe de view model de edição de param do Custo de produto acabado (<see cref="FinishedGoodCost"/>)
    /// </summary>
    public class FinishedGoodCostEditParamsViewModel : BaseCostEditParamsViewModel<FinishedGoodCost>
    {
        #region Fields

        private FinishedGoodCostParams _params;

        #endregion

        #region Properties

        /// <summary>
        /// Parâmetros do custo de produto acabado
        /// </summary>
        public FinishedGoodCostParams Params
        {
            // The instance is built lazily from the cost's estimates builder. OnOpen then fills
            // it, so OnOpen must run before the values are meaningful.
            get
            {
                // Caso esteja null, faz a criação da propriedade
                if (_params == null)
                {
                    _params = new FinishedGoodCostParams(Cost.EstimatesBuilder);
                }

                return _params;
            }
        }

        #endregion

        #region Commands

        private DelegateCommand _priceSelectionCommand;
        /// <summary>
        /// Comando de abertura da janela de seleção de preço
        /// </summary>
        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    _priceSelectionCommand = new DelegateCommand(param => OpenPriceSelection(param as PurchaseCatalogRowEstimate));
                }

                return _priceSelectionCommand;
            }
        }

        private DelegateCommand _addToPurchaseCatalogCommand;
        /// <summary>
        /// Comando de adição ao catálogo de compras
        /// </summary>
        public DelegateCommand AddToPurchaseCatalogCommand
        {
            get
            {
                if (_addToPurchaseCatalogCommand == null)
                {
                    _addToPurchaseCatalogCommand = new DelegateCommand(param => AddToPurchaseCatalog(), param => CanAddToPurchaseCatalog());
                }

                return _addToPurchaseCatalogCommand;
            }
        }

        #endregion

        #region Child Views

        private SuppliersSearchListViewModel _suppliersSearchListViewModel;
        /// <summary>
        /// View model de consulta de fornecedores
        /// </summary>
        public SuppliersSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // The supplier id is read only on first access. A missing supplier becomes 0,
                    // and later supplier changes do not rebuild this view model.
                    _suppliersSearchListViewModel = new SuppliersSearchListViewModel(Params.FinishedGoodSupplierId.GetValueOrDefault(), Window);
                }

                return _suppliersSearchListViewModel;
            }
        }

        #endregion

        #region Auxiliary Properties

        /// <summary>
        /// Quantidade de decimais de preço
        /// </summary>
        public int PriceDecimalsNumber
        {
            get
            {
                var productGroupId = ProductGroupProductTypes.FinishedGood;

                // If no product group of the finished-good type exists, FirstOrDefault yields 0
                // decimals.
                return DbContext.ProductGroups.Where(x => x.Material.ProductTypeId == productGroupId).Select(x => x.PriceDecimalsNumber).FirstOrDefault();
            }
        }

        /// <summary>
        /// Catálogo de compras
        /// </summary>
        public PurchaseCatalog PurchaseCatalog
        {
            get
            {
                // Each read runs a new query, so the result always reflects the current supplier
                // and dates. A catalog matches only if its validity covers the whole chosen
                // period, for example 01/01–12/31 covers 03/01–06/30. Dates are compared by day
                // only.
                return DbContext.PurchaseCatalogs.Include("PurchaseCatalogRows").Where(x => x.SupplierId == Params.FinishedGoodSupplierId &&
                                                  x.ProductId == Cost.Bom.ProductId &&
                                                  DbFunctions.TruncateTime(x.EffectiveDate) <= Params.EffectiveDate &&
                                                  DbFunctions.TruncateTime(x.ExpirationDate) >= Params.ExpirationDate &&
                                                  !x.IsDeleted).FirstOrDefault();
            }
        }

        /// <summary>
        /// Linhas do catálogo de compras
        /// </summary>
        public List<PurchaseCatalogRow> PurchaseCatalogRows
        {
            get
            {
                if (PurchaseCatalog != null)
                {
                    // Deleted rows are hidden, and rows are ordered by quantity so price breaks
                    // read from smallest to largest. With no matching catalog, an empty list is
                    // returned instead of null so bindings stay valid.
                    return PurchaseCatalog.PurchaseCatalogRows.Where(x => !x.IsDeleted).OrderBy(x => x.Quantity).ToList();
                }
                else
                {
                    return new List<PurchaseCatalogRow>();
                }
            }
        }

        /// <summary>
        /// Id do fornecedor do produto acabado
        /// </summary>
        public int? FinishedGoodSupplierId
        {
            get => Params.FinishedGoodSupplierId;
            set
            {
                Params.FinishedGoodSupplierId = value;
                // The catalog query depends on the supplier and both dates. Raising its change
                // notice here makes the bound catalog and rows reload after each edit.
                _searchCatalog();
                NotifyPropertyChanged(nameof(FinishedGoodSupplierId));
            }
        }

        /// <summary>
        /// Data da vigencia do fornecedor do produto acabado
        /// </summary>
        public DateTime EffectiveDate
        {
            get => Params.EffectiveDate;
            set
            {
                Params.EffectiveDate = value;
                _searchCatalog();
                NotifyPropertyChanged(nameof(EffectiveDate));
            }
        }

        /// <summary>
        /// Data de expiração do fornecedor do produto acabado
        /// </summary>
        public DateTime ExpirationDate
        {
            get => Params.ExpirationDate;
            set
            {
                Params.ExpirationDate = value;
                _searchCatalog();
                NotifyPropertyChanged(nameof(ExpirationDate));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Construtor de <see cref="FinishedGoodCostEditParamsViewModel"/>
        /// </summary>
        /// <param name="cost">Custo de produto acabado</param>
        /// <param name="saveCallback">Callback executado ao clicar em salvar</param>
        public FinishedGoodCostEditParamsViewModel(FinishedGoodCost cost, Action<List<EstimateModel>> saveCallback) : base(cost, saveCallback) { }

        #endregion

        #region Auxiliary Methods

        /// <summary>
        /// Busca o catálogo de compras pelos parâmetros
        /// </summary>
        private void _searchCatalog()
        {
            NotifyPropertyChanged(nameof(PurchaseCatalog));
            NotifyPropertyChanged(nameof(PurchaseCatalogRows));
        }

        /// <summary>
        /// Abre a janela de seleção de preço
        /// </summary>
        public void OpenPriceSelection(PurchaseCatalogRowEstimate param)
        {
            var requirement = new Database.Requirement
            {
                ProductId = Cost.Bom.ProductId,
                MainQuantity = param.Quantity
            };
            var requirementModel = new RequirementModel(requirement);

            // The requirement is built only to carry the product and quantity into the price
            // dialog. The row is updated through the callback passed here, not by the dialog
            // itself.
            WindowsManager.OpenWindowDialog(
               new Child(new RequirementPriceSelection { DataContext = new RequirementPriceSelectionViewModel(requirementModel, Params.FinishedGoodSupplierId.GetValueOrDefault(), 0, true) })
               {
                   SizeToContent = System.Windows.SizeToContent.WidthAndHeight
               },
               Window,
               "Orders.PriceSelection.Title.Label",
               () =>
               {
                   // The selected price is applied only when the dialog yields a non-zero value.
                   // The unit value wins over the invoice unit value. If both are null or zero,
                   // the row keeps its current price.
                   if (!requirementModel.ValuePerUnit.IsNullOrZero() || !requirementModel.InvoiceValuePerUnit.IsNullOrZero())
                   {
                       param.ValuePerUnit = !requirementModel.ValuePerUnit.IsNullOrZero() ? requirementModel.ValuePerUnit.Value : requirementModel.InvoiceValuePerUnit.Value;
                   }
               }
           );
        }

        /// <summary>
        /// Pode adicionar ao catálogo de compras?
        /// </summary>
        private bool CanAddToPurchaseCatalog()
        {
            // Se fornecedor é nulo ou há pelo menos uma linha com quantidade ou valor unitário zero, retorna false
            if (Params.FinishedGoodSupplierId.IsNullOrZero() || Params.ValuePerUnits.Any(x => x.ValuePerUnit == 0M || x.Quantity == 0M))
            {
                return false;
            }

            // Catálogos de compras do fornecedor e do produto
            var purchaseCatalogs = DbContext.PurchaseCatalogs.Where(x => !x.IsDeleted && x.SupplierId == Params.FinishedGoodSupplierId && x.ProductId == Cost.Bom.ProductId);

            // Caso haja registros
            if (purchaseCatalogs.Count() != 0)
            {
                // Verifica se nenhuma vigência existente conflita com o período informado
                return purchaseCatalogs.All(x => (DbFunctions.TruncateTime(x.EffectiveDate) < DbFunctions.TruncateTime(Params.EffectiveDate)) ||
                                                 ((DbFunctions.TruncateTime(x.EffectiveDate) > DbFunctions.TruncateTime(Params.EffectiveDate) &&
                                                 (DbFunctions.TruncateTime(x.EffectiveDate) > DbFunctions.TruncateTime(Params.ExpirationDate)))));
            }

            return true;
        }

        /// <summary>
        /// Adiciona ao catálogo de compras
        /// </summary>
        private void AddToPurchaseCatalog()
        {
            // The success message appears only when building the catalog reports true.
            if(PurchaseCatalogModel.BuildPurchaseCatalogFromEstimate(Cost))
            {
                Window.Enqueue(Core.Properties.Resources.PurchaseCatalogs_PurchaseCatalogUpdatedSuccessfully_Title_Label);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Método executado quando inicia a abertura da janela
        /// </summary>
        public override void OnOpen()
        {
            // The screen edits its own Params and copies the cost's values in on open. OnSave
            // copies them back, so the cost changes only when the user saves.
            Params.FinishedGoodSupplierId = Cost.Params.FinishedGoodSupplierId;
            Params.EffectiveDate = Cost.Params.EffectiveDate;
            Params.ExpirationDate = Cost.Params.ExpirationDate;
            Params.ValuePerUnits = Cost.Params.ValuePerUnits;
        }

        /// <summary>
        /// Método executado ao acionar o botão de salvar
        /// </summary>
        public override void OnSave()
        {
            Cost.Params.FinishedGoodSupplierId = Params.FinishedGoodSupplierId;
            Cost.Params.EffectiveDate = Params.EffectiveDate;
            Cost.Params.ExpirationDate = Params.ExpirationDate;
            Cost.Params.ValuePerUnits = Params.ValuePerUnits;
        }

        /// <summary>
        /// Método executado após o tempo de validação
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            // CanAddToPurchaseCatalog depends on database state and on row values that raise no
            // change notice. Re-checking on each validation tick keeps the button state current.
            AddToPurchaseCatalogCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        #endregion
    }
}
