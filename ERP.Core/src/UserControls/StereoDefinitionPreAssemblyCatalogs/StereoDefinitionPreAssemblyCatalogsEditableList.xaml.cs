/*
 * Code-behind for the stereo definition pre-assembly catalog editable list, which only loads its
 * XAML markup and creates no view model of its own.
 */
namespace ERP.Core.UserControls.StereoDefinitionPreAssemblyCatalogs
{
    using System.Windows;
    using System.Windows.Controls;
    using ERP.Core.Models;
    using ERP.Core.ViewModels;
    using ERP.Database;
    using ERP.Core.UserControls.Styles.Components.Grids;

    /// <summary>
    /// Interaction logic for StereoDefinitionPreAssemblyCatalogsEditableList.xaml.
    /// </summary>
    public partial class StereoDefinitionPreAssemblyCatalogsEditableList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Sets no DataContext, so the control inherits one from its parent element unless the
        /// markup sets one.
        /// </summary>
        public StereoDefinitionPreAssemblyCatalogsEditableList()
        {
            this.InitializeComponent();
        }
    }
}
