/*
 * Hosts the edit view for one BOM project, giving it a view model built from the given id.
 */
namespace ERP.Core.UserControls.BomProjects {
    using ViewModels;
    using System.Windows.Controls;

    /// <summary>
    ///     Interaction logic for BomProjectEdit.xaml
    /// </summary>
    public partial class BomProjectEdit : UserControl {
        public BomProjectEdit(int id) {
            DataContext = new BomProjectEditViewModel(id);
            InitializeComponent();
        }
    }
}
