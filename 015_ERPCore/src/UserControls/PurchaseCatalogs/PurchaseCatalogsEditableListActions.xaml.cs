using ERP.Core.Abstractions.ViewComponentFactories;
using System.Windows;
using System.Windows.Controls;
using ERP.Core.Traits.UserControls;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.UserControls.PurchaseCatalogs;
using ERP.Core.ViewComponentFactories;
using MahApps.Metro.Controls;
using Label = System.Windows.Controls.Label;
using System.Windows.Controls.Primitives;
using StyleCop;
using ERP.Core.Utilities;
using Notification.Wpf;
using Infralution.Localization.Wpf;
using System.Windows.Interactivity;
using ERP.Core.Data;
using ERP.Core.Models.Administration;
using ERP.Core.Mappings.Purchasing;
using ERP.Core.Models;
using ERP.Core.Repositories.Purchasing;
using ERP.Core.ViewModels;
using ERP.Domain.Entities;

namespace ERP.Core.UserControls.PurchaseCatalogs
{
    public partial class PurchaseCatalogsEditableListActions : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the action buttons take their DataContext from the element that
        /// hosts this control.
        /// </summary>
        public PurchaseCatalogsEditableListActions()
        {
            InitializeComponent();

        }

      
    }
}
