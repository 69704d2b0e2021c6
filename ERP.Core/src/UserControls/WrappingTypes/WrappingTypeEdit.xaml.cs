/*
 * Edit form for a wrapping type, created only through its one constructor from the owning list
 * view model and the type's id, which together build a WrappingTypeEditViewModel.
 */
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.WrappingTypes;
using Infralution.Localization.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.WrappingTypes
{
    /// <summary>
    /// Lógica de interacción para WrappingTypeEdit.xaml
    /// </summary>
    public partial class WrappingTypeEdit : UserControl
    {

        public WrappingTypeEdit(WrappingTypesEditableListViewModel editableListViewModel, int wrappingTypeId)
        {
            // Only the id is handed over, not a model object.
            DataContext = new WrappingTypeEditViewModel(editableListViewModel, wrappingTypeId);
            InitializeComponent();
        }

    }
}
