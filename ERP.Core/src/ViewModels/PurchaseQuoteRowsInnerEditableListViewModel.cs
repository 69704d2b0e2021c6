/*
 * Manages the rows of one purchase quote as an editable list over the quote's row collection
 * (FatherCollection) and a shared ErpDatabaseContainer. Rows are added in one of two ways: through
 * the add form for an ordinary row, or by first creating a stereo definition product and then
 * adding a row for it. Both ways are offered in AddTypes and share the CanAdd check. Edit opens
 * the edit form for one row. After an add or edit window closes, ModelsList is announced and the
 * cached per-row view model list is set to null, so it is rebuilt from the current rows on the
 * next read.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Products;
using ERP.Core.UserControls.PurchaseQuoteRows;
using ERP.Core.ViewModels.Quotes;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ERP.Core.Properties;
using ERP.Core.ViewModels.PurchaseQuoteRows;

namespace ERP.Core.ViewModels
{
    public class PurchaseQuoteRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<PurchaseQuoteRowModel, PurchaseQuoteRow>
    {
        #region Variáveis

        private List<CustomAddType> _addTypes;

        #endregion

        #region Variáveis

        private bool _isEditMode;

        private PurchaseQuoteRowCollectionItemViewModel _selectedPurchaseQuoteRowCollectionItemViewModel;

        private List<PurchaseQuoteRowCollectionItemViewModel> _purchaseQuoteRowCollectionItemsViewModel;

        private DelegateCommand _addStereoDefinitionRowCommand;

        #endregion

        #region Propriedades

        /// <summary>
        /// The purchase quote that owns the rows, given at construction.
        /// </summary>
        public ERP.Database.PurchaseQuote FatherEntity { get; set; }

        public List<CustomAddType> AddTypes
        {
            get
            {
                if (_addTypes == null)
                {
                    _addTypes = new List<CustomAddType>();
                    // Two add choices: an ordinary row through the base AddCommand, and a stereo
                    // definition row through AddStereoDefinitionRowCommand.
                    _addTypes.Add(new CustomAddType(Resources.PurchaseQuoteRows_PurchaseQuoteRowAdd_Title_Label, null, PackIconKind.ExpansionCard, AddCommand));
                    _addTypes.Add(new CustomAddType(Resources.StereoDefinitions_StereoDefinitionAdd_Title_Label, null, PackIconKind.Cube, AddStereoDefinitionRowCommand));
                }
                return _addTypes;
            }
        }

        /// <summary>
        /// Copied into row view models only when they are built, so a change reaches existing rows
        /// only after PurchaseQuoteRowCollectionItemsViewModel is reset to null.
        /// </summary>
        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                _isEditMode = value;
                NotifyPropertyChanged(nameof(IsEditMode));
            }
        }

        public PurchaseQuoteRowCollectionItemViewModel SelectedPurchaseQuoteRowCollectionItemViewModel
        {
            get => _selectedPurchaseQuoteRowCollectionItemViewModel;
            set
            {
                _selectedPurchaseQuoteRowCollectionItemViewModel = value;
                NotifyPropertyChanged(nameof(SelectedPurchaseQuoteRowCollectionItemViewModel));
            }
        }

        public List<PurchaseQuoteRowCollectionItemViewModel> PurchaseQuoteRowCollectionItemsViewModel
        {
            get
            {
                if (_purchaseQuoteRowCollectionItemsViewModel == null)
                {
                    // Built on the first read after a reset: one item view model for each entry of
                    // ModelsList, each sharing this list's window and DbContext, with IsEditMode
                    // copied from this list at that moment.
                    _purchaseQuoteRowCollectionItemsViewModel = ModelsList.Select(x => new PurchaseQuoteRowCollectionItemViewModel(x, Window, DbContext)).ToList();

                    _purchaseQuoteRowCollectionItemsViewModel.ForEach(x => x.IsEditMode = IsEditMode);
                }

                return _purchaseQuoteRowCollectionItemsViewModel;
            }
            set
            {
                // Setting null discards the cache, and the notification makes bindings re-read the
                // getter, which rebuilds it.
                _purchaseQuoteRowCollectionItemsViewModel = value;
                NotifyPropertyChanged(nameof(PurchaseQuoteRowCollectionItemsViewModel));
            }
        }

        public DelegateCommand AddStereoDefinitionRowCommand
        {
            get
            {
                if (_addStereoDefinitionRowCommand == null)
                {
                    // Uses the same CanAdd test as the ordinary add command.
                    _addStereoDefinitionRowCommand = new DelegateCommand(param => AddStereoDefinitionRow(param), param => CanAdd(param));
                }
                return _addStereoDefinitionRowCommand;
            }
        }

        #endregion

        #region Métodos

        public PurchaseQuoteRowsInnerEditableListViewModel(ObservableCollection<PurchaseQuoteRow> fatherCollection, ERP.Database.PurchaseQuote fatherEntity, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            FatherEntity = fatherEntity;
        }

        public override void Add(object param)
        {
            // The form gets a new empty row. That row only reaches FatherCollection if the form's
            // save adds it.
            PurchaseQuoteRowAdd userControl = new PurchaseQuoteRowAdd(this, new PurchaseQuoteRowModel(new PurchaseQuoteRow()));

            var window = new AddWindow(userControl, false);

            // When the window closes, the list and the row view models refresh, whether or not a
            // row was saved.
            WindowsManager.OpenWindowDialog(window, Window, "PurchaseQuoteRows.PurchaseQuoteRowAdd.Title.Label", () =>
            {
                NotifyPropertyChanged(nameof(ModelsList));
                PurchaseQuoteRowCollectionItemsViewModel = null;
            });
        }

        public async Task AddStereoDefinitionRow(object param)
        {
            // The printing mode is asked for first and is passed into the product form.
            var printingModeId = await ProductsEditableListViewModel.PromptPrintingModeId(CurrentWindow);

            //Mostrar formulario e esperar pelo modelo
            var window = new AddWindow(new StereoDefinitionProductAdd(null, new ProductModel(new Product()), printingModeId), false);
            // Manual sizing keeps the maximized window at full size instead of resizing it to its
            // content.
            window.WindowState = WindowState.Maximized;
            window.SizeToContent = SizeToContent.Manual;

            //Após guardar o model proveniente do formulario, adicionar linha
            WindowsManager.OpenWindow(window, "Products.ProductAdd.Title.Label", () =>
            {
                // A product counts as saved only when the form's entity has a non-zero Id, so
                // closing without saving adds no row.
                var vm = window.DataContext as StereoDefinitionProductAddViewModel;

                if (vm != null && !MathExtensions.IsNullOrZero(vm.Model.Entity.Id))
                {
                    // The new row takes the product's Id and its three descriptions, with quantity
                    // 1 and today's date as the shipping date.
                    PurchaseQuoteRow entity = new PurchaseQuoteRow()
                    {
                        ProductId = vm.Model.Entity.Id,
                        Description1 = vm.Model.Entity.Description1,
                        Description2 = vm.Model.Entity.Description2,
                        Description3 = vm.Model.Entity.Description3,
                        Quantity = 1,
                        ShippingDate = DateTime.Today,
                    };

                    if (!FatherCollection.Contains(entity))
                    {
                        FatherCollection.Add(entity);
                    }

                    // Same refresh as after the ordinary add form.
                    NotifyPropertyChanged(nameof(ModelsList));
                    PurchaseQuoteRowCollectionItemsViewModel = null;
                }
            });
        }

        public override void Edit(PurchaseQuoteRowModel model)
        {
            var userControl = new PurchaseQuoteRowEdit(this, model);
            var window = new EditWindow(userControl, false);
            // When the window closes, the list and the row view models are rebuilt.
            WindowsManager.OpenWindowDialog(window, Window, "PurchaseQuoteRows.PurchaseQuoteRowEdit.Title.Label", () =>
            {
                NotifyPropertyChanged(nameof(ModelsList));
                PurchaseQuoteRowCollectionItemsViewModel = null;
            });
        }

        public override void Delete(PurchaseQuoteRowModel model)
        {
        }

        public override PurchaseQuoteRowModel ModelBuilder(PurchaseQuoteRow entity)
        {
            // Each call wraps the entity in a new model. Nothing is cached.
            return new PurchaseQuoteRowModel(entity);
        }

        #endregion
    }
}
