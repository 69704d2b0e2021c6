/*
 * Action area for the BOM recap window; it only loads its XAML and has no code of its own.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.BomRecap
{
    /// <summary>
    /// Логика взаимодействия для BomRecapWindowActions.xaml
    /// </summary>
    public partial class BomRecapWindowActions : UserControl
    {
        public BomRecapWindowActions()
        {
            InitializeComponent();
        }
    }
}
