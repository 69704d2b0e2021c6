/*
 * Code-behind for the carrier search list: the parameterless constructor only loads the XAML,
 * while the other builds a CarriersSearchListViewModel from a carrier id and a DynaWindow that may
 * be left null.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Carriers
{
    public partial class CarriersSearchList : DynaUserControl
    {
        public CarriersSearchList()
        {
            InitializeComponent();
        }

        public CarriersSearchList(int carrierId, DynaWindow dynaWindow = null)
        {
            DataContext = new CarriersSearchListViewModel(carrierId, dynaWindow);
            InitializeComponent();
        }
    }
}
