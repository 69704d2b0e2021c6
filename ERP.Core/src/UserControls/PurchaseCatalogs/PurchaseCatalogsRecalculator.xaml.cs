/*
 * Code-behind that creates a fresh recalculator view model for purchase catalogs and binds the
 * XAML to it.
 */
using ERP.Core.Data;
using ERP.Core.Models;
using ERP.Core.ViewModels.PurchaseCatalogs;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PurchaseCatalogs
{
    public partial class PurchaseCatalogsRecalculator : UserControl
    {

        public PurchaseCatalogsRecalculator()
        {
            DataContext = new PurchaseCatalogsRecalculatorViewModel();
            InitializeComponent();
        }
    }
}
