/*
 * Code-behind for a WPF add control for supplier specifications. The parameterless constructor
 * only loads the XAML, and the other pairs the given list view model and entity model in a
 * QualitySupplierSpecificationAddViewModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualitySupplierSpecifications
{
    public partial class QualitySupplierSpecificationAdd : System.Windows.Controls.UserControl, DynaUserControl
    {
        public QualitySupplierSpecificationAdd()
        {
            InitializeComponent();
        }

        public QualitySupplierSpecificationAdd(BaseInnerEditableListViewModel<QualitySupplierSpecificationModel, QualitySupplierSpecification> innerEditableListViewModel, QualitySupplierSpecificationModel entityModel)
        {
            // Assigned before InitializeComponent, so the XAML bindings find this view model from
            // the start.
            this.DataContext = new QualitySupplierSpecificationAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
