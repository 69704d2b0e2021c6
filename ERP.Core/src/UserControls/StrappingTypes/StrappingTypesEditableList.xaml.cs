/*
 * Builds its own strapping type list view model, passing true, before loading the XAML, so no
 * DataContext from the host is needed.
 */
using ERP.Core.ViewModels.StrappingTypes;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StrappingTypes
{
    public partial class StrappingTypesEditableList : UserControl
    {
        public StrappingTypesEditableList() {
            DataContext = new StrappingTypesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
