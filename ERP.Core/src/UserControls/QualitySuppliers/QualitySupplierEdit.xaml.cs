/*
 * Code-behind for a supplier edit form with three constructors: a bare one that only loads the
 * XAML, and two that build a QualitySupplierEditViewModel from the owning list's view model plus
 * either an entity model already in hand or an integer id, then set it as DataContext before
 * loading the XAML.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualitySuppliers
{
    /// <summary>
    /// Interaction logic for QualitySupplierEdit.xaml
    /// </summary>
    public partial class QualitySupplierEdit : UserControl, DynaUserControl
    {
        public QualitySupplierEdit()
        {
            InitializeComponent();
        }

        public QualitySupplierEdit(BaseInnerEditableListViewModel<QualitySupplierModel, QualitySupplier> innerEditableListViewModel, QualitySupplierModel entityModel)
        {
            DataContext = new QualitySupplierEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }

        public QualitySupplierEdit(BaseInnerEditableListViewModel<QualitySupplierModel, QualitySupplier> innerEditableListViewModel, int id)
        {
            DataContext = new QualitySupplierEditViewModel(innerEditableListViewModel, id);
            InitializeComponent();
        }
    }
}
