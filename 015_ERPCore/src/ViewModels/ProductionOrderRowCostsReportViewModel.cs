using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ProductionOrderRowsReports.DynamicLists;
using ERP.Database;
using ERP.Domain.Components;
using static ERP.Domain.DatabaseContextManager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using MathExtensions = ERP.Domain.Utilities.MathExtensions.MathExtensions;

namespace ERP.Core.ViewModels
{ 
    public class ProductionOrderRowCostsReportViewModel : BaseReportViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {

        #region Properties **************************************************************************************

        CustomersSearchListViewModel _customersSearchListViewModel;
        public CustomersSearchListViewModel CustomersSearchListViewModel
        {
            get
            {
                if (_customersSearchListViewModel == null)
                {
                    // Created lazily on first access so it gets the window that owns this view
                    // model.
                    _customersSearchListViewModel = new CustomersSearchListViewModel(Window);
                }

                return _customersSearchListViewModel;
            }
            set { _customersSearchListViewModel = value; }
        }

        private int? _customerId;
        public int? CustomerId
        {
            get
            {
                return _customerId;
            }
            set
            {
                _customerId = value;
                NotifyPropertyChanged("CustomerId");
            }
        }

        private bool _orderDetail;
        public bool OrderDetail
        {
            get
            {
                return _orderDetail;
            }
            set
            {
                _orderDetail = value;
                NotifyPropertyChanged("OrderDetail");
            }
        }

        private bool _bomDetail;
        public bool BomDetail
        {
            get
            {
                return _bomDetail;
            }
            set
            {
                _bomDetail = value;
                NotifyPropertyChanged("BomDetail");
            }
        }

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get
            {
                return _startDate;
            }
            set
            {
                // A start date later than the current end date is discarded as null rather than
                // kept, so the pair never holds an inverted range; with no end date any start is
                // accepted.
                _startDate = (value <= EndDate || EndDate == null) ? value : null;
                NotifyPropertyChanged("StartDate");
            }
        }

        private DateTime? _endDate;
        public DateTime? EndDate
        {
            get
            {
                return _endDate;
            }
            set
            {
                // An end date earlier than the current start date is discarded as null, mirroring
                // the start date setter; with no start date any end is accepted.
                _endDate = (value >= StartDate || StartDate == null) ? value : null;
                NotifyPropertyChanged("EndDate");
            }
        }

        #endregion Properties ************************************************************************************

        #region Costruttori **************************************************************************************

        public ProductionOrderRowCostsReportViewModel() : base() { }

        #endregion Costruttori ***********************************************************************************

        private ObservableCollection<ProductionOrderRowCostModel> _productionOrderRowCostModels;
        public ObservableCollection<ProductionOrderRowCostModel> ProductionOrderRowCostModels
        {
            get
            {
                return _productionOrderRowCostModels;
            }
            set
            {
                _productionOrderRowCostModels = value;
                NotifyPropertyChanged("ProductionOrderRowCostModels");
            }
        }

        #region Metodi ********************************************************************************************

        public override void CreateReport()
        {
            // Clearing the list and setting the wait cursor first lets the user see that a new
            // report is running; the cursor is reset only after the results are shown.
            DynamicList = null;
            Mouse.OverrideCursor = Cursors.Wait;

            StartReport();

            // Every listed row must be not deleted and belong to a closed order; the optional
            // filters below are added on top of these two.
            List<Expression<Func<ProductionOrderRow, bool>>> expressions = new List<Expression<Func<ProductionOrderRow, bool>>>()
            {
                x => !x.IsDeleted,
                x => x.IsClosed //Solo a commESSA CHIUSA
            };

            // Both null and zero mean no customer filter, so every customer is listed.
            if (!MathExtensions.IsNullOrZero(CustomerId))
            {
                expressions.Add(x => x.Order.CustomerId == CustomerId);
            }

            // The range checks are repeated here so that an inverted pair never adds a filter;
            // each bound is applied alone when the other is null.
            if (StartDate != null && (EndDate == null || StartDate <= EndDate))
            {
                expressions.Add(x => x.Order.Date >= StartDate);
            }

            if (EndDate != null && (StartDate == null || EndDate >= StartDate))
            {
                expressions.Add(x => x.Order.Date <= EndDate);
            }

            // Visibility is limited by the logged-in person: a sales agent sees only customers
            // where they are first or second agent, a commercial sees only customers where they
            // are one of the three commercials. Other users get no such filter.
            AuthenticationEntityModel authenticationEntity = new AuthenticationEntityModel(SessionHandler.GetAuthenticationEntity());
            if (authenticationEntity.PersonalInformationsEntity is SalesAgent agent)
            {
                expressions.Add(x => x.Order.Customer.SalesAgentId == agent.Id || x.Order.Customer.SalesAgent2Id == agent.Id);
            }

            if (authenticationEntity.PersonalInformationsEntity is Commercial commercial)
            {
                expressions.Add(x => x.Order.Customer.CommercialId == commercial.Id || x.Order.Customer.Commercial2Id == commercial.Id || x.Order.Customer.Commercial3Id == commercial.Id);
            }

            // The query and list building run off the UI thread; only the dynamic list, command
            // states and cursor are touched through the dispatcher, since they belong to WPF
            // objects created on the UI thread.
            Task.Run(() =>
            {
                using (ErpDatabaseContainer context = new ErpDatabaseContainer(ConnectionStringsManager.SelectedConnectionString))
                {
                    // The context is created inside the task and disposed at the end of the using
                    // block, so the query results are materialised into the collection before
                    // disposal.
                    ProductionOrderRowCostModels = new ObservableCollection<ProductionOrderRowCostModel>(_performQuery(context, expressions));
                    StopReport();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        DynamicList = new ProductionOrderRowCostsReportDynamicList() { DataContext = ProductionOrderRowCostModels };
                        ExportExcelCommand.RaiseCanExecuteChanged();
                        ExportPdfCommand.RaiseCanExecuteChanged();
                        Mouse.OverrideCursor = null;
                    });
                }
            });
        }

        public override bool CanExportExcel()
        {
            // Export is allowed only once a report has produced at least one row; before the first
            // run the collection is null.
            return ProductionOrderRowCostModels != null && ProductionOrderRowCostModels.Count > 0;
        }

        public async override void ExportExcel()
        {
            DynaExportWindow window = new DynaExportWindow(new ProductionOrderRowCostsReportExportViewModel(ProductionOrderRowCostModels));
            WindowsManager.OpenWindowDialog(window, Window, "EXPORT EXCEL");
        }

        #endregion Metodi *****************************************************************************************

    }
}
