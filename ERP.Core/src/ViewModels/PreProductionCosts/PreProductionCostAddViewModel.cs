/*
 * Records a pre-production cost for a routing material item that is a tool or a stereo definition.
 * The constructor copies the matching tool or stereo definition id and its system status onto the
 * model entity. The user then picks a work type and a status, and chooses an outbound supplier
 * transaction row whose unit value becomes the price. CanSave checks price, work type and status,
 * and SaveAsync stamps the time, saves through the model and reports the outcome in the window.
 * Combo lists and the search list are built on first read and cached.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.DynaProductTransactionRows;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Linq.Expressions;

namespace ERP.Core.ViewModels.PreProductionCosts
{
    public class PreProductionCostAddViewModel : BaseAddViewModel<PreProductionCostModel, PreProductionCost>
    {
        private DelegateCommand _cancelInsertCommand;
        /// <summary>
        /// Created on first read of its property and released in Dispose.
        /// </summary>
        private DynaProductTransactionRowsDynaSearchListViewModel _dynaOutBoundProductTransactionRowsDynaSearchListViewModel;
        private Dictionary<PreProductionWorkType, string> _preProductionWorkTypeComboItems;
        private Dictionary<int, string> _systemStatusComboItems;
        private PreProductionWorkType? _preProductionWorkType;
        private int? _productTransactionRowId;
        private readonly BomRountingMaterialItem _bomRountingMaterialItem;

        public DelegateCommand CancelInsertCommand
        {
            get { return _cancelInsertCommand ?? (_cancelInsertCommand = new DelegateCommand(param => this.CancelInsert())); }
        }

        public DynaProductTransactionRowsDynaSearchListViewModel DynaOutBoundProductTransactionRowsDynaSearchListViewModel
        {
            get
            {
                if (_dynaOutBoundProductTransactionRowsDynaSearchListViewModel == null)
                {
                    // Built once with two default conditions: the row's treatment must be the
                    // outbound treatment and its account type the supplier type.
                    _dynaOutBoundProductTransactionRowsDynaSearchListViewModel =
                        new DynaProductTransactionRowsDynaSearchListViewModel(Window);

                    _dynaOutBoundProductTransactionRowsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId);
                    _dynaOutBoundProductTransactionRowsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId);
                }
                return _dynaOutBoundProductTransactionRowsDynaSearchListViewModel;
            }
        }

        public Dictionary<PreProductionWorkType, string> PreProductionWorkTypeComboItems
        {
            get
            {
                if (_preProductionWorkTypeComboItems == null)
                {
                    // Filled once with the four work types, each labelled from resources.
                    _preProductionWorkTypeComboItems = new Dictionary<PreProductionWorkType, string>();
                    _preProductionWorkTypeComboItems.Add(PreProductionWorkType.Stereotype, Properties.Resources.PreProductionCosts_Entities_PreProductionWorkType0_Label);
                    _preProductionWorkTypeComboItems.Add(PreProductionWorkType.ToolFinding, Properties.Resources.PreProductionCosts_Entities_PreProductionWorkType1_Label);
                    _preProductionWorkTypeComboItems.Add(PreProductionWorkType.NewTool, Properties.Resources.PreProductionCosts_Entities_PreProductionWorkType2_Label);
                    _preProductionWorkTypeComboItems.Add(PreProductionWorkType.ToolRepair, Properties.Resources.PreProductionCosts_Entities_PreProductionWorkType3_Label);
                }

                return _preProductionWorkTypeComboItems;
            }
        }

        public Dictionary<int, string> SystemStatusComboItems
        {
            get
            {
                if (_systemStatusComboItems == null)
                {
                    // Reads non-deleted statuses once and labels each as "Code - Description", so
                    // code "A" with description "Active" shows "A - Active". ToDictionary throws
                    // if two statuses share an Id.
                    using (var systemstatusModel = new SystemStatusModel())
                    {
                        _systemStatusComboItems = systemstatusModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new { x.Id, Description = x.Code + " - " + x.Description })
                            .ToDictionary(x => x.Id, y => y.Description);
                    }
                }
                return _systemStatusComboItems;
            }
        }

        public PreProductionWorkType? SelectedPreProductionWorkType
        {
            get
            {
                // Reads and writes the model's property instead of keeping a copy, so the view and
                // the model see the same value.
                return Model.SelectedPreProductionWorkType;
            }
            set
            {
                Model.SelectedPreProductionWorkType = value;
                NotifyPropertyChanged(nameof(SelectedPreProductionWorkType));
            }
        }

        public int? ProductTransactionRowId
        {
            get { return _productTransactionRowId; }
            set
            {
                // The field is stored even when null, but the entity is only updated for a value,
                // so clearing the selection leaves the earlier row id and price on the entity.
                _productTransactionRowId = value;
                if (_productTransactionRowId.HasValue)
                {
                    Model.Entity.ProductTransactionRowId = _productTransactionRowId;
                    // A row with no unit value gives a price of 0, which CanSave then rejects.
                    Model.Entity.Price = DbContext.ProductTransactionRows.FirstOrDefault(x => x.Id == _productTransactionRowId.Value).ValuePerUnit.GetValueOrDefault();
                }
                NotifyPropertyChanged(nameof(ProductTransactionRowId));
            }
        }

        public PreProductionCostAddViewModel(PreProductionCostModel preProductionCostModel, BomRountingMaterialItem bomRountingMaterialItem)
            : base(preProductionCostModel)
        {
            this._bomRountingMaterialItem = bomRountingMaterialItem;

            // The tool and stereo branches are independent; if both flags are set, the stereo
            // branch runs second and its status replaces the tool's. Each branch takes the first
            // non-deleted record for the material's product.
            if (bomRountingMaterialItem.IsTool)
            {
                var tool = DbContext.Tools.Where(x => !x.IsDeleted && x.ProductId == bomRountingMaterialItem.BomRoutingMaterialProduct.Id).ToList().Select(x => new
                {
                    x.Id,
                    x.SystemStatusId
                }).FirstOrDefault();

                Model.Entity.ToolId = tool.Id;
                // A missing status becomes 0, which keeps CanSave false until the user picks one.
                Model.Entity.SystemStatusId = tool.SystemStatusId.GetValueOrDefault();
            }

            if (bomRountingMaterialItem.IsStereo)
            {
                var stereo = DbContext.StereoDefinitions.Where(x => !x.IsDeleted && x.ProductId == bomRountingMaterialItem.BomRoutingMaterialProduct.Id).ToList().Select(x => new
                {
                    x.Id,
                    x.SystemStatusId
                }).FirstOrDefault();

                Model.Entity.StereoDefinitionId = stereo.Id;
                Model.Entity.SystemStatusId = stereo.SystemStatusId.GetValueOrDefault();
            }
        }

        public async Task CancelInsert()
        {
            // Closes the dialog without saving.
            Window.Close();
        }

        public override bool CanSave()
        {
            // Price and status must be non-null and non-zero, and a work type must be set. For
            // example, a price of 0 gives false.
            return !Model.Entity.Price.IsNullOrZero()
                && Model.Entity.PreProductionWorkType != null && !Model.Entity.SystemStatusId.IsNullOrZero();
        }

        public override async Task<bool> SaveAsync()
        {
            // The time is stamped just before saving and replaces any earlier value.
            Model.Entity.Date = DateTime.Now;
            PreProductionCost resultValue = Model.Save(DbContext);
            // A null result from Model.Save is treated as failure.
            if (resultValue != null)
            {
                // Messages go through the window's Dispatcher so they are queued on the UI thread.
                Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
                return true;
            }
            Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
            return false;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        /// <summary>
        /// The base class is disposed first. The flag makes later calls skip this class's part.
        /// Dropping the cached search list and command means a later read of those properties
        /// builds new ones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_dynaOutBoundProductTransactionRowsDynaSearchListViewModel != null)
                    {
                        _dynaOutBoundProductTransactionRowsDynaSearchListViewModel = null;
                    }

                    if (_cancelInsertCommand != null)
                    {
                        _cancelInsertCommand = null;
                    }
                }

                disposedValue = true;
            }
        }
        #endregion
    }
}
