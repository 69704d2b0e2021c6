/*
 * Code-behind for a flute definitions selector that only loads its XAML and sets no DataContext of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteDefinitions
{
    /// <summary>
    /// Logica di interazione per Selector.xaml
    /// </summary>
    public partial class Selector : UserControl, DynaUserControl
    {
        #region Constructors

        public Selector()
        {
            InitializeComponent();
        }

        #endregion
    }
}
