/*
 * Code-behind for the form that adds a container. One constructor only loads the XAML. The other
 * binds the form to a ContainerAddViewModel built from the given container model.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.Styles;
using ERP.Core.UserControls.Styles.Components;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.Containers;
using ERP.Core.ViewModels.ContractRows;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Containers
{
    /// <summary>
    /// Interaction logic for ContainerAdd.xaml
    /// </summary>
    public partial class ContainerAdd : UserControl, DynaUserControl
    {
        public ContainerAdd()
        {
            InitializeComponent();
        }

        public ContainerAdd(ContainerModel model)
        {
            // The view model's first argument is passed as null, so this form is built without an
            // owning list view model.
            DataContext = new ContainerAddViewModel(null, model);
            InitializeComponent();
        }
    }
}
