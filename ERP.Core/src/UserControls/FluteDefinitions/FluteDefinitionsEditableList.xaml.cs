/*
 * Code-behind for the standalone flute definitions list, which creates its own view model instead
 * of receiving one.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.FluteDefinitions
{
    /// <summary>
    /// Logica di interazione per FluteDefinitionsEditableList.xaml
    /// </summary>
    public partial class FluteDefinitionsEditableList : UserControl, DynaUserControl
    {
        #region Constructors

        public FluteDefinitionsEditableList()
        {
            // Each instance gets a new view model constructed with true. It is assigned before
            // InitializeComponent, so bindings resolve against it.
            this.DataContext = new FluteDefinitionsEditableListViewModel(true);
            InitializeComponent();
        }

        #endregion
    }
}
