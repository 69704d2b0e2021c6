/*
 * Code-behind for the check list search view, used either as a plain view or as one that builds
 * its own view model. The id constructor sets a new CheckListsSearchListViewModel as DataContext
 * before InitializeComponent, so the XAML bindings are created against it.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.CheckLists
{
    /// <summary>
    /// Interaction logic for CheckListsSearchList.xaml
    /// </summary>
    public partial class CheckListsSearchList : BaseSearchList
    {
        /// <summary>
        /// Minimum size follows the screen work area: half its width and 80% of its height, e.g.
        /// 960 by 832 on a 1920 by 1040 work area.
        /// </summary>
        public override double RecommendedMinWidth => System.Windows.SystemParameters.WorkArea.Width * 0.5;
        public override double RecommendedMinHeight => System.Windows.SystemParameters.WorkArea.Height * 0.8;

        public CheckListsSearchList()
        {
            InitializeComponent();
        }

        public CheckListsSearchList(int checkListId, DynaWindow dynaWindow = null)
        {
            DataContext = new CheckListsSearchListViewModel(checkListId, dynaWindow);

            InitializeComponent();
        }
    }
}
