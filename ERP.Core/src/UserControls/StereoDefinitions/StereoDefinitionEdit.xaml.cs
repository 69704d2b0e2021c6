/*
 * Code-behind that just loads the XAML and assigns no DataContext, so every binding resolves
 * through the DataContext it inherits.
 */
namespace ERP.Core.UserControls.StereoDefinitions
{
    using ERP.Core.ViewModels.SheetsCatalogs;
    using ERP.Database.Views;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    public partial class StereoDefinitionEdit : UserControl, DynaUserControl
    {
        public StereoDefinitionEdit()
        {
            InitializeComponent();
        }
    }
}
