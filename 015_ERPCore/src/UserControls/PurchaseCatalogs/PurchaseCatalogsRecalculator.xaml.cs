using ERP.Core.Abstractions.ViewComponentFactories;
using ERP.Core.Data;
using ERP.Core.Mappings.Purchasing;
using ERP.Core.Models;
using ERP.Core.Repositories.Purchasing;
using ERP.Core.ViewComponentFactories;
using ERP.Core.ViewModels.PurchaseCatalogs;
using ERP.Domain.Entities;
using System.Windows.Controls;
using ERP.Core.Traits.UserControls;

namespace ERP.Core.UserControls.PurchaseCatalogs
{
    public partial class PurchaseCatalogsRecalculator : UserControl
    {

        public PurchaseCatalogsRecalculator()
        {
            // Every instance builds its own recalculator view model with no arguments, so none of
            // its state is shared.
            DataContext = new PurchaseCatalogsRecalculatorViewModel();
            InitializeComponent();
        }
    }
}
