/*
 * Creates its own MultiBomAssemblerViewModel with no arguments and sets it as the data context
 * before loading the XAML, so every instance starts with its own view model.
 */
using ERP.Core.Interfaces;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MultiBomAssembler
{
    /// <summary>
    /// Logica di interazione per MultiBomAssembler.xaml
    /// </summary>
    public partial class MultiBomAssembler : UserControl, DynaUserControl
    {
        public MultiBomAssembler()
        {
            DataContext = new MultiBomAssemblerViewModel();
            InitializeComponent();
        }
    }
}
