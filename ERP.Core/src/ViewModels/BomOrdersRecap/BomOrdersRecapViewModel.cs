/*
 * Lists sales order rows for a product, or for a given set of rows. From the list the user can
 * open each row's order in an edit window. When the Jalvovik_BI database exists, the user can also
 * open the finals view of the row's linked production order row. Rows sit in ModelsList, and both
 * commands receive the clicked row as their parameter. After an edit, the row is read again so the
 * list shows the saved data.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ProductionOrderRowFinals;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace ERP.Core.ViewModels.BomOrdersRecap
{
    public class BomOrdersRecapViewModel : Base.BaseViewModel
    {
        private DelegateCommand _openOrderCommand;
        private DelegateCommand _checkAndLoadCombinationsCommand;
        private bool? _hasJalvovik_BI;

        private ObservableCollection<SalesOrderRowModel> _modelsList;

        public DelegateCommand OpenOrderCommand
        {
            get
            {
                // While CanDispose is true no command is created, so the getter returns null until
                // one has been built.
                if (_openOrderCommand == null && !CanDispose)
                {
                    _openOrderCommand = new DelegateCommand(param => OpenOrder(param as SalesOrderRowModel)
                        , param => CanOpenOrder());
                }
                return _openOrderCommand;
            }
        }

        public DelegateCommand CheckAndLoadCombinationsCommand
        {
            get
            {
                if (_checkAndLoadCombinationsCommand == null && !CanDispose)
                {
                    // Besides the database check, the row must carry a production order row with
                    // an entity, or the action stays disabled for that row.
                    _checkAndLoadCombinationsCommand = new DelegateCommand(param => CheckAndLoadCombinations(param as SalesOrderRowModel)
                        , param => CanCheckAndLoadCombinations() && HasLinkedProductionOrderRow(param as SalesOrderRowModel));
                }
                return _checkAndLoadCombinationsCommand;
            }
        }

        public bool? HasJalvovik_BI
        {
            get
            {
                // The database lookup runs on first read only, and later reads return the cached
                // result.
                if (_hasJalvovik_BI == null)
                {
                    _hasJalvovik_BI = DbContext.GetIfDBExists("Jalvovik_BI");
                }
                return _hasJalvovik_BI;
            }
        }

        public ObservableCollection<SalesOrderRowModel> ModelsList
        {
            get { return _modelsList; }
            set
            {
                _modelsList = value;
                NotifyPropertyChanged("ModelsList");
            }
        }

        /// <summary>
        /// Loads rows for productId through GetSalesOrderRowModels and passes count along; count is
        /// 10 unless the caller gives another value.
        /// </summary>
        public BomOrdersRecapViewModel(int productId, int count = 10)
            : base(true)
        {
            _modelsList = new ObservableCollection<SalesOrderRowModel>(SalesOrderRowModel.GetSalesOrderRowModels(productId, count));
        }

        public BomOrdersRecapViewModel(IEnumerable<SalesOrderRowModel> items)
            : base(true)
        {
            _modelsList = new ObservableCollection<SalesOrderRowModel>(items);
        }

        public bool CanOpenOrder()
        {
            return true;
        }

        public void OpenOrder(SalesOrderRowModel model)
        {
            // The callback runs after the edit window and replaces the list item's Entity with a
            // new query for the same Id, including Product and Order. It then raises Entity so
            // bindings read it again. FirstOrDefault sets Entity to null if the row can no longer
            // be found.
            OrderRowsViews.OrderRowsViewListViewModel.OpenEditWindow(model.Entity.SalesOrderId, () =>
            {
                DbContext.Dispose();
                DbContext = null;
                _modelsList[_modelsList.IndexOf(model)].Entity = DbContext.SalesOrderRows.Include("Product").Include("Order")
                    .FirstOrDefault(x => x.Id == model.Entity.Id);
                model.NotifyPropertyChanged("Entity");
            });
        }

        public bool CanCheckAndLoadCombinations()
        {
            // Value assumes the database check has already produced a result. The combinations
            // view is offered only when the Jalvovik_BI database exists.
            return HasJalvovik_BI.Value;
        }

        public async Task CheckAndLoadCombinations(SalesOrderRowModel model)
        {
            // Repeats the command's check, so a direct call with a row that has no production
            // order row returns without opening anything.
            if (!HasLinkedProductionOrderRow(model))
            {
                return;
            }
            // The finals control is keyed by the Id of the linked production order row and opens
            // maximized in the centre of the screen.
            Child child = new Child(new UserControls.ProductionOrderRowFinals.ProductionOrderRowFinals(model.ProductionOrderRowModel.Entity.Id))
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            };
            WindowsManager.OpenWindow(child, Resources.BomCorrugatorHistory_BomCorrugatorHistory_Label);
        }

        private static bool HasLinkedProductionOrderRow(SalesOrderRowModel model)
        {
            return model != null && model.ProductionOrderRowModel != null && model.ProductionOrderRowModel.Entity != null;
        }
    }
}
