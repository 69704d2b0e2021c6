/*
 * Code-behind for the form that edits a container. It is either created bare or bound to a
 * ContainerEditViewModel built from a container id.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Containers;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Containers
{
    /// <summary>
    /// Interaction logic for ContainerEdit.xaml
    /// </summary>
    public partial class ContainerEdit : UserControl, DynaUserControl
    {
        public ContainerEdit()
        {
            InitializeComponent();
        }

        public ContainerEdit(int containerId)
        {
            // Only the id is passed, with null as the first argument, so loading the container is
            // left to the view model.
            DataContext = new ContainerEditViewModel(null, containerId);
            InitializeComponent();
        }
    }
}
