/*
 * Report of inbound stock that can be downgraded. The user sets filters: SSCC, external reference,
 * inbound transaction and row, purchase order row, supplier, deposit, and an inbound date range.
 * GetQueryResults passes all of them to GetPaperRollDowngradeResultAsync. Result rows carry
 * IsSelected. OpenPaperRollDowngrade opens a dialog on the Ids of the selected rows and then calls
 * BuildReport. Picker view models for transactions, rows, purchase order rows and suppliers are
 * created lazily and tied to Window. The open command's enabled state is refreshed on every
 * validation tick.
 */
using CrystalDecisions.CrystalReports.Engine;
using ERP.Core.Interfaces;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.PaperRollDowngrade;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.DynaReports.PaperRollDowngrade;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Core.ViewModels.PurchaseOrderRows;
using ERP.Core.ViewModels.ProductsView;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Linq;
using ERP.Database;
using ERP.Core.ViewModels.SuppliersView;
using ERP.Core.Models;
using System.Windows;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Threading;
using ERP.Core.Properties;

namespace ERP.Core.ViewModels.PaperRollDowngrade
{
    public class PaperRollDowngradeViewModel : BaseUtilityDynaReportViewModel<GetPaperRollDowngradeResult>
    {
        #region Commands

        private DelegateCommand _openPaperRollDowngradeCommand;
        public DelegateCommand OpenPaperRollDowngradeCommand
        {
            get
            {
                if (_openPaperRollDowngradeCommand == null)
                {
                    // Execution goes to OpenPaperRollDowngrade and enablement to
                    // CanOpenPaperRollDowngrade. The enabled state is refreshed in
                    // OnValidationTickElapsed, which keeps the button in step with row selection.
                    _openPaperRollDowngradeCommand = new DelegateCommand(
                        (param) =>
                        {
                            OpenPaperRollDowngrade();
                        },
                        (param) =>
                        {
                            return CanOpenPaperRollDowngrade();
                        });
                }
                return _openPaperRollDowngradeCommand;
            }
        }
        #endregion

        #region UserControl

        private System.Windows.Controls.UserControl _actions;
        public override System.Windows.Controls.UserControl Actions
        {
            get
            {
                // The actions control is created on first read and reused afterwards.
                if (_actions == null)
                {
                    _actions = new PaperRollDowngradetSelectableActions();
                }
                return _actions;
            }
        }

        #endregion
        #region ViewModels

        private ProductTransactionsSearchListViewModel _productTransactionsSearchListViewModel;
        public ProductTransactionsSearchListViewModel ProductTransactionsSearchListViewModel
        {
            get
            {
                if (_productTransactionsSearchListViewModel == null)
                {
                    // The picker is tied to this report's Window. A default where-expression,
                    // added only once at creation, keeps it to transactions whose type treatment
                    // is inbound.
                    _productTransactionsSearchListViewModel = new ProductTransactionsSearchListViewModel(Window);
                    _productTransactionsSearchListViewModel.Paginator.QueryBuilder.DefaultWhereExpressions.Add(x => x.TransactionType.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId);
                }
                return _productTransactionsSearchListViewModel;
            }
        }

        private DynaProductTransactionRowsDynaSearchListViewModel _productTransactionRowsSearchListViewModel;
        public DynaProductTransactionRowsDynaSearchListViewModel ProductTransactionRowsSearchListViewModel
        {
            get
            {
                if (_productTransactionRowsSearchListViewModel == null)
                {
                    _productTransactionRowsSearchListViewModel = new DynaProductTransactionRowsDynaSearchListViewModel(Window);
                    // Restricts the row picker to rows whose transaction type treatment is
                    // inbound, as the document picker above does.
                    _productTransactionRowsSearchListViewModel.DefaultWhereExpressions.Add(x => x.TreatmentId == DynaTransactionTypeModel.InboundTreatmentId);
                }
                return _productTransactionRowsSearchListViewModel;
            }
        }
        private PurchaseOrderRowDynaSearchListViewModel _purchaseOrderRowsSearchListViewModel;
        public PurchaseOrderRowDynaSearchListViewModel PurchaseOrderRowsSearchListViewModel
        {
            get
            {
                if (_purchaseOrderRowsSearchListViewModel == null)
                {
                    // Tied to Window like the other pickers, but with no extra default condition,
                    // so all purchase order rows are offered.
                    _purchaseOrderRowsSearchListViewModel = new ERP.Core.ViewModels.PurchaseOrderRows.PurchaseOrderRowDynaSearchListViewModel(Window);
                }
                return _purchaseOrderRowsSearchListViewModel;
            }
        }

