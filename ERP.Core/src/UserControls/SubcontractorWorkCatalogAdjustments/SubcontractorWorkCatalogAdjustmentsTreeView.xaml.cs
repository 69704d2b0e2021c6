/*
 * Code-behind for three subcontractor work catalog adjustment controls. The tree view only loads
 * its XAML. The add and edit controls each wrap the parent editable list and the adjustment model
 * in their own view model. They set it as DataContext before InitializeComponent, so XAML bindings
 * resolve against it as soon as the markup is built.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.SubcontractorWorkCatalogAdjustments;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;

namespace ERP.Core.UserControls.SubcontractorWorkCatalogAdjustments
{
    /// <summary>
    /// Interaction logic for SubcontractorWorkCatalogAdjustmentsTreeView.xaml
    /// </summary>
    public partial class SubcontractorWorkCatalogAdjustmentsTreeView : UserControl, DynaUserControl

    {
        /// <summary>
        /// Sets no DataContext, so bindings depend on one inherited from the hosting element.
        /// </summary>
        public SubcontractorWorkCatalogAdjustmentsTreeView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Interaction logic for SubcontractorWorkCatalogAdjustmentAdd.xaml
    /// </summary>
    public partial class SubcontractorWorkCatalogAdjustmentAdd : UserControl
    {
        public SubcontractorWorkCatalogAdjustmentAdd(
            BaseInnerEditableListViewModel<Models.SubcontractorWorkCatalogAdjustmentModel, SubcontractorWorkCatalogAdjustment> list,
            Models.SubcontractorWorkCatalogAdjustmentModel model)
        {
            // The list is passed through so the add view model can work with the parent
            // collection.
            DataContext = new SubcontractorWorkCatalogAdjustmentAddViewModel(list, model);
            InitializeComponent();
        }
    }


    /// <summary>
    /// Interaction logic for SubcontractorWorkCatalogAdjustmentEdit.xaml
    /// </summary>
    public partial class SubcontractorWorkCatalogAdjustmentEdit : UserControl
    {
        public SubcontractorWorkCatalogAdjustmentEdit(
            BaseInnerEditableListViewModel<Models.SubcontractorWorkCatalogAdjustmentModel, SubcontractorWorkCatalogAdjustment> list,
            Models.SubcontractorWorkCatalogAdjustmentModel model)
        {
            // Same construction as the add control, but uses the edit view model for an existing
            // model.
            DataContext = new SubcontractorWorkCatalogAdjustmentEditViewModel(list, model);
            InitializeComponent();
        }
    }
}
