/*
 * Code-behind for the SensibleUserMenuItem builder screen. Unlike the add and filter controls,
 * both of its constructors create a SensibleUserMenuItemsBuilderViewModel as DataContext.
 */
using ERP.Core.ViewModels.SensibleUserMenuItems;
using System.Windows.Controls;

namespace ERP.Core.UserControls.SensibleUserMenuItems
{
    /// <summary>
    /// Lógica de interacción para SensibleUserMenuItemsBuilder.xaml
    /// </summary>
    public partial class SensibleUserMenuItemsBuilder : UserControl
    {
        public SensibleUserMenuItemsBuilder()
        {
            this.DataContext = new SensibleUserMenuItemsBuilderViewModel();
            InitializeComponent();
        }

        public SensibleUserMenuItemsBuilder(int databaseId, int userId)
        {
            // The database and user ids are passed to the view model unchanged and are not checked
            // here.
            this.DataContext = new SensibleUserMenuItemsBuilderViewModel(databaseId, userId);
            InitializeComponent();
        }
    }
}
