/*
 * The add form for an anilox type, bound to a view model built from the parent editable list and
 * the new model.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels.AniloxTypes;
using System.Windows.Controls;

namespace ERP.Core.UserControls.AniloxTypes
{
    public partial class AniloxTypeAdd : UserControl, DynaUserControl
    {
        public AniloxTypeAdd(AniloxTypesEditableListViewModel editableListViewModel, AniloxTypeModel model)
        {
            // Setting the data context before the XAML loads lets the bindings find the view model
            // right away.
            this.DataContext = new AniloxTypeAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
