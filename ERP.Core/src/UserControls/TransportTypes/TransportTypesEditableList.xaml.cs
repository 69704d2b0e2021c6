using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportTypes
{
    /// <summary>
    /// Lógica de interacción para TransportTypesEditableList.xaml
    /// </summary>
    public partial class TransportTypesEditableList : UserControl, DynaUserControl
    {
        public TransportTypesEditableList()
        {
            // The data context is set before the markup loads so bindings resolve at once.
            DataContext = new TransportTypesEditableListViewModel();
            InitializeComponent();
        }
    }
}
