/*
 * Add form for a BCT calculation parameter that also hosts the inner list of its values. The list
 * is built on the new entity's own value collection.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Database;

namespace ERP.Core.ViewModels.BctCalculationParams
{
    /// <summary>
    /// Adds a BCT calculation parameter with its values.
    /// </summary>
    public class BctCalculationParamAddViewModel : BaseAddViewModel<BctCalculationParamModel, BctCalculationParam>
    {
        private BctCalculationParamValuesInnerEditableListViewModel _bctCalculationParamValuesInnerEditableListViewModel;

        /// <summary>
        /// Created on first read from Model.Entity's BctCalculationParamValues, so rows added there
        /// go into the parameter being added and use this form's context.
        /// </summary>
        public BctCalculationParamValuesInnerEditableListViewModel BctCalculationParamValuesInnerEditableListViewModel =>
            _bctCalculationParamValuesInnerEditableListViewModel ??= new BctCalculationParamValuesInnerEditableListViewModel(Model.Entity.BctCalculationParamValues, DbContext);

        public BctCalculationParamAddViewModel(IEditableListViewModel<BctCalculationParamModel, BctCalculationParam> editableListViewModel, BctCalculationParamModel entityModel)
            : base(editableListViewModel, entityModel)
        {
        }
    }
}
