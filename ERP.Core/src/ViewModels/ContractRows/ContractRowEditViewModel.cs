/*
 * Backs editing of a row that is already in the contract rows list, with the same lazy product
 * search, charges list, charges dialog and lock toggles as the add form, but no price selection
 * command. Saving adds nothing; it only refreshes the list and invokes ExitContent. Deleting asks
 * BeforeDelete, prompts the user, removes the row from the father collection and, when the
 * DbContext tracks it, from its set, then renumbers the remaining rows, refreshes the list and
 * exits. Unlike the add form, the constructor leaves the row's expiration date as it is.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ContractRows;
using ERP.Core.ViewModels.Charges;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.ContractRows
{
    class ContractRowEditViewModel : BaseEditViewModel<ContractRowModel, ContractRow>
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
                    int productType = ProductGroupProductTypes.FinishedGood;
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productType);
                    // A null or zero customer id adds no customer filter, so all finished goods
                    // are offered.
                    if (!((int?)FatherEntity.CustomerId).IsNullOrZero())
                    {
                        // For CustomerId 12 the searched text is ",12,", matching ",5,12," but not
                        // ",112,".
                        string customerId = $",{FatherEntity.CustomerId.ToString()},";
                        _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CustomerIds.Contains(customerId));
                    }
                }
                return _productsSearchListViewModel;
            }
            set { _productsSearchListViewModel = value; }
        }

        DelegateCommand _setRowLocksCommand;
        public DelegateCommand SetRowLocksCommand
        {
            get
            {
                if (_setRowLocksCommand == null)
                {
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
                // The model's decimals properties are raised too, so bindings re-read them after
                // the product changes.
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
                    // Created on first read over this row's Charges collection, sharing the source
                    // list's DbContext; the source list must be a
                    // ContractRowsInnerEditableListViewModel.
                    _chargesInnerEditableListViewModel = new ChargesInnerEditableListViewModel((SourceInnerEditableListViewModel as ContractRowsInnerEditableListViewModel).FatherEntity, Model.Entity, Model.Entity.Charges, SourceInnerEditableListViewModel.DbContext, false);
                }
                return _chargesInnerEditableListViewModel;
            }
        }

        public ContractRowEditViewModel(BaseInnerEditableListViewModel<ContractRowModel, ContractRow> innerEditableListViewModel, ContractRowModel model, Contract fatherEntity, Func<Task> exitContent, DynaWindow mainWindow) : base(innerEditableListViewModel, model, null)
        {
            FatherEntity = fatherEntity;
            ExitContent = exitContent;
            Window = mainWindow;
        }

        public override async Task<bool> SaveAsync()
        {
            // The row is already in the collection, so saving only signals ModelsList and clears
            // the list's cached row item view models.
            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(BaseInnerEditableListViewModel<ContractRowModel, ContractRow>.ModelsList));
            (SourceInnerEditableListViewModel as ContractRowsInnerEditableListViewModel).ContractRowsCollectionItemViewModels = null;
            ExitContent.Invoke();
            return true;
        }

        /// <summary>
        /// Overrides with async void, so callers cannot await the prompt or the deletion.
        /// </summary>
        public async override void DeleteCommandAction()
        {
            if (!BeforeDelete())
            {
                return;
            }

            // Removal happens only when the prompt returns true.
            bool res = await DialogsManager.PromptDeletionDialog(Window);

            if (res == true)
            {
                Delete();
            }

            // AfterDelete runs whether or not the user confirmed.
            AfterDelete();
        }

        public override void Delete()
        {
            // The row leaves the visible collection first, whatever its tracking state.
            SourceInnerEditableListViewModel.FatherCollection.Remove(Model.Entity);
            
            // The order row might be new but haven't been added to the collection yet (the save button hasn't been pressed for the current order row yet).
            // By checking the state of it, we can behave accordingly.
            if (SourceInnerEditableListViewModel.DbContext.Entry(Model.Entity).State != System.Data.Entity.EntityState.Detached)
            {
                // In Entity Framework 6, removing an Added entry detaches it, while an Unchanged
                // or Modified entry is marked Deleted for the next SaveChanges.
                SourceInnerEditableListViewModel.DbContext.Set<ContractRow>().Remove(Model.Entity);
            }

            // The remaining non-deleted rows are renumbered from 1, so deleting row 2 of rows 1,
            // 2, 3 leaves rows numbered 1 and 2.
            System.Collections.Generic.List<ContractRow> usableEntities = SourceInnerEditableListViewModel.FatherCollection.Where(x => !x.IsDeleted).ToList();
            foreach (ContractRow usableEntity in usableEntities)
            {
                usableEntity.RowNumber = usableEntities.IndexOf(usableEntity) + 1;
            }

            SourceInnerEditableListViewModel.NotifyPropertyChanged(nameof(BaseInnerEditableListViewModel<ContractRowModel, ContractRow>.ModelsList));
            (SourceInnerEditableListViewModel as ContractRowsInnerEditableListViewModel).ContractRowsCollectionItemViewModels = null;
            // ExitContent is not awaited.
            ExitContent.Invoke();
        }

        public void SetRowLocks(object flag)
        {
            // "True" toggles the quantity check and "False" the expiration date check; anything
            // else makes bool.Parse throw.
            if (bool.Parse(flag.ToString()))
            {
                Model.Entity.isQuantityCheckEnabled = !Model.Entity.isQuantityCheckEnabled;
            }
            else
            {
                Model.Entity.isExpirationDateCheckEnabled = !Model.Entity.isExpirationDateCheckEnabled;
            }
        }

        public async override Task CancelAsync()
        {
            ExitContent.Invoke();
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

        private bool disposedValue;
        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first; disposedValue guards against disposing twice.
            base.Dispose(disposing);
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Reading the property creates the search list if it was never used, only to
                    // dispose it; the charges getter below behaves the same way.
                    ProductsSearchListViewModel.Dispose();
                    ProductsSearchListViewModel = null;

                    ChargesInnerEditableListViewModel.Dispose();
                    _chargesInnerEditableListViewModel = null;
                }
                disposedValue = true;
            }
        }
    }
}
