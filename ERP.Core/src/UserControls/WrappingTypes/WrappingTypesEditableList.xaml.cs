/*
 * List control for wrapping types that creates its own WrappingTypesEditableListViewModel, passing
 * true, before loading its XAML, so no parent DataContext is required.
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

namespace ERP.Core.UserControls.WrappingTypes
{
    /// <summary>
    /// Lógica de interacción para WrappingTypesEditableList.xaml
    /// </summary>
    public partial class WrappingTypesEditableList : UserControl
    {
        public WrappingTypesEditableList()
        {
            // Assigned first so bindings resolve against this view model as InitializeComponent
            // runs.
            DataContext = new WrappingTypesEditableListViewModel(true);
            InitializeComponent();
        }
    }
}
