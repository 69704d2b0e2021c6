/*
 * Code-behind for a user control that only loads its XAML. No DataContext is set here, so bindings
 * rely on an inherited one.
 */
namespace ERP.Core.UserControls.StereoDefinitions
{
    using ERP.Core.ViewModels.SheetsCatalogs;
    using ERP.Database.Views;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    public partial class StereoDefinitionAdd : UserControl, DynaUserControl
    {
        public StereoDefinitionAdd()
        {
            InitializeComponent();
        }
    }
}
