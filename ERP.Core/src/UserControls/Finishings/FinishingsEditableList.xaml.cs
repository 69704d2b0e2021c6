/*
 * Finishing list view that creates its own FinishingsEditableListViewModel with true as its
 * argument. That view model is assigned as the DataContext before the XAML loads.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Finishings
{
    /// <summary>
    /// Logica di interazione per FinishingsEditableList.xaml
    /// </summary>
    public partial class FinishingsEditableList : UserControl, DynaUserControl
    {
        public FinishingsEditableList()
        {
            DataContext = new FinishingsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
