/*
 * The only constructor creates a fresh MaterialPickingsViewListViewModel as DataContext, so no two
 * instances share a view model.
 */
using ERP.Core.ViewModels.MaterialPickings;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MaterialPickings
{
    /// <summary>
    /// Logica di interazione per MaterialPickingsViewList.xaml
    /// </summary>
    public partial class MaterialPickingsViewList : UserControl
    {
        public MaterialPickingsViewList()
        {
            DataContext = new MaterialPickingsViewListViewModel();
            InitializeComponent();
        }
    }
}
