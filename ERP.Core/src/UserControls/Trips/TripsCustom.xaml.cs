/*
 * Custom trips view that creates its own parameterless TripsCustomViewModel before loading its
 * XAML.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Trips
{
    public partial class TripsCustom : UserControl, DynaUserControl
    {
        public TripsCustom()
        {
            DataContext = new TripsCustomViewModel();
            InitializeComponent();
        }
    }
}
