/*
 * Editable list of material pickings that creates its own list view model and then loads the XAML
 * bound to it.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.MaterialPickings
{
    /// <summary>
    ///     Lógica de interacción para MaterialPickingsEditableList.xaml
    /// </summary>
    public partial class MaterialPickingsEditableList : UserControl, DynaUserControl
    {
        public MaterialPickingsEditableList()
        {
            // Each new control builds its own list view model, assigned before InitializeComponent
            // so bindings resolve when the markup loads.
            DataContext = new MaterialPickingsEditableListViewModel(true);

            InitializeComponent();
        }
        
    }
}
