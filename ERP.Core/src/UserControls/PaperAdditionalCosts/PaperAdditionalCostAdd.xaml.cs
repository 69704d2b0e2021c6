/*
 * Code-behind for a WPF control that adds one item to an editable list. It can be built bare, or
 * bound to an add view model for a given list and model.
 */
using System.Windows;
using System.Windows.Controls;

using BaseViewModel = ERP.Core.ViewModels.PaperAdditionalCostAddViewModel;
using BaseModel = ERP.Core.Models.PaperAdditionalCostModel;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PaperAdditionalCosts
{
    public partial class PaperAdditionalCostAdd : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// No DataContext is set here, so this form depends on an inherited one or one set in the
        /// markup.
        /// </summary>
        public PaperAdditionalCostAdd()
        {
            InitializeComponent();
        }

        public PaperAdditionalCostAdd(PaperAdditionalCostsEditableListViewModel editableListViewModel, PaperAdditionalCostModel model)
        {
            // The add view model receives both the list view model and the model, and it becomes
            // the binding source before the XAML loads.
            DataContext = new PaperAdditionalCostAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        #endregion
    }
}
