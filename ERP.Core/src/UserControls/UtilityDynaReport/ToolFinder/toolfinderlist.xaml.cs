/*
 * Code-behind for the tool finder list, which only loads its markup; with no DataContext set here,
 * its bindings use the one inherited from the hosting element or given in markup.
 */
using ERP.Core.Helpers;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;
using Infralution.Localization.Wpf;

namespace ERP.Core.UserControls.UtilityDynaReport.ToolFinder
{
    /// <summary>
    /// Interaction logic for ToolFinderList.xaml
    /// </summary>
    public partial class ToolFinderList : UserControl
    {
        public ToolFinderList()
        {
            InitializeComponent();
        }        
    }
}
