/*
 * The add form for one machine row of an anilox type. One constructor only loads the XAML; the
 * other wraps the parent inner editable list and the new row model in an add view model.
 */
using System.Windows.Controls;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.AniloxTypesMachines;
using ERP.Database;

namespace ERP.Core.UserControls.AniloxTypesMachines
{
    /// <summary>
    /// Interaction logic for AniloxTypesMachineAdd.xaml
    /// </summary>
    public partial class AniloxTypesMachineAdd : UserControl, DynaUserControl
    {
        public AniloxTypesMachineAdd()
        {
            this.InitializeComponent();
        }

        public AniloxTypesMachineAdd(
            BaseInnerEditableListViewModel<AniloxTypeMachineModel, AniloxTypeMachine> innerEditableList,
            AniloxTypeMachineModel model)
        {
            // It is set before the XAML is built, so the bindings find it while loading.
            this.DataContext = new AniloxTypesMachineAddViewModel(innerEditableList, model);
            this.InitializeComponent();
        }
    }
}
