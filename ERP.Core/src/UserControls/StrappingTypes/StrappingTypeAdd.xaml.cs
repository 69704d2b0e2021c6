/*
 * Add form for a strapping type. It has no parameterless constructor, so it can only be built in
 * code with the list view model and the new model.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.StrappingTypes;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StrappingTypes
{
    public partial class StrappingTypeAdd : UserControl
    {
        public StrappingTypeAdd(StrappingTypesEditableListViewModel editableListViewModel, StrappingTypeModel model)
        {
            DataContext = new StrappingTypeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
