/*
 * A top-level editable list of anilox types that creates its own list view model, passing true,
 * and binds to it before loading the XAML.
 */
using ERP.Core.ViewModels.AniloxTypes;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AniloxTypes
{
    public partial class AniloxTypesEditableList : UserControl, DynaUserControl
    {
        public AniloxTypesEditableList()
        {
            this.DataContext = new AniloxTypesEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
