/*
 * The edit form for one machine row of an anilox type. The parent inner editable list view model
 * and the row's model are wrapped in an edit view model that becomes the data context before the
 * XAML is built.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.AniloxTypesMachines;
using ERP.Database;

namespace ERP.Core.UserControls.AniloxTypesMachines
{
    /// <summary>
    /// Interaction logic for AniloxTypesMachineEdit.xaml
    /// </summary>
    public partial class AniloxTypesMachineEdit : UserControl, DynaUserControl
    {
        public AniloxTypesMachineEdit(
            BaseInnerEditableListViewModel<AniloxTypeMachineModel, AniloxTypeMachine> fatherViewModel,
            AniloxTypeMachineModel model
            )
        {
            this.DataContext = new AniloxTypesMachineEditViewModel(fatherViewModel, model);
            this.InitializeComponent();
        }
    }
}
