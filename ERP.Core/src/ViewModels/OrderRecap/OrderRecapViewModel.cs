/*
 * Builds the order recap screen around one production order row, one sales order row, or both, and
 * exposes each recap section as a child view model created on first read. The three constructors
 * decide which row models exist: a sales row alone, a production row with its sales row looked up
 * by order id and row number, or rows loaded by id through DbContext. Each section receives the
 * row model it is built from plus the user's product groups, which the field initializer reads
 * before any constructor body runs. Export captures the screen into a JPEG in the temp folder and
 * opens it.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.OrderRecap.OrderRecapItems;
using ERP.Database;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Core.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.IO;
using ERP.Core.UserControls.OrderRecap;
using ERP.Domain.Utilities;
using System.Drawing.Imaging;
using System.Threading.Tasks;
using LinqKit;
using FluentValidation.Results;
using FluentValidation;
using Notification.Wpf;
using ERP.Core.Properties;
using System.Linq;
using ERP.Database.Views;
using ERP.Domain.Components.NotificationAlert;
using ERP.Core.Components;

namespace ERP.Core.ViewModels.OrderRecap
{
    /// <summary>
    /// Holds no data of its own beyond the two row models and the cached sections, so everything
    /// the screen shows is read through the section properties.
    /// </summary>
    public class OrderRecapViewModel : BaseViewModel
    {
        /// <summary>
        /// Stays null for instances made by the sales-row and production-row constructors.
        /// </summary>
        private System.Windows.Controls.UserControl _windowActions;

        /// <summary>
        /// The actions bar the screen's frame shows for this view.
        /// </summary>
        public System.Windows.Controls.UserControl WindowActions
        {
            get => _windowActions;
            // The change notification lets a frame that bound WindowActions before it was set pick
            // up the actions bar later.
            set
            {
                _windowActions = value;
                NotifyPropertyChanged(nameof(WindowActions));
            }
        }


        /// <summary>
        /// Null means the lookup has not run yet, so a false result is cached just like a true one
        /// and is not queried again.
        /// </summary>
        private bool? _hasJalvovik_BI = default(bool?);
        /// <summary>
        /// Read-only property; callers can only trigger the lookup by reading it.
        /// </summary>
        public bool? HasJalvovik_BI
        {
            get
            {
                if (!_hasJalvovik_BI.HasValue)
                {
                    // The database lookup runs once; its result is cached for later reads.
                    _hasJalvovik_BI = DbContext.GetIfDBExists("Jalvovik_BI");
                }
                return _hasJalvovik_BI;
            }
        }

        /// <summary>
        /// Each cached field below is filled at most once; no code here resets one, so a section
        /// keeps the row model it was first built with.
        /// </summary>
        private RequirementsOrderItemViewModel _requirementsOrderItemViewModel;
        public RequirementsOrderItemViewModel RequirementsOrderItemViewModel
        {
            get
            {
                if (_requirementsOrderItemViewModel == null)
                {
                    // Every section is built lazily on first read and then reused, all sharing the
                    // same user product groups.
                    _requirementsOrderItemViewModel = new RequirementsOrderItemViewModel(ProductionOrderRowModel, _userProductGroups);
                }
                return _requirementsOrderItemViewModel;
            }
        }

        /// <summary>
        /// Built from the production row, so it receives null when the view model was opened from a
        /// sales row only.
        /// </summary>
        private ReservationRowsOrderItemViewModel _reservationRowsOrderItemViewModel;
        public ReservationRowsOrderItemViewModel ReservationRowsOrderItemViewModel
        {
            get
            {
                if (_reservationRowsOrderItemViewModel == null)
                {
                    _reservationRowsOrderItemViewModel = new ReservationRowsOrderItemViewModel(ProductionOrderRowModel, _userProductGroups);
                }
                return _reservationRowsOrderItemViewModel;
            }
        }

        /// <summary>
        /// Built from the production row, with false as its last argument.
        /// </summary>
        private PurchaseOrderRowsOrderItemViewModel _purchaseOrderRowsOrderItemViewModel;
        public PurchaseOrderRowsOrderItemViewModel PurchaseOrderRowsOrderItemViewModel
        {
            get
            {
                if (_purchaseOrderRowsOrderItemViewModel == null)
                {
                    // The false and true flags keep apart two sections of the same type, the plain
                    // one and the Sub one.
                    _purchaseOrderRowsOrderItemViewModel = new PurchaseOrderRowsOrderItemViewModel(ProductionOrderRowModel, _userProductGroups, false);
                }
                return _purchaseOrderRowsOrderItemViewModel;
            }
        }
        
        /// <summary>
        /// Same type as the section above but built with true; the two instances live in separate
        /// fields, so reading one never replaces the other.
        /// </summary>
        private PurchaseOrderRowsOrderItemViewModel _subPurchaseOrderRowsOrderItemViewModel;
        public PurchaseOrderRowsOrderItemViewModel SubPurchaseOrderRowsOrderItemViewModel
        {
            get
            {
                if (_subPurchaseOrderRowsOrderItemViewModel == null)
                {
                    _subPurchaseOrderRowsOrderItemViewModel = new PurchaseOrderRowsOrderItemViewModel(ProductionOrderRowModel, _userProductGroups, true);
                }
                return _subPurchaseOrderRowsOrderItemViewModel;
            }
        }

        /// <summary>
        /// Built from the production row like most sections.
        /// </summary>
        private OrderStatusOrderItemViewModel _orderStatusOrderItemViewModel;
        public OrderStatusOrderItemViewModel OrderStatusOrderItemViewModel
        {
            get
            {
                if (_orderStatusOrderItemViewModel == null)
                {
                    _orderStatusOrderItemViewModel = new OrderStatusOrderItemViewModel(ProductionOrderRowModel, _userProductGroups);
                }
                return _orderStatusOrderItemViewModel;
            }
        }

        private CombinationsOrderItemViewModel _combinationsOrderItemViewModel;
        public CombinationsOrderItemViewModel CombinationsOrderItemViewModel
        {
            get
            {
                if (_combinationsOrderItemViewModel == null)
                {
                    _combinationsOrderItemViewModel = new CombinationsOrderItemViewModel(ProductionOrderRowModel, _userProductGroups);
                }
                return _combinationsOrderItemViewModel;
            }
        }

        /// <summary>
        /// Of the four flag pairs, only false and true, true and true, and true and false are built
        /// here; no section uses both flags false.
        /// </summary>
        private ProductTransactionRowsOrderItemViewModel _productTransactionRowsOrderItemViewModel;
        public ProductTransactionRowsOrderItemViewModel ProductTransactionRowsOrderItemViewModel
        {
            get
            {
                if (_productTransactionRowsOrderItemViewModel == null)
                {
                    // The two flags pick the Sub variants and whether the section shows unload or
                    // load rows, as the property names show.
                    _productTransactionRowsOrderItemViewModel = new ProductTransactionRowsOrderItemViewModel(ProductionOrderRowModel, _userProductGroups, false, true);
                }
                return _productTransactionRowsOrderItemViewModel;
            }
        }
        
        /// <summary>
        /// Differs from the section above only in its first flag, true here.
        /// </summary>
        private ProductTransactionRowsOrderItemViewModel _subUnLoadProductTransactionRowsOrderItemViewModel;
        public ProductTransactionRowsOrderItemViewModel SubUnLoadProductTransactionRowsOrderItemViewModel
        {
            get
            {
                if (_subUnLoadProductTransactionRowsOrderItemViewModel == null)
                {
                    _subUnLoadProductTransactionRowsOrderItemViewModel = new ProductTransactionRowsOrderItemViewModel(ProductionOrderRowModel, _userProductGroups, true, true);
                }
                return _subUnLoadProductTransactionRowsOrderItemViewModel;
            }
        }
        
        /// <summary>
        /// Differs from the Sub unload section only in its second flag, false here.
        /// </summary>
        private ProductTransactionRowsOrderItemViewModel _subLoadProductTransactionRowsOrderItemViewModel;
        public ProductTransactionRowsOrderItemViewModel SubLoadProductTransactionRowsOrderItemViewModel
        {
            get
            {
                if (_subLoadProductTransactionRowsOrderItemViewModel == null)
                {
                    _subLoadProductTransactionRowsOrderItemViewModel = new ProductTransactionRowsOrderItemViewModel(ProductionOrderRowModel, _userProductGroups, true, false);
                }
                return _subLoadProductTransactionRowsOrderItemViewModel;
            }
        }

        /// <summary>
        /// Built from the production row, not the sales row, even though the trips, sales and
        /// invoice sections use the sales row.
        /// </summary>
        private PassiveInvoiceOrderItemViewModel _passiveInvoiceOrderItemViewModel;
        public PassiveInvoiceOrderItemViewModel PassiveInvoiceOrderItemViewModel
        {
            get
            {
                if (_passiveInvoiceOrderItemViewModel == null)
                {
                    _passiveInvoiceOrderItemViewModel = new PassiveInvoiceOrderItemViewModel(ProductionOrderRowModel, _userProductGroups);
                }
                return _passiveInvoiceOrderItemViewModel;
            }
        }

        /// <summary>
        /// Built from the production row.
        /// </summary>
        private TransfersOrderItemViewModel _transfersOrderItemViewModel;
        public TransfersOrderItemViewModel TransfersOrderItemViewModel
        {
            get
            {
                if (_transfersOrderItemViewModel == null)
                {
                    _transfersOrderItemViewModel = new TransfersOrderItemViewModel(ProductionOrderRowModel, _userProductGroups);
                }
                return _transfersOrderItemViewModel;
            }
        }

        private TripsOrderItemViewModel _tripsOrderItemViewModel;
        public TripsOrderItemViewModel TripsOrderItemViewModel
        {
            get
            {
                if (_tripsOrderItemViewModel == null)
                {
                    // Trips, sales and invoices are built from the sales row, so they receive null
                    // when only a production row id was given.
                    _tripsOrderItemViewModel = new TripsOrderItemViewModel(SalesOrderRowModel, _userProductGroups);
                }
                return _tripsOrderItemViewModel;
            }
        }

        /// <summary>
        /// Receives null when the view model was opened from a production row id without a sales
        /// row id.
        /// </summary>
        private SalesOrderItemViewModel _salesOrderItemViewModel;
        public SalesOrderItemViewModel SalesOrderItemViewModel
        {
            get
            {
                if (_salesOrderItemViewModel == null)
                {
                    _salesOrderItemViewModel = new SalesOrderItemViewModel(SalesOrderRowModel, _userProductGroups);
                }
                return _salesOrderItemViewModel;
            }
        }

        /// <summary>
        /// Built from the sales row, like the trips and sales sections.
        /// </summary>
        private InvoiceOrderItemViewModel _invoiceOrderItemViewModel;
        public InvoiceOrderItemViewModel InvoiceOrderItemViewModel
        {
            get
            {
                if (_invoiceOrderItemViewModel == null)
                {
                    _invoiceOrderItemViewModel = new InvoiceOrderItemViewModel(SalesOrderRowModel, _userProductGroups);
                }
                return _invoiceOrderItemViewModel;
            }
        }

        /// <summary>
        /// Built from the production row.
        /// </summary>
        private AvailableBilledStockOrderItemViewModel _availableBilledStockOrderItemViewModel;
        public AvailableBilledStockOrderItemViewModel AvailableBilledStockOrderItemViewModel
        {
            get
            {
                if (_availableBilledStockOrderItemViewModel == null)
                {
                    _availableBilledStockOrderItemViewModel = new AvailableBilledStockOrderItemViewModel(ProductionOrderRowModel, _userProductGroups);
                }
                return _availableBilledStockOrderItemViewModel;
            }
        }

        /// <summary>
        /// Built from the production row.
        /// </summary>
        private DepositsStockOrderItemViewModel _depositsStockOrderItemViewModel;
        public DepositsStockOrderItemViewModel DepositsStockOrderItemViewModel
        {
            get
            {
                if (_depositsStockOrderItemViewModel == null)
                {
                    _depositsStockOrderItemViewModel = new DepositsStockOrderItemViewModel(ProductionOrderRowModel, _userProductGroups);
                }
                return _depositsStockOrderItemViewModel;
            }
        }

        private RecapOrderItemViewModel _recapOrderItemViewModel;
        public RecapOrderItemViewModel RecapOrderItemViewModel
        {
            get
            {
                if (_recapOrderItemViewModel == null)
                {
                    // This is the only section built from both the production row and the sales
                    // row.
                    _recapOrderItemViewModel = new RecapOrderItemViewModel(ProductionOrderRowModel, SalesOrderRowModel, _userProductGroups);
                }
                return _recapOrderItemViewModel;
            }
        }

        /// <summary>
        /// Caching this section does not cache its data: ReturnsOrderItemViewModel runs its query
        /// again on every read of its rows.
        /// </summary>
        private ReturnsOrderItemViewModel _returnsOrderItemViewModel;
        public ReturnsOrderItemViewModel ReturnsOrderItemViewModel
        {
            get
            {
                if (_returnsOrderItemViewModel == null)
                {
                    _returnsOrderItemViewModel = new ReturnsOrderItemViewModel(ProductionOrderRowModel, _userProductGroups);
                }
                return _returnsOrderItemViewModel;
            }
        }

        /// <summary>
        /// Both setters are public, but changing a row model after a section was read leaves that
        /// section on the old model.
        /// </summary>
        public ProductionOrderRowModel ProductionOrderRowModel { get; set; }
        public SalesOrderRowModel SalesOrderRowModel { get; set; }

        /// <summary>
        /// Read when the view model is created. An empty list is treated by the sections as no
        /// product group filter.
        /// </summary>
        private List<int> _userProductGroups = AuthenticationHelper.GetUserProductGroups();




        /// <summary>
        /// Created once on first read; unlike the section commands it does not depend on
        /// CanDispose.
        /// </summary>
        private DelegateCommand _exportCommand;
        public DelegateCommand ExportCommand
        {
            get
            {
                if (_exportCommand == null)
                {
                    // The predicate always allows the command, because CanExport returns true.
                    _exportCommand = new DelegateCommand(param => Export(), param => CanExport());
                }
                return _exportCommand;
            }
        }

        /// <summary>
        /// Runs no query and does not set WindowActions.
        /// </summary>
        public OrderRecapViewModel(SalesOrderRowModel salesOrderRowModel): base(true)
        {
            // Opened from a sales row, so there is no production row, and every section built from
            // it receives null.
            ProductionOrderRowModel = null;
            SalesOrderRowModel = salesOrderRowModel;
        }

        /// <summary>
        /// productionOrderRowModel must not be null: its Entity's ProductionOrderId and RowNumber
        /// are read for the sales row query, which runs here, during construction. Deleted sales
        /// rows are skipped.
        /// </summary>
        public OrderRecapViewModel(ProductionOrderRowModel productionOrderRowModel): base(true)
        {
            ProductionOrderRowModel = productionOrderRowModel;
            // Finds the sales row whose order id matches the production order id and whose row
            // number matches. If none is found, the model wraps null.
            SalesOrderRowModel = new SalesOrderRowModel(DbContext.SalesOrderRows.Where(x => x.SalesOrderId == ProductionOrderRowModel.Entity.ProductionOrderId && x.RowNumber == ProductionOrderRowModel.Entity.RowNumber && !x.IsDeleted).FirstOrDefault());
        }

        /// <summary>
        /// Either id may be null, and with both null neither row model is created, so every section
        /// is built from null.
        /// </summary>
        public OrderRecapViewModel(int? productionOrderRowId, int? salesOrderRowId) : base(true)
        {
            // The production row is loaded with DefaultIncludes and marked IsManagement = true
            // before any section can be built from it.
            if (productionOrderRowId != null)
            {
                // This is the only constructor that sets WindowActions; either model stays null
                // when its id is not given.
                ProductionOrderRowModel = new ProductionOrderRowModel(productionOrderRowId.Value, DbContext, ProductionOrderRowModel.DefaultIncludes)
                {
                    IsManagement = true
                };
            }
            // The sales row is loaded with an empty include list, unlike the production row.
            if (salesOrderRowId != null)
            {
                SalesOrderRowModel = new SalesOrderRowModel(salesOrderRowId.Value, DbContext, new List<string>() { });
            }

            // Setting DataContext to this lets the actions bar's bindings resolve against this
            // view model's commands and properties.
            WindowActions = new OrderRecapWindowsActions()
            {
                DataContext = this
            };

            
        }

        /// <summary>
        /// Left empty, so a culture change does not rebuild or refresh any section.
        /// </summary>
        protected override void OnCurrentCulturePropertyChangedEventHandler(object target, PropertyChangedEventArgs args)
        {
        }
        /// <summary>
        /// Always true; kept as a separate method so the command has a predicate.
        /// </summary>
        public bool CanExport()
        {
            return true;
        }

        /// <summary>
        /// Contains no await, so the whole export runs synchronously on the caller's thread and the
        /// returned task is already complete. The timestamp is day, month, four-digit year, then
        /// 24-hour hours, minutes and seconds, so two exports within the same second target the
        /// same file.
        /// </summary>
        public async Task Export()
        {            
            // The file name uses the sales row name, then the production row name, and falls back
            // to an empty name. The timestamp to the second keeps successive exports apart.
            var outputPath = $@"{System.IO.Path.Combine(Path.GetTempPath(), "RECAP-" + (SalesOrderRowModel?.FullName ?? ProductionOrderRowModel?.FullName ?? "") + "-" + DateTime.Now.ToString("ddMMyyyyHHmmss") + ".jpg")}";

            // OpenOrCreate does not truncate an existing file, so a shorter image written over a
            // longer one keeps its old trailing bytes.
            using (FileStream stream = new FileStream(Path.Combine(outputPath), FileMode.OpenOrCreate))
            {
                // Captures the screen as it is now, not just this window.
                ScreenCapturer.Capture().Save(stream, ImageFormat.Jpeg);
                // Closing here writes out the image bytes; the using block's dispose afterwards
                // finds the stream already closed, and stream.Name still gives the path to open.
                stream.Close();
                // The stream is closed before the file is opened, so the viewer can read the
                // complete image.
                ProcessExtensions.Start(stream.Name, "");
            }
        }
    }
}
