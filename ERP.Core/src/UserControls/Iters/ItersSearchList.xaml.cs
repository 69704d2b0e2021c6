/*
 * Search list for iters: the parameterless constructor only loads the XAML, while the other passes
 * the iter id and an optional DynaWindow, null by default, to the search view model set before
 * loading.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Iters
{
    /// <summary>
    ///     Interaction logic for ItersSearchList.xaml
    /// </summary>
    public partial class ItersSearchList : UserControl, DynaUserControl
    {
        public ItersSearchList()
        {
            InitializeComponent();
        }

        public ItersSearchList(int iterId, DynaWindow dynaWindow = null)
        {
            DataContext = new ItersSearchListViewModel(iterId, dynaWindow);
            InitializeComponent();
        }
    }
}
