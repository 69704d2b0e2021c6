/*
 * Code-behind for a WPF selector control that only loads its XAML and sets no DataContext in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.PaperTypes
{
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
