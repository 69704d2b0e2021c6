/*
 * WPF user control code-behind whose bindings use the list view model passed to its constructor.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels.MaterialPickings;

namespace ERP.Core.UserControls.MaterialPickings;

public partial class MaterialPickingsViewListSelectableActions : UserControl
{
    public MaterialPickingsViewListSelectableActions(MaterialPickingsViewListViewModel dataContext)
    {
        // Set before InitializeComponent so the XAML bindings have the view model as soon as they
        // are created.
        this.DataContext = dataContext;
        InitializeComponent();
    }
}
