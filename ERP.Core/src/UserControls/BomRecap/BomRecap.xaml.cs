/*
 * BOM recap control. Its view model is created from the BOM id and set before the XAML loads.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.BomRecap;

namespace ERP.Core.UserControls.BomRecap {
    /// <summary>
    ///     Логика взаимодействия для BomRecap.xaml
    /// </summary>
    public partial class BomRecap : UserControl, DynaUserControl {
        public BomRecap(int bomId) {
            DataContext = new BomRecapViewModel(bomId);
            InitializeComponent();
        }
    }
}
