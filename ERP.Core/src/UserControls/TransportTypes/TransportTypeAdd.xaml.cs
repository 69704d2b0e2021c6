/*
 * Code-behind for a form that adds a transport type, binding to a view model made from the
 * transport types list's view model and the new model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.TransportTypes
{
    /// <summary>
    /// Lógica de interacción para TransportTypeAdd.xaml
    /// </summary>
    public partial class TransportTypeAdd : UserControl, DynaUserControl
    {
        public TransportTypeAdd()
        {
            InitializeComponent();
        }

        public TransportTypeAdd(TransportTypesEditableListViewModel editableListViewModel, TransportTypeModel model)
        {
            // Must come before InitializeComponent so bindings find it when the markup loads.
            DataContext = new TransportTypeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
