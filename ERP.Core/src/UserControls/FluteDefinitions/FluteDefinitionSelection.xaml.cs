/*
 * Code-behind for a selection control with no logic beyond loading its XAML. It sets no
 * DataContext, so one must come from the host or from the XAML.
 */
using ERP.Core.ViewModels;
using ERP.Core.Models;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteDefinitions
{
    /// <summary>
    /// Logica di interazione per FluteDefinitionSelection.xaml
    /// </summary>
    public partial class FluteDefinitionSelection : UserControl
    {
        #region Constructors

        public FluteDefinitionSelection()
        {
            InitializeComponent();
        }

        #endregion
    }
}
