/*
 * Code-behind of the report frame; the constructor only loads its XAML layout, and
 * BuildContentPresenterTemplate places a screen into its ContentControl.
 */
using ERP.Core.UserControls.Views;
using ERP.Core.ViewModels;
using System.Runtime.Remoting;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates
{
    /// <summary>
    /// Interaction logic for DynaReport.xaml
    /// </summary>
    public partial class DynaReport : ContentPresenterTemplate
    {
        public DynaReport()
        {
            InitializeComponent();
        }

    }
}
