/*
 * Code-behind for the actions area of the sheets catalog list. It only loads its XAML and sets no
 * DataContext, so it binds to whatever data context its XAML or its host supplies.
 */
using ERP.Core.ViewModels;
using ERP.Database;
using MahApps.Metro.Controls.Dialogs;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SheetsCatalogs
{
    /// <summary>
    /// Lógica de interacción para SheetsCatalogsEditableListActions.xaml
    /// </summary>
    public partial class SheetsCatalogsEditableListActions : UserControl
    {
        public SheetsCatalogsEditableListActions()
        {
            InitializeComponent();
        }
    }
}
