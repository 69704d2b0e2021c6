/*
 * Code-behind for the estimate structure details editable list. It only loads the XAML and sets no
 * data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.EstimateStructureDetails
{
    public partial class EstimateStructureDetailsEditableList : UserControl, SolmelioUserControl
    {
        public EstimateStructureDetailsEditableList()
        {

            InitializeComponent();
        }

    }
}
