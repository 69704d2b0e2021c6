/*
 * Code-behind for the declarations editable list, which creates its own view model with no
 * arguments and sets it as DataContext before the XAML loads.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Declarations;

namespace ERP.Core.UserControls.Declarations
{
    /// <summary>
    /// Interaction logic for DeclarationsEditableList.xaml
    /// </summary>
    public partial class DeclarationsEditableList : UserControl, DynaUserControl
    {
        public DeclarationsEditableList()
        {
            DataContext = new DeclarationsEditableListViewModel();
            InitializeComponent();
        }
    }
}
