/*
 * WPF search list for MultiBoms; the second constructor builds a MultiBomsSearchListViewModel from
 * a MultiBom id, an optional hosting DynaWindow and true, and binds it as DataContext.
 */
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBoms
{
    /// <summary>
    /// Interaction logic for MultiBomsSearchList.xaml
    /// </summary>
    public partial class MultiBomsSearchList : UserControl, DynaUserControl
    {
        public MultiBomsSearchList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When no window is given, dynaWindow stays null and that null is passed to the view
        /// model.
        /// </summary>
        public MultiBomsSearchList(int MultiBomId, DynaWindow dynaWindow = null)
        {
            DataContext = new MultiBomsSearchListViewModel(MultiBomId, dynaWindow, true);
            InitializeComponent();
        }
    }
}
