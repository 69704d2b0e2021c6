/*
 * Code-behind for an edit form that builds its BctCalculationParamEditViewModel from the caller's
 * list view model and a record id.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.BctCalculationParams;
using ERP.Database;

namespace ERP.Core.UserControls.BctCalculationParams
{
    public partial class BctCalculationParamEdit : UserControl
    {
        public BctCalculationParamEdit(BaseEditableListViewModel<BctCalculationParamModel, BctCalculationParam> editableListViewModel, int BctCalculationParamId)
        {
            // The view model gets only the id, not a model instance, and is assigned before
            // InitializeComponent so bindings find it immediately.
            this.DataContext = new BctCalculationParamEditViewModel(editableListViewModel, BctCalculationParamId);
            this.InitializeComponent();
        }
    }
}
