/*
 * Code-behind that only loads the editable supplier list's XAML and sets no DataContext, leaving
 * that to markup or parent.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualitySuppliers
{
    /// <summary>
    /// Interaction logic for QualitySuppliersEditableList.xaml
    /// </summary>
    public partial class QualitySuppliersEditableList : UserControl, DynaUserControl
    {
        public QualitySuppliersEditableList()
        {
            InitializeComponent();
        }
    }
}
