/*
 * Edit form for a BCT calculation parameter. It loads the parameter by Id together with its values
 * and shows those values as an inner editable list.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.BctCalculationParams
{
    /// <summary>
    /// Edits a BCT calculation parameter with its values.
    /// </summary>
    public class BctCalculationParamEditViewModel : BaseEditViewModel<BctCalculationParamModel, BctCalculationParam>
    {
        private BctCalculationParamValuesInnerEditableListViewModel _bctCalculationParamValuesInnerEditableListViewModel;

        public BctCalculationParamValuesInnerEditableListViewModel BctCalculationParamValuesInnerEditableListViewModel =>
            _bctCalculationParamValuesInnerEditableListViewModel ??= new BctCalculationParamValuesInnerEditableListViewModel(Model.Entity.BctCalculationParamValues, DbContext);

        public BctCalculationParamEditViewModel(IEditableListViewModel<BctCalculationParamModel, BctCalculationParam> editableListViewModel, int bctCalculationParamId)
            : base(editableListViewModel, bctCalculationParamId)
        {
            // Replaces the model with one loaded by Id that includes BctCalculationParamValues. It
            // has to be set before InitializeViewModel, and the inner list, created lazily
            // afterwards, reads the values of this loaded entity.
            Model = new BctCalculationParamModel(bctCalculationParamId, DbContext, new System.Collections.Generic.List<string> { nameof(BctCalculationParam.BctCalculationParamValues) });
            InitializeViewModel();
        }
    }
}
