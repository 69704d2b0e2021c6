/*
 * Backs the window that edits one pre-production cost record. The constructor loads the record
 * through PreProductionCostModel using the view model's DbContext. It then looks up the product of
 * the record's stereo definition, or of its tool when there is none. The combo sources and a
 * search list limited to outbound supplier transaction rows are built lazily. Choosing a
 * transaction row copies its unit value into the price. SaveAsync stamps the current time, saves
 * through the model and reports the result in the window's message queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using System.Linq.Expressions;
using System.Windows;
using ERP.Database.DynaSearchs;
using ERP.Domain.Utilities.MathExtensions;
using MaterialDesignThemes.Wpf;
using System.Windows.Threading;
using ERP.Core.ViewModels.DynaProductTransactionRows;

namespace ERP.Core.ViewModels.PreProductionCosts
{
	public class PreProductionCostEditViewModel : BaseEditViewModel<PreProductionCostModel, PreProductionCost>
	{
    #region Commands
    private Interfaces.DelegateCommand _cancelInsertCommand;
    public Interfaces.DelegateCommand CancelInsertCommand
    {
			get
			{
        // Created on first access. The command ignores its parameter and calls CancelInsert.
        if (_cancelInsertCommand == null)
          _cancelInsertCommand = new Interfaces.DelegateCommand(param => CancelInsert());
        return _cancelInsertCommand;
			}
    }

    #endregion

    #region DynaSearchListViewModel
   
    private DynaProductTransactionRowsDynaSearchListViewModel _dynaOutBoundProductTransactionRowsDynaSearchListViewModel;
    public DynaProductTransactionRowsDynaSearchListViewModel DynaOutBoundProductTransactionRowsDynaSearchListViewModel
    {
      get
      {
        if (_dynaOutBoundProductTransactionRowsDynaSearchListViewModel == null)
        {
          // Created once with the current Window. The two default where-expressions limit the rows
          // to the outbound treatment and the supplier account type.
          _dynaOutBoundProductTransactionRowsDynaSearchListViewModel = new DynaProductTransactionRowsDynaSearchListViewModel(Window);
          _dynaOutBoundProductTransactionRowsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.TreatmentId == DynaTransactionTypeModel.OutboundTreatmentId);
          _dynaOutBoundProductTransactionRowsDynaSearchListViewModel.DefaultWhereExpressions.Add(x => x.AccountTypeId == DynaTransactionTypeModel.SupplierAccountTypeId);
        }
        return _dynaOutBoundProductTransactionRowsDynaSearchListViewModel;
      }
    }

    #endregion

    #region Combos

    private Dictionary<PreProductionWorkType, string> _preProductionWorkTypeComboItems;
    public Dictionary<PreProductionWorkType, string> PreProductionWorkTypeComboItems
    {
      get
      {
        // Built once. The keys are the four work type values and the values are their localized
        // labels.
        if(_preProductionWorkTypeComboItems == null)
        {
          _preProductionWorkTypeComboItems = new Dictionary<PreProductionWorkType, string>();
          _preProductionWorkTypeComboItems.Add(PreProductionWorkType.Stereotype, Resources.PreProductionCosts_Entities_PreProductionWorkType0_Label);
          _preProductionWorkTypeComboItems.Add(PreProductionWorkType.ToolFinding, Resources.PreProductionCosts_Entities_PreProductionWorkType1_Label);
          _preProductionWorkTypeComboItems.Add(PreProductionWorkType.NewTool, Resources.PreProductionCosts_Entities_PreProductionWorkType2_Label);
          _preProductionWorkTypeComboItems.Add(PreProductionWorkType.ToolRepair, Resources.PreProductionCosts_Entities_PreProductionWorkType3_Label);
        }
        return _preProductionWorkTypeComboItems;
      }
    }
    private Dictionary<int, string> _systemStatusComboItems;
    public Dictionary<int, string> SystemStatusComboItems
    {
      get
      {
        // Queried only once, in a short-lived SystemStatusModel that is disposed after the
        // dictionary is built. Statuses added in the database later do not appear in this
        // instance.
        if (_systemStatusComboItems == null)
          using(var systemStatusModel = new SystemStatusModel())
          {
            // Deleted statuses are skipped. Each key is the status Id and each value is shown as
            // "Code - Description"; for example, code A with description Open gives "A - Open".
            _systemStatusComboItems = systemStatusModel.GetEntities(x => !x.IsDeleted).Select(x => new { Key = x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Key, x => x.Value);
          }
        return _systemStatusComboItems;
      }
    }

    #endregion

    public PreProductionWorkType? SelectedPreProductionWorkType
    {
      get
      {
        // Passes straight through to the model. CanSave, however, reads
        // Model.Entity.PreProductionWorkType, so saving is allowed only once that entity field is
        // set.
        return Model.SelectedPreProductionWorkType;
      }
      set
      {
        Model.SelectedPreProductionWorkType = value;
        NotifyPropertyChanged("SelectedPreProductionWorkType");
      }
    }

    private int? _productTransactionRowId;
    public int? ProductTransactionRowId
    {
      get
      {
        // The getter reads the entity, not the backing field.
        return Model.Entity.ProductTransactionRowId;
      }
      set
      {
        _productTransactionRowId = value;
        // Setting a row id stores it and copies that row's ValuePerUnit into Price, using 0 when
        // ValuePerUnit is null. Setting null leaves both the entity's id and its price unchanged.
        // The row must exist, because the result of FirstOrDefault is dereferenced.
        if (_productTransactionRowId != null)
        {
          Model.Entity.ProductTransactionRowId = _productTransactionRowId;
          Model.Entity.Price = DbContext.ProductTransactionRows.FirstOrDefault(x => x.Id == _productTransactionRowId.Value).ValuePerUnit.GetValueOrDefault();
        }
        NotifyPropertyChanged("ProductTransactionRowId");
      }
    }

    /// <summary>
    /// The product id of the record's stereo definition, or of its tool when it has no stereo
    /// definition.
    /// </summary>
    private int _bomRoutingMaterialProductId;

    public PreProductionCostEditViewModel(int preproductionCostId) : base(preproductionCostId)
    {
      Model = new PreProductionCostModel(preproductionCostId, DbContext);
      // The record must have a stereo definition or a tool. When StereoDefinitionId is null,
      // ToolId.Value is read instead. In both branches the matching row is expected to exist.
      if (Model.Entity.StereoDefinitionId != null)
        _bomRoutingMaterialProductId = DbContext.StereoDefinitions.FirstOrDefault(x => x.Id == Model.Entity.StereoDefinitionId.Value).ProductId;
      else
        _bomRoutingMaterialProductId= DbContext.Tools.FirstOrDefault(x => x.Id == Model.Entity.ToolId.Value).ProductId;
    }

    #region Methods

    /// <summary>
    /// Closes the window without saving. Nothing is awaited, so the task completes synchronously.
    /// </summary>
    public async Task CancelInsert()
    {
      Window.Close();
    }

    public override bool CanSave()
    {
      // Saving needs a non-zero price, a work type and a non-zero status. For example, choosing a
      // row whose ValuePerUnit is null sets Price to 0, and that blocks saving.
      return !MathExtensions.IsNullOrZero(Model.Entity.Price) &&
        Model.Entity.PreProductionWorkType != null &&
        !MathExtensions.IsNullOrZero(Model.Entity.SystemStatusId);
    }

    public override async Task<bool> SaveAsync()
    {
      // Date is overwritten with the current time on every save.
      Model.Entity.Date = DateTime.Now;
      var result = Model.Save(DbContext);

      // A null result from Model.Save means the save failed. Messages are queued through the
      // Dispatcher so that they run on the window's UI thread.
      if (result != null)
      {
        Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.Save.Label")));
        return true;
      }
      else
      {
        Window.Dispatcher.Invoke(() => Window.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", "")));
        return false;
      }
        
    }


    #endregion

    #region IDisposable Support
    private bool disposedValue = false;

    protected override void Dispose(bool disposing)
    {
      // Base disposal runs first. After that, this class drops its lazily created search list and
      // command references, and disposedValue prevents a second pass.
      base.Dispose(disposing);
      if (!disposedValue)
      {
        if (disposing)
        {
          if (_dynaOutBoundProductTransactionRowsDynaSearchListViewModel != null)
            _dynaOutBoundProductTransactionRowsDynaSearchListViewModel = null;
          if (_cancelInsertCommand != null)
            _cancelInsertCommand = null;
        }
        disposedValue = true;
      }
    }
    #endregion
  }
}
