using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System;
using ERP.Core.Interfaces;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using ERP.Core.Models;
using System.Dynamic;
using ERP.Core.ViewModels.GhostProductionManager;

namespace ERP.Core.ViewModels.ProductionManager
{
    /// <summary>
    /// ViewModel to be used to make close and sales for productionOrderrow
    /// we should access throw productionOrderrow viewmodel dialog
    /// </summary>
    public class ProductionManagerCloseProdSalesViewModel : BaseViewModel
    {
        #region Commands
        private DelegateCommand _alignSelectedProductionsCommand;
        public DelegateCommand AlignSelectedProductionsCommand
        {
            get
            {
                if (_alignSelectedProductionsCommand == null)
                {
                    _alignSelectedProductionsCommand = new DelegateCommand((param) => {
                        AlignSelectedProductions();
                    });
                }

                return _alignSelectedProductionsCommand;
            }
        }
        #endregion

        #region Private vars
        private IEnumerable<ProductionOrderRowManagement> _sourceCollection;
        private bool _selectAllOpenRows;
        #endregion

        #region Props
        /// <summary>
        /// Gets or sets the value of Source collection
        /// </summary>
        public IEnumerable<ProductionOrderRowManagement> SourceCollection
        {
            get
            {
                return _sourceCollection;
            }
            set
            {
                _sourceCollection = value;
                NotifyPropertyChanged(nameof(SourceCollection));
            }
        }

        /// <summary>
        /// Available productions to print from the sourcecollection
        /// with checked and without deletion and that should not be 
        /// deleted
        /// </summary>
        public ObservableCollection<ProductionOrderRowManagement> AvailableOpenRows
        {
            get
            {
                // The filter reads as (checked and production row not closed) or (checked and
                // sales close known and false), because && binds tighter than ||; rows whose sales
                // close is null only qualify through the production test.
                return new ObservableCollection<ProductionOrderRowManagement>(SourceCollection.Where(x => x.IsChecked && !x.ProductionOrderRow.IsClosed || x.IsChecked && x.IsSalesClose.HasValue && !x.IsSalesClose.Value).ToList());
            }
        }

        /// <summary>
        /// SelectAll or unselect all
        /// change all the values whenever it gets changed
        /// </summary>
        public bool SelectAllOpenRows
        {
            get
            {
                return _selectAllOpenRows;
            }
            set
            {
                _selectAllOpenRows = value;

                // AvailableOpenRows builds a new collection on every read, so the loop changes the
                // shared row items, not a cached list; the view gets a fresh copy through the
                // later notification.
                if (AvailableOpenRows != null)
                {
                    foreach (var item in AvailableOpenRows)
                    {
                        item.ShouldClose = value;
                    }
                }

                NotifyPropertyChanged(nameof(SelectAllOpenRows));
                NotifyPropertyChanged(nameof(AvailableOpenRows));
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Default cosntructor
        /// </summary>
        public ProductionManagerCloseProdSalesViewModel(IEnumerable<ProductionOrderRowManagement> sourceCollection) : base(false)
        {
            SourceCollection = sourceCollection;
        }
        #endregion

        #region Methods
        /// <summary>
        /// publics the selected productions
        /// by filling the warehouse codes
        /// and refresh the production book
        /// </summary>
        public async Task AlignSelectedProductions()
        {
            // Turn on the main window IsLoading prop
            // dispatching since this is happening in a
            // different thread than the main one
            if (Application.Current.MainWindow != null)
            {
                // Invoke blocks until the UI thread has set the flag, so loading shows before the
                // database work starts.
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = true;
                });
            }

            // Setting closed in the db if needed
            foreach (var x in SourceCollection.Where(x=> x.ShouldClose))
            {
                // p. rows close
                if (!x.ProductionOrderRow.IsClosed)
                {
                    // Reloads the row from the context by order id and row number, skipping
                    // deleted rows, instead of using the displayed instance; a row that is not
                    // found is left open.
                    var row = DbContext.ProductionOrderRows.Where(y => y.ProductionOrderId == x.ProductionOrderRow.ProductionOrderId && y.RowNumber == x.ProductionOrderRow.RowNumber && !y.IsDeleted).FirstOrDefault();

                    if (row != null) 
                    {
                        ProductionOrderRowModel.SetProductionOrderRowIsClosed(DbContext, row, true);
                    }    
                }

                // sales close
                if (x.IsSalesClose == false && x.IsSalesClose != null && x.ProductionOrderRow != null)
                {
                    // The sales row is matched by using the production order id as the sales order
                    // id, with the same row number.
                    var row = DbContext.SalesOrderRows.Where(y => y.SalesOrderId == x.ProductionOrderRow.ProductionOrderId 
                    && y.RowNumber == x.ProductionOrderRow.RowNumber 
                    && !y.IsDeleted).FirstOrDefault();

                    if (row != null) 
                    {
                        row.IsClosed = true;
                    }
                }
                // Saves once per marked row, so rows handled earlier stay closed even if a later
                // one throws.
                DbContext.SaveChanges();
                // Clearing ShouldClose means that running the command again does not try to close
                // the same rows a second time.
                x.ShouldClose = false; // so we do not close it again (some weird behaviour in here)
            }

            // Performing the align after the database has been updated to closed (if necessary)
            foreach (var selectedProduction in SourceCollection)
            {
                // Each row gets its own disposable view model, built from the row id, and the rows
                // are processed one at a time because of the awaits.
                using (var productionOrderRowVM = new ProductionOrderRowProductionManagerViewModel(selectedProduction.ProductionOrderRow.Id, false))
                {
                    await productionOrderRowVM.LoadPallets();
                    await productionOrderRowVM.Manage(false);
                }
            }

            // Turn off the main window IsLoading prop
            // dispatching since this is happening in a
            // different thread than the main one
            if (Application.Current.MainWindow != null)
            {
                Application.Current.MainWindow.Dispatcher.Invoke(() =>
                {
                    IsLoading = false;
                });
            }

            // The window is closed after IsLoading is turned off; if any step throws, neither of
            // these runs.
            Window.Close();
        }
        #endregion

    }
}
