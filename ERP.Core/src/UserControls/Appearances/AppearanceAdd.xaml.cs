/*
 * The add form for an appearance. The parameterless constructor only loads the XAML; the other
 * wraps the parent editable list view model and the new model in an add view model, set before the
 * XAML loads.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Appearances
{
    /// <summary>
    /// Interaction logic for AppearanceAdd.xaml
    /// </summary>
    public partial class AppearanceAdd : UserControl, DynaUserControl
    {
        public AppearanceAdd()
        {
            this.InitializeComponent();
        }

        public AppearanceAdd(
            AppearancesEditableListViewModel editableListViewModel,
            AppearanceModel model
            )
        {
            this.DataContext = new AppearanceAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
