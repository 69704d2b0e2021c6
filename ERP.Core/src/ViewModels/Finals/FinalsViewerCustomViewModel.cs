/*
 * Lets the user pick either a production order row or an outbound product transaction row, then
 * shows the finals viewer that matches the pick. Two search lists are built on first access and
 * filtered to rows that have at least one non-deleted final. Setting either id makes
 * LoadFinalCommand re-check whether it can run. Running the command builds a new viewer control
 * into FinalsViewerUserControl.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.Finals;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.Finals
{
    public class FinalsViewerCustomViewModel : BaseCustomViewModel<FinalModel, Final>
    {
        #region Variables
        /// <summary>
        /// The two ids below act as alternatives: IsNullOrZero treats null and zero alike as unset,
        /// and loading is refused while both are set.
        /// </summary>
        private int? _productionOrderRowId;
        private int? _productTransactionRowId;
        private System.Windows.Controls.UserControl _finalsViewerUserControl;
        private ProductionOrderRowsSearchListViewModel _productionOrderRowsSearchListViewModel;
        private DynaProductTransactionRowsSearchListViewModel _productTransactionRowsSearchListViewModel;

        private DelegateCommand _loadFinalCommand;
        #endregion

        #region Properties
        public int? ProductionOrderRowId
        {
            get { return _productionOrderRowId; }
            // Raising CanExecuteChanged makes bound controls query CanLoadFinal again, so the load
            // action turns on or off as soon as an id changes.
            set
            {
                _productionOrderRowId = value;

                // Check validations
                LoadFinalCommand.RaiseCanExecuteChanged();

                NotifyPropertyChanged(nameof(ProductionOrderRowId));
            }
        }
        public int? ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set
            {
                _productTransactionRowId = value;

                // Check validations
                LoadFinalCommand.RaiseCanExecuteChanged();

                NotifyPropertyChanged(nameof(ProductTransactionRowId));
            }
        }
        /// <summary>
        /// Replaced by LoadFinal on each successful load, and announced through
        /// NotifyPropertyChanged.
        /// </summary>
        public System.Windows.Controls.UserControl FinalsViewerUserControl
        {
            get { return _finalsViewerUserControl; }
            set
            {
                _finalsViewerUserControl = value;

                NotifyPropertyChanged(nameof(FinalsViewerUserControl));
            }
        }
        public ProductionOrderRowsSearchListViewModel ProductionOrderRowsSearchListViewModel
        {
            get
            {
                // The filter is added only when the list is first created, so reading the property
                // again never adds a duplicate where expression.
                if (_productionOrderRowsSearchListViewModel == null)
                {
                    _productionOrderRowsSearchListViewModel = new ProductionOrderRowsSearchListViewModel(Window);

                    // Set additional default where expressions to only get finals with active production order rows
                    _productionOrderRowsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => DbContext.Finals.Any(y => !y.IsDeleted && y.ProductionOrderRowId == x.Id));
                }

                return _productionOrderRowsSearchListViewModel;
            }
        }
        public DynaProductTransactionRowsSearchListViewModel ProductTransactionRowsSearchListViewModel
        {
            get
            {
                if (_productTransactionRowsSearchListViewModel == null)
                {
                    // Both filters apply together, so a row is listed only if its transaction type
                    // has the outbound treatment and a non-deleted final points at it.
                    _productTransactionRowsSearchListViewModel = new DynaProductTransactionRowsSearchListViewModel(Window);

                    // Only show outbound treatment rows, which have finals related to them
                    _productTransactionRowsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.ProductTransaction.TransactionType.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId);

                    // Set additional default where expressions to only get finals with active product transaction rows
                    _productTransactionRowsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => DbContext.Finals.Any(y => !y.IsDeleted && y.ProductTransactionRowId == x.Id));
                }

                return _productTransactionRowsSearchListViewModel;
            }
        }
        public DelegateCommand LoadFinalCommand
        {
            get
            {
                // Created once; its enablement always comes from CanLoadFinal, which is re-queried
                // whenever either id setter runs.
                if (_loadFinalCommand == null)
                    _loadFinalCommand = new DelegateCommand(param => LoadFinal(), param => CanLoadFinal());

                return _loadFinalCommand;
            }
        }
        #endregion

        #region Functions
        public FinalsViewerCustomViewModel() { }

        /// <summary>
        /// For example, ProductionOrderRowId 5 and ProductTransactionRowId 0 skips the first check,
        /// because zero counts as unset. It then returns whether a non-deleted final exists for row
        /// 5. A transaction row id alone returns true without a database query.
        /// </summary>
        private bool CanLoadFinal()
        {
            if (!ProductionOrderRowId.IsNullOrZero() && !ProductTransactionRowId.IsNullOrZero())
                return false;

            if (!ProductionOrderRowId.IsNullOrZero())
                return DbContext.Finals.Any(x => !x.IsDeleted && x.ProductionOrderRowId == ProductionOrderRowId.Value);

            if (!ProductTransactionRowId.IsNullOrZero())
                return true;

            return false;
        }

        private void LoadFinal()
        {
            (System.Windows.Application.Current.MainWindow.DataContext as MainWindowViewModel).MenusViewModel.IsSubLeftMenuExpanded = false;

            // The production row is checked first. If neither id is set, the previous viewer
            // control stays in place, though the sub left menu has already been collapsed.
            if (!ProductionOrderRowId.IsNullOrZero())
            {
                FinalsViewerUserControl = new ProductionFinalsViewer(ProductionOrderRowId.Value);

                return;
            }

            if (!ProductTransactionRowId.IsNullOrZero())
            {
                FinalsViewerUserControl = new SalesFinalsViewer(ProductTransactionRowId.Value);

                return;
            }
        }
        #endregion
    }
}
