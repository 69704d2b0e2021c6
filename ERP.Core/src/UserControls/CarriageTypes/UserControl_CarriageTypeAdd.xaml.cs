/*
 * Code-behind for the carriage type add form. One constructor builds an add view model from the
 * owning list view model and the model being added, and does so before loading the markup.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.Models;


namespace ERP.Core.UserControls.CarriageTypes
{
    /// <summary>
    /// Lógica de interacción para CarriageTypeAdd.xaml
    /// </summary>
    public partial class CarriageTypeAdd : UserControl, DynaUserControl
    {
        public CarriageTypeAdd()
        {
            InitializeComponent();

        }

        public CarriageTypeAdd(CarriageTypesEditableListViewModel editableListViewModel, CarriageTypeModel model)
        {
            // This is set before InitializeComponent so that the XAML bindings resolve against
            // this view model from the start.
            DataContext = new CarriageTypeAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
