/*
 * Reservation edit form; the two-argument constructor binds it to an edit view model given the
 * owning list view model and the reservation id, and the customers combo box never keeps its
 * drop-down open.
 */
namespace ERP.Core.UserControls.Reservations
{
    using System.Windows.Controls;
    using ERP.Core.ViewModels;

    /// <summary>
    /// Interaction logic for ReservationEdit.xaml
    /// </summary>
    public partial class ReservationEdit : UserControl, DynaUserControl
    {
        public ReservationEdit()
        {
            InitializeComponent();
        }

        public ReservationEdit(ReservationsEditableListViewModel editableListViewModel, int reservationId)
        {
            DataContext = new ReservationEditViewModel(editableListViewModel, reservationId);
            InitializeComponent();
        }

        private void CustomersCombo_DropDownOpened(object sender, System.EventArgs e)
        {
            var combobox = sender as ComboBox;
            // Closed right after opening, so the drop-down list never stays visible.
            combobox.IsDropDownOpen = false;
        }
    }
}
