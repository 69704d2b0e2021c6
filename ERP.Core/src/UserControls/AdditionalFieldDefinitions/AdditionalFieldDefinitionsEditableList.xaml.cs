/*
 * Editable list of additional field definitions that creates its own list view model, passing
 * true, on construction.
 */
using ERP.Core.ViewModels.AdditionalFieldDefinitions;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AdditionalFieldDefinitions
{
    /// <summary>
    /// Interaction logic for AdditionalFieldDefinitionsEditableList.xaml
    /// </summary>
    public partial class AdditionalFieldDefinitionsEditableList : UserControl, DynaUserControl
    {

        public AdditionalFieldDefinitionsEditableList()
        {
            // Each instance gets a fresh view model; none is shared between controls.
            DataContext = new AdditionalFieldDefinitionsEditableListViewModel(true);
            InitializeComponent();
        }
       
    }
}
