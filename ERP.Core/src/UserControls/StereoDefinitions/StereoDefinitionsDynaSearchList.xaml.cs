/*
 * Code-behind for a user control that only loads its XAML and sets no DataContext, so its bindings
 * resolve against whatever DataContext it inherits from its parent.
 */
namespace ERP.Core.UserControls.StereoDefinitions
{
    using ERP.Core.ViewModels.SheetsCatalogs;
    using ERP.Database.Views;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Logica de interaccion para StereoDefinitionsDynaSearchList.xaml
    /// </summary>
    public partial class StereoDefinitionsDynaSearchList : UserControl
    {
        public StereoDefinitionsDynaSearchList()
        {
            InitializeComponent();
        }
    }
}