        private SuppliersDynaSearchListViewModel _suppliersSearchListViewModel;
        public SuppliersDynaSearchListViewModel SuppliersSearchListViewModel
        {
            get
            {
                if (_suppliersSearchListViewModel == null)
                {
                    // CanAddPermission is set to false on this picker instance only, right after
                    // it is created.
                    _suppliersSearchListViewModel = new SuppliersDynaSearchListViewModel(Window);
                    _suppliersSearchListViewModel.CanAddPermission = false;
                }
                return _suppliersSearchListViewModel;
            }
        }
        #endregion

        #region Selection Comobs
        private Dictionary<int,string> _depositComboItems;

        public Dictionary<int, string> DepositComboItems
        {
            get
            {
                if (_depositComboItems == null)
                {
                    using (var depositModel = new DepositModel())
                    {
                        // Only deposits that are not deleted and have IsUdcHandled set are listed,
                        // keyed by Id with their description as text. The list is loaded once and
                        // then cached.
                        _depositComboItems = depositModel.GetEntities(x => !x.IsDeleted && x.IsUdcHandled).Select(x => new { x.Id, x.Description })
                            .ToDictionary(x => x.Id, x => x.Description);
                    }
                }

                return _depositComboItems;
            }
        }

        #endregion

        #region Fields
        /// <summary>
        /// This and the filter properties below only store a value and raise change notification.
        /// GetQueryResults reads them at query time and passes each one unchanged.
        /// </summary>
        private string _sscc;
        public string Sscc
        {
            get
            {
                return _sscc;
            }
            set
            {
                _sscc = value;
                NotifyPropertyChanged("Sscc");
            }
        }

        private string _externalReference;
        public string ExternalReference
        {
            get
            {
                return _externalReference;
            }
            set
            {
                _externalReference = value;
                NotifyPropertyChanged("ExternalReference");
            }
        }

        private int? _inboundProductTransactionId;

        public int? InboundProductTransactionId
        {
            get { return _inboundProductTransactionId; }
            set
            {
                _inboundProductTransactionId = value;
                NotifyPropertyChanged("InboundProductTransactionId");
            }
        }

        private int? _inboundProductTransactionRowId;

        public int? InboundProductTransactionRowId
        {
            get { return _inboundProductTransactionRowId; }
            set
            {
                _inboundProductTransactionRowId = value;
                NotifyPropertyChanged("InboundProductTransactionRowId");
            }
        }

        private int? _purchaseOrderRowId;
        public int? PurchaseOrderRowId
        {
            get { return _purchaseOrderRowId; }
            set
            {
                _purchaseOrderRowId = value;
                NotifyPropertyChanged("PurchaseOrderRowId");
            }
        }

        private int? _supplierId;
        public int? SupplierId
        {
            get
            {
                return _supplierId;
            }
            set
            {
                _supplierId = value;
                NotifyPropertyChanged("SupplierId");
            }
        }

        private int? _depositId;
        public int? DepositId
        {
            get
            {
                return _depositId;
            }
            set
            {
                _depositId = value;
                NotifyPropertyChanged("DepositId");
            }
        }

        private DateTime? _inboundDateFrom;
        public DateTime? InboundDateFrom
        {
            get
            {
                return _inboundDateFrom;
            }
            set
            {
                _inboundDateFrom = value;
                NotifyPropertyChanged("InboundDateFrom");
            }
        }

        private DateTime? _inboundDateTo;
        public DateTime? InboundDateTo
        {
            get
            {
                return _inboundDateTo;
            }
            set
            {
                _inboundDateTo = value;
                NotifyPropertyChanged("InboundDateTo");
            }
        }

