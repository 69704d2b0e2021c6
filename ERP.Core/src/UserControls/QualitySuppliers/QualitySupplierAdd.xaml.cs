/*
 * Code-behind for a supplier add form: the bare constructor only loads the XAML, while the other
 * wraps the owning list's view model and the entity model in a QualitySupplierAddViewModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualitySuppliers
{
    /// <summary>
    /// Interaction logic for QualitySupplierAdd.xaml
    /// </summary>
    public partial class QualitySupplierAdd : UserControl, DynaUserControl
    {
        public QualitySupplierAdd()
        {
            InitializeComponent();
        }

        public QualitySupplierAdd(BaseInnerEditableListViewModel<QualitySupplierModel, QualitySupplier> innerEditableListViewModel, QualitySupplierModel entityModel)
        {
            // Set before InitializeComponent so bindings resolve against this view model as soon
            // as the XAML is loaded.
            DataContext = new QualitySupplierAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
    }
}
