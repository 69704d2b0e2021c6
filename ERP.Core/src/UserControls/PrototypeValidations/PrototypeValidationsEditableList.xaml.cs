/*
 * Code-behind that creates its editable list view model, passing true, and sets it as DataContext
 * before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PrototypeValidations
{
    /// <summary>
    /// Interaction logic for PrototypeValidationsEditableList.xaml
    /// </summary>
    public partial class PrototypeValidationsEditableList : UserControl, DynaUserControl
    {
        public PrototypeValidationsEditableList()
        {
            DataContext = new PrototypeValidationsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
