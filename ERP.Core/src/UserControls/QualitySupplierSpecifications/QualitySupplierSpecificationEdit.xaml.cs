/*
 * Code-behind for a WPF edit control for supplier specifications. The parameterless constructor
 * only loads the XAML, while the other passes the given list view model and entity model into a
 * QualitySupplierSpecificationEditViewModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualitySupplierSpecifications
{
    public partial class QualitySupplierSpecificationEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
        public QualitySupplierSpecificationEdit()
        {
            InitializeComponent();
        }

        public QualitySupplierSpecificationEdit(BaseInnerEditableListViewModel<QualitySupplierSpecificationModel, QualitySupplierSpecification> innerEditableListViewModel, QualitySupplierSpecificationModel entityModel)
        {
            // Setting this before InitializeComponent makes bindings resolve against the edit view
            // model as the markup loads, not an inherited DataContext.
            this.DataContext = new QualitySupplierSpecificationEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
