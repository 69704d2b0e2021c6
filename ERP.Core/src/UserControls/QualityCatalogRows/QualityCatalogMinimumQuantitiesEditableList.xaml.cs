/*
 * Code-behind that only loads the control's XAML and sets no DataContext, so its binding context
 * comes from the markup or the parent.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualityCatalogRows
{
    /// <summary>
    /// Interaction logic for QualityCatalogMinimumQuantitiesEditableList.xaml
    /// </summary>
    public partial class QualityCatalogMinimumQuantitiesEditableList : UserControl, DynaUserControl
    {
        public QualityCatalogMinimumQuantitiesEditableList()
        {
            InitializeComponent();
        }
    }
}
