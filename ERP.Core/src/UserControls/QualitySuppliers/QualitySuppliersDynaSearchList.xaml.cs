/*
 * Code-behind that only loads the search list's XAML; unlike the other controls here, it does not
 * implement DynaUserControl.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualitySuppliers
{
    /// <summary>
    /// Interaction logic for QualitySuppliersDynaSearchList.xaml
    /// </summary>
    public partial class QualitySuppliersDynaSearchList : UserControl
    {
        public QualitySuppliersDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
