using System.Windows.Controls;

namespace ERP.Core.UserControls.QualityCatalogs
{
    /// <summary>
    /// Interaction logic for QualityCatalogsEditableListActions.xaml: the quality catalogues
    /// list's export, import and recalculation, bound to the list it is shown in.
    /// </summary>
    public partial class QualityCatalogsEditableListActions : UserControl
    {
        public QualityCatalogsEditableListActions()
        {
            InitializeComponent();
        }
    }
}
