/*
 * Code-behind of the frame chosen for "UtilityDynaReport"; the constructor only loads its XAML,
 * and the builder sets its DataContext and ContentControl content.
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
    /// Interaction logic for UtilityDynaReport.xaml
    /// </summary>
    public partial class UtilityDynaReport : ContentPresenterTemplate
    {
        public UtilityDynaReport()
        {
            InitializeComponent();
        }

    }
}
