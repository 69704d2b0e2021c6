/*
 * List control for carriage types that always creates its own list view model, so it never relies
 * on a DataContext inherited from its parent.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.UserControls.Styles.Components.Grids;

namespace ERP.Core.UserControls.CarriageTypes
{
    /// <summary>
    /// Lógica de interacción para CarriageTypesEditableList.xaml
    /// </summary>
    public partial class CarriageTypesEditableList : UserControl, DynaUserControl
    {
        public CarriageTypesEditableList()
        {
            DataContext = new CarriageTypesEditableListViewModel(true);

            InitializeComponent();
        }
    }
}
