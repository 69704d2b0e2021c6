/*
 * Search list for FEFCO boxes; the second constructor builds its view model from a box id and an
 * optional hosting window, which is null when omitted, before the XAML bindings load.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FEFCOBoxes
{
    /// <summary>
    /// Interaction logic for FEFCOBoxesSearchList.xaml
    /// </summary>
    public partial class FEFCOBoxesSearchList : UserControl, DynaUserControl
    {
        public FEFCOBoxesSearchList()
        {
            InitializeComponent();
        }

        public FEFCOBoxesSearchList(int fefcoBoxid, DynaWindow dynaWindow = null)
        {
            DataContext = new FefcoBoxesSearchListViewModel(fefcoBoxid, dynaWindow);
            InitializeComponent();
        }
    }
}
