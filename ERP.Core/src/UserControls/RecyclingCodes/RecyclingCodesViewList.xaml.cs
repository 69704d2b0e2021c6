/*
 * Code-behind for a recycling code view list that creates its own RecyclingCodesViewListViewModel
 * on construction, so each instance gets a fresh one.
 */
using ERP.Core.ViewModels.RecyclingCodes;
using System.Windows.Controls;

namespace ERP.Core.UserControls.RecyclingCodes
{
    /// <summary>
    /// Interaction logic for RecyclingCodesViewList.xaml
    /// </summary>
    public partial class RecyclingCodesViewList : UserControl
    {
        public RecyclingCodesViewList()
        {
            DataContext = new RecyclingCodesViewListViewModel();
            InitializeComponent();
        }
    }
}
