/*
 * Code-behind that sets a new PaperRollDowngradeViewModel as DataContext before loading the XAML,
 * so bindings resolve against it from the start.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.PaperRollDowngrade;

namespace ERP.Core.UserControls.PaperRollDowngrade
{
    /// <summary>
    /// Lógica de interacción para PaperRollDowngrade.xaml
    /// </summary>
    public partial class PaperRollDowngrade : UserControl
    {
        public PaperRollDowngrade()
        {
            DataContext = new PaperRollDowngradeViewModel();

            InitializeComponent();
        }
    }
}
