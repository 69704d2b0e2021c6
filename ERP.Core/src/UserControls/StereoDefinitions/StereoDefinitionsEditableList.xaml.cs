/*
 * Code-behind that only loads the XAML. Without a DataContext set here, bindings depend on the one
 * the parent element provides.
 */
namespace ERP.Core.UserControls.StereoDefinitions
{
    using ERP.Core.ViewModels.SheetsCatalogs;
    using ERP.Database.Views;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    public partial class StereoDefinitionsEditableList : UserControl, DynaUserControl
    {
        public StereoDefinitionsEditableList()
        {
            InitializeComponent();
        }
    }
}
