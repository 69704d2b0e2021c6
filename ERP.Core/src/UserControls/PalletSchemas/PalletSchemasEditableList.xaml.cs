/*
 * List control for pallet schemas that creates its own PalletSchemasEditableListViewModel, passing
 * true, before loading its XAML, so it works without a DataContext from its parent.
 */
using ERP.Core.UserControls.Styles;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.WrappingTypes;
using ERP.Database;
using Infralution.Localization.Wpf;
using Microsoft.Win32;
using Notification.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.PalletSchemas
{
    /// <summary>
    /// Lógica de interacción para PalletSchemasEditableList.xaml
    /// </summary>
    public partial class PalletSchemasEditableList : UserControl, DynaUserControl
    {
        public PalletSchemasEditableList()
        {
            // Assigned before InitializeComponent so bindings resolve against this view model from
            // the start.
            DataContext = new PalletSchemasEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
