/*
 * Holds shared state and behaviour for the add and edit views of a roll-cut job, meaning the
 * production order rows of one order that share a job number. Header values such as the roll
 * product, dates, customer reference, and the closed and sync flags live here. Each public setter
 * stores a changed value and then _copyProperties writes it to every row of the job, while the Set
 * methods only store the value and notify. Choosing a roll loads its details on a background task,
 * and the result drives a cut preview bitmap. Closing validates all rows, saves them through the
 * row model and calls ReloadContent.
 */
using ERP.Core.Interfaces;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductsView;
using ERP.Core.ViewModels.RollCutProductionOrderRows;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Details of the selected roll, filled by RollCutProductionOrderRowModel.GetRollInfos; Height
    /// is the total that the cut values are measured against in the preview.
    /// </summary>
    public class RollInfos
    {
        public string Code { get; set; }
        public string ExternalCode { get; set; }
        public string Description1 { get; set; }
        public string Description2 { get; set; }
        public string Description3 { get; set; }
        public int Grammage { get; set; }
        public int Height { get; set; }
        public string PaperTypeCode { get; set; }
        public Certification Certification { get; set; }
    }

    public class BaseRollCutProductionOrderJobViewModel : BaseViewModel
    {
        #region Backing Properties
        private DelegateCommand _closeCommand;
        private RollInfos _rollInfos;
        private int _rollProductId;
        private DateTime _productionDate;
        private bool _isClosed;
        private string _customerReference;
        private int? _customerReferenceRow;
        private DateTime? _customerReferenceDate;
        private bool _shouldSync;
        private BitmapImage _image;
        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        private RollCutProductionOrderRowsInnerEditableListViewModel _rollCutProductionOrderRowsInnerEditableListViewModel;
        /// <summary>
        /// Set in Dispose so that the guarded block runs only on the first call.
        /// </summary>
        private bool disposedValue;
        #endregion
        
        #region Visualization Properties
        /// <summary>
        /// Created once on first access; OnValidationTickElapsed re-raises its CanExecute so that
        /// CanClose is re-evaluated.
        /// </summary>
        public DelegateCommand CloseCommand => _closeCommand ?? (_closeCommand = new DelegateCommand(param => Close(), param => CanClose()));
        /// <summary>
        /// Must be set before RollCutProductionOrderRowsInnerEditableListViewModel is first read,
        /// because the list is created once with this value.
        /// </summary>
        public int JobNumber { get; set; }
        
        #endregion

        #region Functional Properties
        public RollCutOrderModel RollCutOrderModel { get; set; }
        public RollCutProductionOrderJobsInnerEditableListViewModel RollCutProductionOrderJobsInnerEditableListViewModel { get; set; }
        public Action AfterSave { get; set; }

        #endregion
        #region Proxy Properties
        public RollInfos RollInfos
        {
            get => _rollInfos;
            // Invoke runs the update synchronously on the dispatcher of the calling thread. A
            // non-null value rebuilds the preview, while null only refreshes the add command and
            // notifies.
            set =>
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                _rollInfos = value;

                if(_rollInfos != null)
                    RollCutValueCallbackAction();

                // The row list's add command is re-evaluated each time the roll details change.
                RollCutProductionOrderRowsInnerEditableListViewModel.AddCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(RollInfos));
            });
        }
        public int RollProductId
        {
            get => _rollProductId;
            set
            {
                // Only a changed id is stored and copied to the rows, so assigning the same id
                // again neither reloads the roll details nor touches the rows.
                if (_rollProductId != value)
                {
                    SetRollProductId(value);
                    _copyProperties();
                }
            }
            }
        /// <summary>
        /// Clears RollInfos first, then starts loading details for the new id without awaiting
        /// them; an id of 0 leaves RollInfos null.
        /// </summary>
        public void SetRollProductId(int value)
        {
            _rollProductId = value;
            NotifyPropertyChanged(nameof(RollProductId));
            RollInfos = null;
            if (!MathExtensions.IsNullOrZero(_rollProductId))
                _ = PopulateRollInfos(_rollProductId);
        }
        /// <summary>
        /// GetRollInfos runs on the thread pool, and the result goes through the RollInfos setter,
        /// which rebuilds the preview when the result is not null.
        /// </summary>
        public async Task PopulateRollInfos(int productId)
        {
            var rollInfos = await Task.Run(() => RollCutProductionOrderRowModel.GetRollInfos(productId));
            RollInfos = rollInfos;
        }

        public DateTime ProductionDate
        {
            get => _productionDate;
            set
            {
                // The same pattern holds for the properties below: a changed value is stored,
                // notified and pushed to every row of the job.
                if (_productionDate != value)
                {
                    SetProductionDate(value);
                    _copyProperties();
                }
            }
        }
        public void SetProductionDate(DateTime value)
        {
            _productionDate = value;
            NotifyPropertyChanged(nameof(ProductionDate));
        }

        public bool IsClosed
        {
            get => _isClosed;
            set
            {
                if (_isClosed != value)
                {
                    SetIsClosed(value);
                    _copyProperties();
                }
            }
        }
        public void SetIsClosed(bool value)
        {
            _isClosed = value;
            NotifyPropertyChanged(nameof(IsClosed));
        }
        public string CustomerReference
        {
            get => _customerReference;
            set
            {
                if (_customerReference != value)
                {
                    SetCustomerReference(value);
                    _copyProperties();
                }
            }
        }
        public void SetCustomerReference(string value)
        {
            _customerReference = value;
            NotifyPropertyChanged(nameof(CustomerReference));
        }
        public int? CustomerReferenceRow
        {
            get => _customerReferenceRow;
            set
            {
                if (_customerReferenceRow != value)
                {
                    SetCustomerReferenceRow(value);
                    _copyProperties();
                }
            }
        }
        public void SetCustomerReferenceRow(int? value)
        {
            _customerReferenceRow = value;
            NotifyPropertyChanged(nameof(CustomerReferenceRow));
        }
        public DateTime? CustomerReferenceDate
        {
            get => _customerReferenceDate;
            set
            {
                if (_customerReferenceDate != value)
                {
                    SetCustomerReferenceDate(value);
                    _copyProperties();
                }
            }
        }
        public void SetCustomerReferenceDate(DateTime? value)
        {
            _customerReferenceDate = value;
            NotifyPropertyChanged(nameof(CustomerReferenceDate));
        }
        public bool ShouldSync
        {
            get => _shouldSync;
            set
            {
                if (_shouldSync != value)
                {
                    SetShouldSync(value);
                    _copyProperties();
                }
            }
        }
        public void SetShouldSync(bool value)
        {
            _shouldSync = value;
            NotifyPropertyChanged(nameof(ShouldSync));
        }

        /// <summary>
        /// Assigned by RollCutValueCallbackAction with the cut preview bitmap.
        /// </summary>
        public BitmapImage Image
        {
            get => _image;
            set
            {
                _image = value;
                NotifyPropertyChanged(nameof(Image));
            }
        }

        /// <summary>
        /// Created on first read with the current RollProductId as its selected product. Adding
        /// products is disabled, and results are limited to the paper roll product type.
        /// </summary>
        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    int selectedRollProductGroupProductTypeId = ProductGroupProductTypes.PaperRoll;

                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(RollProductId, Window, true);
                    _productsSearchListViewModel.CanAddPermission = false;
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == selectedRollProductGroupProductTypeId);
                }
                    
                return _productsSearchListViewModel;
            }
        }

        public RollCutProductionOrderRowsInnerEditableListViewModel
            RollCutProductionOrderRowsInnerEditableListViewModel
        {
            get
            {
                // Created once with this view model as owner, together with the order's rows, the
                // context and JobNumber, so RollCutOrderModel, DbContext and JobNumber must
                // already be set.
                if (_rollCutProductionOrderRowsInnerEditableListViewModel == null)
                    _rollCutProductionOrderRowsInnerEditableListViewModel =
                        new RollCutProductionOrderRowsInnerEditableListViewModel(this,
                            RollCutOrderModel.Entity.ProductionOrderRows, DbContext, RollCutOrderModel, JobNumber);

                return _rollCutProductionOrderRowsInnerEditableListViewModel;
            }
        }

        /// <summary>
        /// Callback from the parent job list, invoked after the rows are saved or deleted.
        /// </summary>
        public Action ReloadContent { get; set; }
        /// <summary>
        /// Writes every header value to each row entity of the job. An assignment is skipped when
        /// the entity already holds the value, so unchanged properties are never set.
        /// </summary>
        private void _copyProperties()
        {
            foreach (var model in RollCutProductionOrderRowsInnerEditableListViewModel.RollCutProductionOrderRowModels)
            {
                if (model.Entity.OriginalRollProductId != RollProductId)
                    model.Entity.OriginalRollProductId = RollProductId;

                if (model.Entity.ProductionDate != ProductionDate)
                    model.Entity.ProductionDate = ProductionDate;

                if (model.Entity.CustomerReference != CustomerReference)
                    model.Entity.CustomerReference = CustomerReference;

                if (model.Entity.CustomerReferenceRow != CustomerReferenceRow)
                    model.Entity.CustomerReferenceRow = CustomerReferenceRow;

                if (model.Entity.CustomerReferenceDate != CustomerReferenceDate)
                    model.Entity.CustomerReferenceDate = CustomerReferenceDate;

                if (model.Entity.IsClosed != IsClosed)
                    model.Entity.IsClosed = IsClosed;

                if (model.Entity.ShouldSync != ShouldSync)
                    model.Entity.ShouldSync = ShouldSync;
            }
        }

        /// <summary>
        /// Rebuilds the cut preview. Each row, in job row order, adds its RollCutValue once per
        /// unit of ProductionQuantity, and any remaining roll height is appended as a final
        /// segment. For example, with height 100, one row cutting 30 twice and another cutting 20
        /// once, the list becomes 30, 30, 20, 20. RollInfos must not be null here.
        /// </summary>
        public void RollCutValueCallbackAction(RollCutProductionOrderRowModel model = null, int oldvalue = 0)
        {
            List<int> previewValuesList = new List<int>();
            foreach(var previewRow in RollCutProductionOrderRowsInnerEditableListViewModel.RollCutProductionOrderRowModels.OrderBy(x => x.Entity.JobRowNumber))
            {
                for (int i = 0; i < previewRow.ProductionQuantity; i++)
                {
                    previewValuesList.Add(previewRow.RollCutValue);
                }
            }

            // When the cuts sum to less than the roll height, the remainder is appended; an empty
            // job therefore yields one segment of the full height, and cuts that reach or exceed
            // the height add nothing.
            if (previewValuesList.DefaultIfEmpty().Sum() < RollInfos.Height)
                previewValuesList.Add(RollInfos.Height - previewValuesList.DefaultIfEmpty().Sum());

            Image = RollCutPreviewer.GetBitmap(previewValuesList);
            NotifyPropertyChanged(nameof(Image));
            // The row list's CurrentCutsSum is re-notified together with the preview.
            RollCutProductionOrderRowsInnerEditableListViewModel.NotifyPropertyChanged(nameof(RollCutProductionOrderRowsInnerEditableListViewModel.CurrentCutsSum));
        }

        #endregion

        /// <summary>
        /// On each validation tick, checks again whether the job can be closed.
        /// </summary>
        public override Task OnValidationTickElapsed()
        {
            CloseCommand.RaiseCanExecuteChanged();
            return base.OnValidationTickElapsed();
        }

        private bool CanClose()
        {
            // Every row is validated before HasErrors is read, so the check below sees current
            // errors; an empty row list allows closing.
            RollCutProductionOrderRowsInnerEditableListViewModel.RollCutProductionOrderRowModels.ToList().ForEach(x => x.Validate());
            return RollCutProductionOrderRowsInnerEditableListViewModel.RollCutProductionOrderRowModels.All(x => !x.HasErrors);
        }
        
        private void Close()
        {
            // Saves all rows of the job in one call through the row model, then ReloadContent
            // hands control back to the parent list.
            var savedModels = RollCutProductionOrderRowModel.SaveMany(
                RollCutProductionOrderRowsInnerEditableListViewModel.RollCutProductionOrderRowModels.ToList(), DbContext);

            ReloadContent.Invoke();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Calls the base first; the flag only records that disposal has happened.
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        #region Constructors and Initialization
        /// <summary>
        /// Derived classes set the order, context, callback and job number after this constructor.
        /// </summary>
        public BaseRollCutProductionOrderJobViewModel() : base(true)
        {
        }
        #endregion
    }
}
