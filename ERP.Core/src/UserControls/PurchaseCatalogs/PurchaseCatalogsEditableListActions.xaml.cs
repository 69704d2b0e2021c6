/*
 * Code-behind for the action area of the editable purchase catalog list; it only loads its XAML
 * and sets no data context, so it uses the one inherited from its host.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.UserControls.PurchaseCatalogs;
using MahApps.Metro.Controls;
using Label = System.Windows.Controls.Label;
using System.Windows.Controls.Primitives;
using Notification.Wpf;
using Infralution.Localization.Wpf;
using ERP.Core.Data;
using ERP.Core.Models;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.PurchaseCatalogs
{
    public partial class PurchaseCatalogsEditableListActions : UserControl
    {
        public PurchaseCatalogsEditableListActions()
        {
            InitializeComponent();

        }

      
    }
}
