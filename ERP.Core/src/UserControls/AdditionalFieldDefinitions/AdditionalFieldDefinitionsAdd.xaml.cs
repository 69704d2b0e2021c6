/*
 * Add form for an additional field definition, backed by a view model built from the list's view
 * model and the passed model.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.AdditionalFieldDefinitions;

namespace ERP.Core.UserControls.AdditionalFieldDefinitions
{
    /// <summary>
    /// Interaction logic for AdditionalFieldDefinitionsAdd.xaml
    /// </summary>
    public partial class AdditionalFieldDefinitionsAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// The only constructor needs both arguments, so the control must be created in code.
        /// </summary>
        public AdditionalFieldDefinitionsAdd(AdditionalFieldDefinitionsEditableListViewModel editableListViewModel, ERP.Core.Models.AdditionalFieldDefinitionModel model)
        {
            this.DataContext = new AdditionalFieldDefinitionsAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
