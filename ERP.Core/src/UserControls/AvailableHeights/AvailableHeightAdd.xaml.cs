/*
 * Code-behind for the form that adds an available height: the parameterless constructor only loads
 * the XAML, while the other wraps the editable list's view model and a model in an
 * AvailableHeightAddViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.AvailableHeights
{
    /// <summary>
    /// Logica di interazione per AvailableHeightAdd.xaml
    /// </summary>
    public partial class AvailableHeightAdd : UserControl, DynaUserControl
    {
        public AvailableHeightAdd()
        {
            InitializeComponent();
        }

        public AvailableHeightAdd(AvailableHeightsEditableListViewModel editableListViewModel, Models.AvailableHeightModel model)
        {
            this.DataContext = new AvailableHeightAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
