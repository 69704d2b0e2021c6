/*
 * Edit form for an additional field definition, whose edit view model gets the list's view model
 * and the definition id.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.AdditionalFieldDefinitions;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AdditionalFieldDefinitions
{
    /// <summary>
    /// Interaction logic for AdditionalFieldDefinitionsEdit.xaml
    /// </summary>
    public partial class AdditionalFieldDefinitionsEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sole constructor; DataContext is set before InitializeComponent so the loaded elements
        /// inherit it.
        /// </summary>
        public AdditionalFieldDefinitionsEdit(AdditionalFieldDefinitionsEditableListViewModel editableListViewModel, int additionalFieldDefinitionModelId)
        {
            this.DataContext = new AdditionalFieldDefinitionsEditViewModel(editableListViewModel, additionalFieldDefinitionModelId);
            InitializeComponent();
        }
    }
}
