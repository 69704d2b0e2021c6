/*
 * Code-behind that loads the XAML and, given the owning editable list view model and a validation
 * model, binds to an add view model built from both.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PrototypeValidations
{
    /// <summary>
    /// Interaction logic for PrototypeValidationAdd.xaml
    /// </summary>
    public partial class PrototypeValidationAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext of its own.
        /// </summary>
        public PrototypeValidationAdd()
        {
            InitializeComponent();
        }

        public PrototypeValidationAdd(PrototypeValidationsEditableListViewModel editableListViewModel, PrototypeValidationModel model)
        {
            DataContext = new PrototypeValidationAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
