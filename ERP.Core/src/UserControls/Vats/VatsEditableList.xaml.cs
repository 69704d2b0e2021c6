/*
 * Code-behind for the VAT list, which builds its own view model, passing true, before loading the
 * markup so bindings resolve against it.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Vats
{
    /// <summary>
    /// Lógica de interacción para VatsEditableList.xaml
    /// </summary>
    public partial class VatsEditableList : UserControl, DynaUserControl
    {
        public VatsEditableList()
        {
            DataContext = new VatsEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
