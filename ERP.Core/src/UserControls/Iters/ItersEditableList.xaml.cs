/*
 * Editable list of iters whose view model, created with true, is set as the data context before
 * InitializeComponent loads the XAML.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Iters
{
    /// <summary>
    ///     Interaction logic for ItersEditableList.xaml
    /// </summary>
    public partial class ItersEditableList : UserControl, DynaUserControl
    {
        public ItersEditableList()
        {
            DataContext = new ItersEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
