/*
 * Reservation add form; the two-argument constructor binds it to an add view model from the owning
 * list view model and a reservation model, and the customers combo box never keeps its drop-down
 * open.
 */
namespace ERP.Core.UserControls.Reservations
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;
    using ERP.Core.Models;

    /// <summary>
    /// Interaction logic for ReservationAdd.xaml
    /// </summary>
    public partial class ReservationAdd : UserControl, DynaUserControl
    {
        public ReservationAdd()
        {
            InitializeComponent();
        }

        public ReservationAdd(ReservationsEditableListViewModel editableListViewModel, ReservationModel model)
        {
            DataContext = new ReservationAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

        private void CustomersCombo_DropDownOpened(object sender, System.EventArgs e)
        {
            var combobox = sender as ComboBox;
            // Closed immediately on opening, so no customer can be picked from the drop-down list.
            combobox.IsDropDownOpen = false;
        }
    }
}
