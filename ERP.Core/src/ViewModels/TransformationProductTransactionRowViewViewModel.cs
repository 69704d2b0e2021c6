using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Class <c> TransformationProductTransactionRowViewViewModel </c> inherits from <c> BaseViewViewModel </c>
    /// and models <c> ProductTransactionRow </c> view parameters. 
    /// </summary>
    public class TransformationProductTransactionRowViewViewModel : BaseViewViewModel<ProductTransactionRowModel, ProductTransactionRow>
    {
        private string _modeButtonText;
        private PackIconKind _modeButtonIcon;
        private ProductsSearchListViewModel _productsSearchListViewModel;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        private DelegateCommand _showPalletsListCommand;

        /// <summary>
        /// The value of the transformation product transaction row main quantity.
        /// </summary>
        public decimal TransformationMainQuantity
        {
            // Shown as a positive value whatever the direction; for example a stored main quantity
            // of -12.5 displays as 12.5, and the direction is carried by the mode instead.
            get => Math.Abs(Model.Entity.MainQuantity);
        }

        /// <summary>
        /// The value of the transformation product transaction row alternative quantity.
        /// </summary>
        public decimal TransformationAlternativeQuantity
        {
            get => Math.Abs(Model.Entity.AlternativeQuantity);
        }

        /// <summary>
        /// The value of the transformation product transaction row value per unit.
        /// </summary>
        public decimal TransformationValuePerUnit
        {
            // A missing value per unit displays as 0.
            get => Model.Entity.ValuePerUnit == null ? 0 : (decimal)Model.Entity.ValuePerUnit;
        }

        /// <summary>
        /// Cache for the lazily loaded transaction type; null means not yet loaded.
        /// </summary>
        private TransactionTypeModel _transactionTypeModel { get; set; }

        /// <summary>
        /// Model of the product transaction row transaction type.
        /// </summary>
        public TransactionTypeModel TransactionTypeModel
        {
            // Loaded once per view model from a fresh context and cached; First throws if the row
            // with this Id is not in the database, so a row not yet saved cannot be shown here.
            get
            {
                if (_transactionTypeModel == null)
                {
                    using (ErpDatabaseContainer databaseContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The transaction and its type are fetched explicitly through Include, and
                        // the query runs with no tracking, so the entity graph does not depend on
                        // the disposed context.
                        databaseContext.Configuration.LazyLoadingEnabled = false;

                        var productTransactionRow =

                            databaseContext.ProductTransactionRows.Include(x => x.ProductTransaction).Include(x => x.ProductTransaction.TransactionType)
                            .Where(x => x.Id == Model.Entity.Id)
                            .AsNoTracking().First();

                        var transactionType = productTransactionRow.ProductTransaction.TransactionType;

                        _transactionTypeModel = new TransactionTypeModel(transactionType);
                    }
                }

                return _transactionTypeModel;
            }
        }

        private ComboBoxItemsListViewModel _modeComboBoxItemsListViewModel { get; set; }

        /// <summary>
        /// View model of the falgs list of the transformation mode.
        /// </summary>
        public ComboBoxItemsListViewModel ModeComboBoxItemsListViewModel
        {
            get
            {
                if (_modeComboBoxItemsListViewModel == null)
                {
                    // The list is built on first access and the same instance is reused
                    // afterwards; the constructors read it to find the translated name of the mode
                    // id.
                    _modeComboBoxItemsListViewModel = new ComboBoxItemsListViewModel("TransformationTypes", nameof(Database.ComboBoxItem.Name));
                }

                return _modeComboBoxItemsListViewModel;
            }
        }

        /// <summary>
        /// The text value of the mode button content.
        /// </summary>
        public string ModeButtonText
        {
            get => _modeButtonText;
            set
            {
                _modeButtonText = value;
                NotifyPropertyChanged(nameof(ModeButtonText));
            }
        }

        /// <summary>
        /// The icon value of the mode button content.
        /// </summary>
        public PackIconKind ModeButtonIcon
        {
            get => _modeButtonIcon;
            set
            {
                _modeButtonIcon = value;
                NotifyPropertyChanged(nameof(ModeButtonIcon));
            }
        }

        /// <summary>
        /// The view model of the products search list.
        /// </summary>
        public ProductsSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // The search list starts positioned on the row's current product and is
                    // created only once.
                    _productsSearchListViewModel = new ProductsSearchListViewModel(Model.Entity.ProductId, Window);
                }

                return _productsSearchListViewModel;
            }
        }

        /// <summary>
        /// The view model of the production order rows search list.
        /// </summary>
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    // A row with no production order row passes 0 as the initial selection.
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Model.Entity.ProductionOrderRowId.GetValueOrDefault(), Window);
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }

        public DelegateCommand ShowPalletsListCommand
        {
            get
            {
                if (_showPalletsListCommand == null)
                {
                    // The command parameter is ignored; each execution toggles the pallet list.
                    _showPalletsListCommand = new DelegateCommand(param =>
                    {
                        ShowPalletsList();
                    });
                }

                return _showPalletsListCommand;
            }
        }

        /// <summary>
        /// First constructor of the class <c> TransformationProductTransactionRowViewViewModel </c>.
        /// </summary>
        /// <param name="innerViewEditableListViewModel"> Parent inner editable list view model of the base view view model in question. </param>
        /// <param name="model"> Model of the OLD database entity <c> ProductTransactionRow </c>. </param>
        public TransformationProductTransactionRowViewViewModel
            (BaseInnerEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> innerViewEditableListViewModel,
            ProductTransactionRowModel model) : base(innerViewEditableListViewModel, model)
        {
            // The flag stays true for the whole constructor body and is reset only at its end; if
            // any step throws, including First below, it is never reset.
            Model.IsConstructorRunning = true;

            if (Model.IsUdcHandled)
            {
                // Rows handled by UDC always open with the pallet list shown; for other rows the
                // visibility is left as the model has it.
                Model.IsPalletsListVisible = true;
            }

            // Handlers are detached before the mode id and pallet flags are set below, so those
            // assignments do not reach the handlers that RemovePropertyChangedEvents unhooks.
            RemovePropertyChangedEvents();

            // Zero counts as unload as well as negative, so only a strictly positive main quantity
            // selects load mode; the sign of the stored quantity is the sole source of the initial
            // mode.
            if (Model.Entity.MainQuantity > 0)
            {
                Model.TransformationModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load");
            }
            else
            {
                // Refresh of the mode id is switched off before the pallets are checked and the
                // unload id is assigned, so those assignments happen with the flag already false;
                // moving this line after them changes what the model sees while they run.
                Model.RefreshTransformationModeId = false;
                // For an unload row every pallet in the list starts checked; a load row leaves the
                // pallets' checked state as it was.
                foreach (ProductTransactionRowPalletModel productTransactionRowPallet in Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList)
                {
                    productTransactionRowPallet.IsChecked = true;
                }
                Model.TransformationModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload");
            }

            // The icon follows the id just assigned, so a load row gets the up arrow and any other
            // id the down arrow; the button text must match an item in the TransformationTypes
            // list, or First throws.
            if (Model.TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load"))
            {
                ModeButtonIcon = PackIconKind.ArrowUpBold;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == Model.TransformationModeId).First().Translated;
            }
            else
            {
                ModeButtonIcon = PackIconKind.ArrowDownBold;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == Model.TransformationModeId).First().Translated;
            }

            Model.IsConstructorRunning = false;
        }

        /// <summary>
        /// Second constructor of the class <c> TransformationProductTransactionRowViewViewModel </c>.
        /// </summary>
        /// <param name="editableListViewModel"> Parent editable list view model of the base view view model in question. </param>
        /// <param name="model"> Model of the OLD database entity <c> ProductTransactionRow </c>. </param>
        public TransformationProductTransactionRowViewViewModel
            (IEditableListViewModel<ProductTransactionRowModel, ProductTransactionRow> editableListViewModel,
            ProductTransactionRowModel model) : base(editableListViewModel, model)
        {
            Model.IsConstructorRunning = true;

            if (Model.IsUdcHandled)
            {
                Model.IsPalletsListVisible = true;
            }

            RemovePropertyChangedEvents();

            // Same mode selection as the first constructor; keep the three constructors in step
            // when changing any of them.
            if (Model.Entity.MainQuantity > 0)
            {
                Model.TransformationModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load");
            }
            else
            {
                Model.RefreshTransformationModeId = false;
                foreach (ProductTransactionRowPalletModel productTransactionRowPallet in Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList)
                {
                    productTransactionRowPallet.IsChecked = true;
                }
                Model.TransformationModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload");
            }

            if (Model.TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load"))
            {
                ModeButtonIcon = PackIconKind.ArrowUpBold;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == Model.TransformationModeId).First().Translated;
            }
            else
            {
                ModeButtonIcon = PackIconKind.ArrowDownBold;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == Model.TransformationModeId).First().Translated;
            }

            Model.IsConstructorRunning = false;
        }

        /// <summary>
        /// Third constructor of the class <c> TransformationProductTransactionRowViewViewModel </c>.
        /// </summary>
        /// <param name="viewListViewModel"> Parent view list view model of the base view view model in question. </param>
        /// <param name="model"> Model of the OLD database entity <c> ProductTransactionRow </c>. </param>
        public TransformationProductTransactionRowViewViewModel
            (IViewListViewModel<ProductTransactionRowModel, ProductTransactionRow> viewListViewModel,
            ProductTransactionRowModel model) : base(viewListViewModel, model)
        {
            Model.IsConstructorRunning = true;

            if (Model.IsUdcHandled)
            {
                Model.IsPalletsListVisible = true;
            }

            RemovePropertyChangedEvents();

            // Same mode selection as the first constructor; keep the three constructors in step
            // when changing any of them.
            if (Model.Entity.MainQuantity > 0)
            {
                Model.TransformationModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load");
            }
            else
            {
                Model.RefreshTransformationModeId = false;
                foreach (ProductTransactionRowPalletModel productTransactionRowPallet in Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList)
                {
                    productTransactionRowPallet.IsChecked = true;
                }
                Model.TransformationModeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Unload");
            }

            if (Model.TransformationModeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.TransformationTypes:Load"))
            {
                ModeButtonIcon = PackIconKind.ArrowUpBold;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == Model.TransformationModeId).First().Translated;
            }
            else
            {
                ModeButtonIcon = PackIconKind.ArrowDownBold;
                ModeButtonText = ModeComboBoxItemsListViewModel.ModelsList.Where(x => x.Entity.Id == Model.TransformationModeId).First().Translated;
            }

            Model.IsConstructorRunning = false;
        }

        /// <summary>
        /// Removes every registered event of the Property Changed delegate from the base model and any specific view related models.
        /// </summary>
        public void RemovePropertyChangedEvents()
        {
            // Both the model's own handlers and the pallet list's handlers are detached. Only the
            // pallets present in the list at this point lose OnCheckedPalletPropertyChanged;
            // pallets added later are not affected.
            Model.UnsetPropertyChangedEvents();

            Model.TransformationProductTransactionRowPalletsEditableListViewModel.PropertyChanged -= Model.TransformationProductTransactionRowPalletsEditableListViewModel.OnProductTransactionRowPalletsEditableListViewModelPropertyChanged;
            foreach (ProductTransactionRowPalletModel productTransactionRowPallet in Model.TransformationProductTransactionRowPalletsEditableListViewModel.ModelsList)
            {
                productTransactionRowPallet.PropertyChanged -= Model.OnCheckedPalletPropertyChanged;
            }
        }

        /// <summary>
        /// Toggles visibility, so two calls restore the original state.
        /// </summary>
        private void ShowPalletsList()
        {
            Model.IsPalletsListVisible = !Model.IsPalletsListVisible;
        }
    }
}
