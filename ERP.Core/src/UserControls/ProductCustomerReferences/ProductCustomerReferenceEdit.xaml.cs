/*
 * Edit form for a product customer reference. The second constructor accepts any
 * BaseInnerEditableListViewModel over ProductCustomerReferenceModel and ProductCustomerReference
 * as parent and installs a ProductCustomerReferenceEditViewModel as DataContext.
 */
namespace ERP.Core.UserControls.ProductCustomerReferences
{
    using ERP.Core.Interfaces;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Domain.Interfaces;
    using FluentValidation;
    using System.Windows;
    using System.Windows.Controls;

    public partial class ProductCustomerReferenceEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
		public ProductCustomerReferenceEdit()
        {
            this.InitializeComponent();
        }

        public ProductCustomerReferenceEdit(BaseInnerEditableListViewModel<ProductCustomerReferenceModel, ProductCustomerReference> innerEditableListViewModel, ProductCustomerReferenceModel entityModel)
        {
            // Assigned ahead of InitializeComponent, so bindings resolve against the edit view
            // model from the start.
            this.DataContext = new ProductCustomerReferenceEditViewModel(innerEditableListViewModel, entityModel);
            this.InitializeComponent();
        }
    }
}
