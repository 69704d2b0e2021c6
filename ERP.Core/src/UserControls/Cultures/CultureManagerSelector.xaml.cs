/*
 * Code-behind for a culture selector control that implements DynaUserControl; its constructor only
 * loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Cultures
{
    /// <summary>
    ///     Interaction logic for CultureManagerSelector.xaml
    /// </summary>
    public partial class CultureManagerSelector : UserControl, DynaUserControl
    {
        public CultureManagerSelector()
        {
            InitializeComponent();
        }
    }
}
