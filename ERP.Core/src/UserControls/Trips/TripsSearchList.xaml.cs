/*
 * Trips search list. It only loads its XAML, so its DataContext comes from outside.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Trips
{
    public partial class TripsSearchList : UserControl, DynaUserControl
    {
        public TripsSearchList()
        {
            InitializeComponent();
        }
    }
}
