/*
 * Code-behind for a finals viewer whose constructor sets a new FinalsViewerCustomViewModel as
 * DataContext, then loads the XAML so bindings find it immediately.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.Finals;

namespace ERP.Core.UserControls.Finals
{
    /// <summary>
    /// Logica di interazione per FinalsViewer.xaml
    /// </summary>
    public partial class FinalsViewer : UserControl
    {
        public FinalsViewer()
        {
            this.DataContext = new FinalsViewerCustomViewModel();
            
            InitializeComponent();
        }
    }
}
