/*
 * Code-behind for an add form that wraps the caller's list view model and model in a
 * BctCalculationParamAddViewModel used as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.BctCalculationParams;
using ERP.Database;

namespace ERP.Core.UserControls.BctCalculationParams
{
    public partial class BctCalculationParamAdd : UserControl
    {
        public BctCalculationParamAdd(BaseEditableListViewModel<BctCalculationParamModel, BctCalculationParam> editableListViewModel, BctCalculationParamModel model)
        {
            // Setting DataContext before InitializeComponent lets the XAML bindings resolve
            // against the view model as soon as they are created.
            this.DataContext = new BctCalculationParamAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
