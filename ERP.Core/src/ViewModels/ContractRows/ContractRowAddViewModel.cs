/*
 * Backs the form that adds one row to a contract's row collection, which is held by an inner
 * editable contract rows list. The product search is built on first read and filtered to finished
 * goods, and to the contract's customer when it has one. Commands open a price selection dialog
 * that writes the chosen price onto the row, open a charges dialog over a lazily built charges
 * list for the row, and toggle two check flags on the row. Saving adds the row to the father
 * collection once, renumbers the rows that are not deleted, refreshes the list and invokes
 * ExitContent, while cancelling only invokes ExitContent.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.CasesOrders.Sections.RowDetails.SalesOrderRows;
using ERP.Core.UserControls.ContractRows;
using ERP.Core.ViewModels.Charges;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.SalesOrderRows;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.ContractRows
{
    class ContractRowAddViewModel : BaseAddViewModel<ContractRowModel, ContractRow>
    {
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // Built on first read, so FatherEntity must be set by then because its
                    // CustomerId is read below.
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Window);
                    // The filter lambda captures this local.
                    int productType = ProductGroupProductTypes.FinishedGood;
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productType);
                    // CustomerId is cast to int? so IsNullOrZero applies; a zero id adds no
                    // customer filter, so every finished good is offered.
                    if (!((int?)FatherEntity.CustomerId).IsNullOrZero())
                    {
                        // Commas on both sides make the match whole-id: for CustomerId 12 the
                        // searched text is ",12,", found in ",5,12," but not in ",112,".
                        string customerId = $",{FatherEntity.CustomerId.ToString()},";
                        _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerIds.Contains(customerId));
                    }
                }
                return _productsSearchListViewModel;
            }
            set { _productsSearchListViewModel = value; }
        }

        DelegateCommand _priceSelectionCommand;
        public DelegateCommand PriceSelectionCommand
        {
            get
            {
                if (_priceSelectionCommand == null)
                {
                    _priceSelectionCommand = new DelegateCommand(param => OpenPriceSelection());
                }

                return _priceSelectionCommand;
            }
        }

        DelegateCommand _setRowLocksCommand;
        public DelegateCommand SetRowLocksCommand
        {
            get
            {
                if (_setRowLocksCommand == null)
                {
                    // The command parameter is passed through unchanged; SetRowLocks parses it as
                    // a bool.
                    _setRowLocksCommand = new DelegateCommand(param => SetRowLocks(param));
                }

                return _setRowLocksCommand;
            }
        }

        DelegateCommand _openChargesCommand;
        public DelegateCommand OpenChargesCommand
        {
            get
            {
                if (_openChargesCommand == null)
                {
                    _openChargesCommand = new DelegateCommand(param => OpenCharges());
                }

                return _openChargesCommand;
            }
        }

        public Contract FatherEntity { get; set; }
        public Func<Task> ExitContent { get; set; }
        public int? ProductId
        {
            get => Model.Entity.ProductId;
            set
            {
                // A null selection is coalesced to the default value of the entity's ProductId
                // type.
                Model.Entity.ProductId = value ?? default;
                NotifyPropertyChanged(nameof(ProductId));
                // The model's decimals properties are raised as well, so bindings re-read them
                // after the product changes.
                Model.NotifyPropertyChanged(nameof(Model.ParsedPriceDecimalsNumber));
                Model.NotifyPropertyChanged(nameof(Model.DecimalsNumber));
            }
        }

        private ChargesInnerEditableListViewModel _chargesInnerEditableListViewModel;
        public ChargesInnerEditableListViewModel ChargesInnerEditableListViewModel
        {
            get
            {
                if (_chargesInnerEditableListViewModel == null)
                {
                    // Created on first read, bound to the source list's contract, this row and its
                    // Charges collection, and sharing the source list's DbContext; the source list
                    // must be a ContractRowsInnerEditableListViewModel or the cast yields null.
                    _chargesInnerEditableListViewModel = new ChargesInnerEditableListViewModel((SourceInnerEditableListViewModel as ContractRowsInnerEditableListViewModel).FatherEntity, Model.Entity, Model.Entity.Charges, SourceInnerEditableListViewModel.DbContext, false);
                }
                return _chargesInnerEditableListViewModel;
            }
        }

        public ContractRowAddViewModel(BaseInnerEditableListViewModel<ContractRowModel, ContractRow> editableListViewModel, ContractRowModel entityModel, Contract fatherEntity, Func<Task> exitContent, DynaWindow mainWindow) : base(editableListViewModel, entityModel)
        {
            FatherEntity = fatherEntity;
            ExitContent = exitContent;
            Window = mainWindow;
            // A new row starts with the current date and time as its expiration date.
            Model.Entity.ExpirationDate = DateTime.Now;
        }

        public override async Task<bool> SaveAsync()
        {
            // The Contains check keeps a second save of the same row from adding it twice.
            if (!SourceInnerEditableListViewModel.FatherCollection.Contains(Model.Entity))
            {
                SourceInnerEditableListViewModel.FatherCollection.Add(Model.Entity);
                
                // Rows flagged IsDeleted are skipped and keep their old number; the rest are
                // numbered from 1 in collection order, e.g. A, B (deleted), C, new D become 1,
                // unchanged, 2, 3.
                System.Collections.Generic.List<ContractRow> usableEntities = SourceInnerEditableListViewModel.FatherCollection.Where(x => !x.IsDeleted).ToList();
                foreach (ContractRow usableEntity in usableEntities)
                {
                    usableEntity.RowNumber = usableEntities.IndexOf(usableEntity) + 1;
                }
            }
            // The list is told that ModelsList changed, and its cached row item view models are
            // cleared.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(BaseInnerEditableListViewModel<ContractRowModel, ContractRow>.ModelsList));
            (SourceInnerEditableListViewModel as ContractRowsInnerEditableListViewModel).ContractRowsCollectionItemViewModels = null;
            // ExitContent is not awaited, so SaveAsync returns true before it completes.
            ExitContent.Invoke();
            return true;
        }

        public override async Task CancelAsync()
        {
            ExitContent.Invoke();
        }

        public void SetRowLocks(object flag)
        {
            // The flag is parsed from its string form: "True" toggles the quantity check, "False"
            // toggles the expiration date check, and a non-boolean string makes bool.Parse throw.
            if (bool.Parse(flag.ToString()))
            {
                Model.Entity.isQuantityCheckEnabled = !Model.Entity.isQuantityCheckEnabled;
            }
            else
            {
                Model.Entity.isExpirationDateCheckEnabled = !Model.Entity.isExpirationDateCheckEnabled;
            }
        }

        public void OpenCharges()
        {
            // The charges list gets this window as its Window before the dialog opens.
            DynaWindow window = new Child(new ERP.Core.UserControls.ContractRows.Charges() { DataContext = ChargesInnerEditableListViewModel });
            ChargesInnerEditableListViewModel.Window = window;
            window.ShowMaxRestoreButton = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            window.WindowState = System.Windows.WindowState.Normal;

            WindowsManager.OpenWindowDialogNoDispose(window, Properties.Resources.Views_MainWindow_Menu_Items_Charges_Text);
        }

        public void OpenPriceSelection()
        {
            // Customer and date come from the source list's contract, the date falling back to
            // today when it is null, while the currency comes from FatherEntity.
            int customerId = (SourceInnerEditableListViewModel as ContractRowsInnerEditableListViewModel).FatherEntity.CustomerId;
            DateTime priceSelectionDate = (SourceInnerEditableListViewModel as ContractRowsInnerEditableListViewModel).FatherEntity.Date ?? DateTime.Today;

            PriceSelection priceSelection = new PriceSelection();
            priceSelection.DataContext = new PriceSelectionViewModel(Model.Entity.ProductId,
                                                                     Model.Entity.Quantity,
                                                                     FatherEntity.CurrencyId,
                                                                     priceSelectionDate,
                                                                     customerId,
                                                                     price =>
                                                                     {
                                                                         // The dialog's callback writes the selected price
                                                                         // straight onto the row entity.
                                                                         Model.Entity.Price = price;
                                                                     });

            Child window = new Child(priceSelection);
            window.SizeToContent = SizeToContent.WidthAndHeight;

            WindowsManager.OpenWindowDialog(window, Window, "Orders.PriceSelection.Title.Label");
        }

        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first; disposedValue keeps the owned view models from being
            // disposed twice.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Reading the property here creates the search list if it was never used, only
                    // to dispose it.
                    ProductsSearchListViewModel.Dispose();
                    ProductsSearchListViewModel = null;

                    // Same for the charges list: the getter builds it if needed before it is
                    // disposed.
                    ChargesInnerEditableListViewModel.Dispose();
                    _chargesInnerEditableListViewModel = null;

                }
                disposedValue = true;
            }
        }
    }
}
