/*
 * Code-behind for the reservations actions control. It has no parameterless constructor: it must
 * be given an existing ReservationsViewListViewModel, which it uses as its DataContext, so it
 * shares state with that list.
 */
#region Usings

using System.Windows.Controls;

using ERP.Core.ViewModels.ReservationsView;

#endregion

namespace ERP.Core.UserControls.ReservationsView
{
    /// <summary>
    /// Interaction logic for ReservationsViewListSelectableActions.xaml
    /// </summary>
    public partial class ReservationsViewListSelectableActions : UserControl
    {
        public ReservationsViewListSelectableActions(ReservationsViewListViewModel dataContext)
        {
            DataContext = dataContext;
            InitializeComponent();
        }
    }
}
