/*
 * Code-behind that only loads the XAML; with no DataContext set here, the control inherits one
 * from its parent in the element tree.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualitySupplierSpecifications
{
    public partial class QualitySupplierSpecificationsEditableList : System.Windows.Controls.UserControl, DynaUserControl
    {
        public QualitySupplierSpecificationsEditableList()
        {
            InitializeComponent();
        }
    }
}