        /// <summary>
        /// Reads true only when Items has at least one element and every element is selected, so an
        /// empty list reads false. For example, three rows with two selected read false. Setting
        /// true marks all three rows and raises the notification.
        /// </summary>
        public bool AreAllItemsSelected
        {
            get
            {
                if (Items.Any())
                {
                    if (Items.All(x => x.IsSelected))
                    {
                        return true;
                    }
                }
                return false;
            }
            set
            {
                foreach (var i in Items)
                {
                    i.IsSelected = value;
                }
                NotifyPropertyChanged("AreAllItemsSelected");
            }
        }
        #endregion

        #region Constructors
        public PaperRollDowngradeViewModel() : base()
        {
            // Sets IsSelected to false on whatever Items holds at this point and raises
            // AreAllItemsSelected.
            AreAllItemsSelected = false;
        }
        #endregion

        #region Permissions

        /// <summary>
        /// Excel export is always switched off for this report.
        /// </summary>
        public override bool CanExportExcel()
        {
            return false;
        }

        #endregion

        #region Methods

        public override void Undock(object param)
        {
            // Undocking opens a new PaperRollDowngrade control wrapped in a content presenter, in
            // a maximized Child window with manual sizing.
            ERP.Core.UserControls.ApplicationFunctionalities.WindowsManager.OpenWindow(new Child(ERP.Core.UserControls.ApplicationFunctionalities.ContentPresenterTemplate.BuildContentPresenterTemplate(new ERP.Core.UserControls.PaperRollDowngrade.PaperRollDowngrade()))
            {
                WindowState = WindowState.Maximized,
                SizeToContent = SizeToContent.Manual
            }, "Views.MainWindow.Menu.Items.PaperRollDowngrade.Text");
        }
        public override Task OnValidationTickElapsed()
        {
            // The command is refreshed before the base tick logic runs. Without it, the button
            // would not follow changes in row selection.
            OpenPaperRollDowngradeCommand.RaiseCanExecuteChanged();

            return base.OnValidationTickElapsed();
        }

        public override UserControl GetDynamicList()
        {
            return new PaperRollDowngradeList();
        }
        /// <summary>
        /// Filters are passed by position in this exact order, with null as the last argument. Null
        /// filter values are passed through as they are.
        /// </summary>
        public override async Task<List<GetPaperRollDowngradeResult>> GetQueryResults(CancellationToken cancellationToken)
        {
            return await DbContext.GetPaperRollDowngradeResultAsync(Sscc, ExternalReference, InboundProductTransactionId, InboundProductTransactionRowId, PurchaseOrderRowId, SupplierId, DepositId, InboundDateFrom, InboundDateTo, null);
        }

        public bool CanOpenPaperRollDowngrade()
        {
            // True as soon as at least one result row is selected. With no rows, or none selected,
            // the command stays disabled.
            return Items.Any(x => x.IsSelected);
        }

        public void OpenPaperRollDowngrade()
        {
            // Ids of the selected rows are collected once, when the window opens. Selection
            // changes made afterwards do not reach the dialog.
            var paperRollDowngrade = new Child(new PaperRollDowngradeProductTransaction(Items.Where(x => x.IsSelected).Select(x => x.Id).ToList()));
            paperRollDowngrade.ShowMaxRestoreButton = false;
            paperRollDowngrade.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            paperRollDowngrade.WindowState = WindowState.Normal;
            // The window has a fixed size of 1200 by 810 and is centered, with no maximize or
            // restore button.
            paperRollDowngrade.SetStaticDimensions(1200, 810);
            UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(paperRollDowngrade,Window,  "Views.MainWindow.Menu.Items.PaperRollDowngrade.Text");
            // BuildReport comes after the dialog call, so the result list is reloaded after the
            // downgrade window is opened.
            BuildReport();
        }

        public override async Task InitializeViewModel()
        {
        }

        public override bool ValidateFilter()
        {
            // Always true, so any combination of filters, including none at all, is accepted.
            return true;
        }

        #endregion
    }
}
