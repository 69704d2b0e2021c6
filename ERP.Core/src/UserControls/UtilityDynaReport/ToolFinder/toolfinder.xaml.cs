/*
 * Hosts the tool finder; the constructor makes a new ToolFinderViewModel the DataContext before
 * InitializeComponent, so every instance gets its own view model and bindings resolve against it
 * on load.
 */
using ERP.Core.Properties;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Base;
using Infralution.Localization.Wpf;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

namespace ERP.Core.UserControls.UtilityDynaReport.ToolFinder
{
    /// <summary>
    /// Interaction logic for ToolFinder.xaml
    /// </summary>
    public partial class ToolFinder : UserControl
    {
        public ToolFinder()
        {
            DataContext = new ToolFinderViewModel();

            InitializeComponent();
        }
    }
}
