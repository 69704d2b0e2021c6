/*
 * Code-behind for the materials list. The constructor always creates its own
 * MaterialsEditableListViewModel, passing true, and assigns it before the XAML is loaded.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Materials
{
    /// <summary>
    /// Logica di interazione per MaterialsEditableList.xaml
    /// </summary>
    public partial class MaterialsEditableList : UserControl, DynaUserControl
    {
        public MaterialsEditableList()
        {
            this.DataContext = new MaterialsEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
