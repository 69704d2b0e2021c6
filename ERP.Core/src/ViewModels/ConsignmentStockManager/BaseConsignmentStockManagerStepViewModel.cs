/*
 * Base class for the consignment-stock step view models. It holds a lazily created collection of
 * outbound transaction rows that is never replaced, the selected row, a loading flag and a
 * cancellation source. It also exposes an export command that opens a modal export window over
 * BaseViewExportViewModel. The command's enabled state follows IsLoading only because the base
 * class's validation tick makes it re-query CanExport. Derived classes can override both CanExport
 * and Export to change when and how exporting happens.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database.Views;
using Newtonsoft.Json;
using Notification.Wpf;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.ViewModels.ConsignmentStockManager
{
    public class BaseConsignmentStockManagerStepViewModel : BaseViewModel
    {
        private DelegateCommand _exportCommand;
        public CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Starts as CancellationToken.None, a token that can never be canceled, so code that reads
        /// it before a real token is assigned never sees a cancellation request.
        /// </summary>
        public CancellationToken _currentCancellationToken = CancellationToken.None;
        private bool _isLoading;
        private ConsignmentStockOutboundProductTransactionRowItem _selectedOutboundProductTransactionItem;
        private ObservableCollection<ConsignmentStockOutboundProductTransactionRowItem> _outboundProductTransactionItems;

        private BaseViewExportViewModel<ConsignmentStockOutboundProductTransactionRowItem> _baseViewExportViewModel;

        public DelegateCommand ExportCommand
        {
            get
            {
                // Created once and cached, so the bound button and RaiseCanExecuteChanged always
                // refer to the same command instance.
                if (_exportCommand == null)
                {
                    _exportCommand = new DelegateCommand((param) => Export(), (param) => CanExport());
                }

                return _exportCommand;
            }
        }
        public CancellationTokenSource CancellationTokenSource
        {
            // Never returns null: a missing source, including one cleared by assigning null, is
            // replaced with a fresh one on the next read.
            get
            {
                if (_cancellationTokenSource == null)
                    _cancellationTokenSource = new CancellationTokenSource();

                return _cancellationTokenSource;
            }
            set { _cancellationTokenSource = value; }
        }

        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                NotifyPropertyChanged("IsLoading");
            }
        }

        public ConsignmentStockOutboundProductTransactionRowItem SelectedOutboundProductTransactionItem
        {
            get { return _selectedOutboundProductTransactionItem; }
            set
            {
                _selectedOutboundProductTransactionItem = value;
                NotifyPropertyChanged("SelectedOutboundProductTransactionItem");
            }
        }

        public ObservableCollection<ConsignmentStockOutboundProductTransactionRowItem> OutboundProductTransactionItems
        {
            // There is no setter, so derived classes fill or clear this one instance and bindings
            // never have to switch to a new collection.
            get
            {
                if (_outboundProductTransactionItems == null)
                    _outboundProductTransactionItems = new ObservableCollection<ConsignmentStockOutboundProductTransactionRowItem>();

                return _outboundProductTransactionItems;
            }
        }

        public BaseViewExportViewModel<ConsignmentStockOutboundProductTransactionRowItem> BaseViewExportViewModel
        {
            get { return _baseViewExportViewModel; }
            set
            {
                _baseViewExportViewModel = value;
                NotifyPropertyChanged("BaseViewExportViewModel");
            }
        }

        /// <summary>
        /// The IsLoading setter does not raise CanExecuteChanged. This periodic tick is what
        /// re-runs CanExport and enables the export button again once loading ends.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            ExportCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        public virtual bool CanExport()
        {
            return !IsLoading;
        }
        
        public virtual void Export()
        {
            // Hands the window whatever BaseViewExportViewModel holds at this moment, then opens
            // it modally over Window with a fixed title.
            DynaWindow exportView = new BaseViewExportWindow(BaseViewExportViewModel);
            WindowsManager.OpenWindowDialog(exportView, Window, "EXPORT EXCEL");
        }

        public BaseConsignmentStockManagerStepViewModel() : base(true)
        {

        }
    }
}
