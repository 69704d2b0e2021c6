/*
 * Code-behind for the carriage type edit form, which takes the owning list view model and the id
 * of the carriage type to edit.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;


namespace ERP.Core.UserControls.CarriageTypes
{
    /// <summary>
    /// Lógica de interacción para CarriageTypeEdit.xaml
    /// </summary>
    public partial class CarriageTypeEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// DataContext is left unset here, so WPF inherits it from the parent element.
        /// </summary>
        public CarriageTypeEdit()
        {
            InitializeComponent();

        }

        public CarriageTypeEdit(CarriageTypesEditableListViewModel editableListViewModel, int carriageTypeId)
        {
            DataContext = new CarriageTypeEditViewModel(editableListViewModel, carriageTypeId);

            InitializeComponent();
        }
    }
}
