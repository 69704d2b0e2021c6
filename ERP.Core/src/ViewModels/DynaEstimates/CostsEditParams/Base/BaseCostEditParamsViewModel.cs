/*
 * Base for the dialogs that edit the parameters of one estimate cost. Saving calls the subclass's
 * OnSave, marks HasSaved, closes the window and then passes ChangedModels to SaveCallback. In the
 * subclasses shown, OnOpen copies the cost's values into a separate Params object and OnSave
 * copies them back, so Cost changes only when the user saves.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using System;
using System.Collections.Generic;

namespace ERP.Core.ViewModels.DynaEstimates.CostsEditParams.Base
{
    public abstract class BaseCostEditParamsViewModel<CostType> : BaseViewModel, ICostEditParamsViewModel where CostType : BaseCost
    {
        private DelegateCommand _saveCommand;
        public DelegateCommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // CanSave always returns true, so the save command is never disabled.
                    _saveCommand = new DelegateCommand(
                        param => Save(),
                        param => CanSave());
                }
                return _saveCommand;
            }
        }

        private List<EstimateModel> _changedModels;
        public List<EstimateModel> ChangedModels
        {
            get
            {
                // Created on first read, so callers get an empty list rather than null.
                if(_changedModels == null)
                {
                    _changedModels = new List<EstimateModel>();
                }
                return _changedModels;
            }
        }

        public Action<List<EstimateModel>> SaveCallback { get; set; }

        public virtual CostType Cost { get; set; }

        /// <summary>
        /// Leaves Cost and SaveCallback unset; Save then fails at SaveCallback.Invoke with a
        /// NullReferenceException unless SaveCallback is assigned first.
        /// </summary>
        public BaseCostEditParamsViewModel():base(false)
        {
            
        }

        public BaseCostEditParamsViewModel(CostType cost, Action<List<EstimateModel>> saveCallback): base(false)
        {
            Cost = cost;
            SaveCallback = saveCallback;
        }

        private bool CanSave()
        {
            return true;
        }

        public bool HasSaved { get; set; }
        /// <summary>
        /// The window is closed before the callback runs. OnSave has already written the edits to
        /// Cost, so the callback sees the updated cost.
        /// </summary>
        private void Save()
        {
            OnSave();
            HasSaved = true;
            Window.Close();
            SaveCallback.Invoke(ChangedModels);
        }

        public abstract void OnOpen();
        public abstract void OnSave();
    }
}
