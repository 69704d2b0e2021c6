/*
 * List control for flute definition palletization rules whose code-behind only loads its XAML. It
 * assigns no DataContext, so any view model comes from the XAML, a parent element or the caller.
 */
using System.Windows.Controls;
using System.Windows;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.ViewModels.FluteDefinitionPalletizationRules;

namespace ERP.Core.UserControls.FluteDefinitionPalletizationRules
{
    /// <summary>
    /// Interaction logic for FluteDefinitionPalletizationRulesEditableList.xaml
    /// </summary>
    public partial class FluteDefinitionPalletizationRulesEditableList : UserControl, DynaUserControl
    {
        public FluteDefinitionPalletizationRulesEditableList()
        {            
            InitializeComponent();
        }     
    }
}
