/*
 * Code-behind for the add-transport-area control; the two-argument constructor gives
 * TransportAreaAddViewModel the owning editable list view model and the model to add.
 */
using System.Windows.Controls; 
using ERP.Core.ViewModels;
using ERP.Core.Models;

namespace ERP.Core.UserControls.TransportAreas
{
    /// <summary>
    /// Interaction logic for TransportAreaAdd.xaml
    /// </summary>
    public partial class TransportAreaAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext here, so it is inherited from the parent element.
        /// </summary>
        public TransportAreaAdd()
        {
            InitializeComponent();
        }

        public TransportAreaAdd(TransportAreasEditableListViewModel editableListViewModel, TransportAreaModel model)
        {
            DataContext = new TransportAreaAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
       
    }
}
