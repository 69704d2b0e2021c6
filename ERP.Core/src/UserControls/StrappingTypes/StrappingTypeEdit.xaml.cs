/*
 * Edit form for a strapping type. It can only be built in code, and it hands the edit view model
 * just the strapping type id.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.ViewModels.StrappingTypes;
using System.Windows.Controls;

namespace ERP.Core.UserControls.StrappingTypes
{
    public partial class StrappingTypeEdit : UserControl
    {
        public StrappingTypeEdit(StrappingTypesEditableListViewModel editableListViewModel, int strappingTypeId)
        {
            DataContext = new StrappingTypeEditViewModel(editableListViewModel, strappingTypeId);
            InitializeComponent();
        }
    }
}
