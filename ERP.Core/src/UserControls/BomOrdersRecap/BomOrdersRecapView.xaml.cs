/*
 * Code-behind for the BomOrdersRecap view; its constructor only loads the XAML and sets no
 * DataContext, so that value comes from the markup, the caller or an inherited one.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.BomOrdersRecap;

namespace ERP.Core.UserControls.BomOrdersRecap
{
    /// <summary>
    /// Logica di interazione per BomOrdersRecapView.xaml
    /// </summary>
    public partial class BomOrdersRecapView : UserControl
    {
        public BomOrdersRecapView()
        {
            InitializeComponent();
        }
    }
}
