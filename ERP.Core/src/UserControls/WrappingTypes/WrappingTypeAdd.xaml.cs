/*
 * Add form for a wrapping type with a single constructor, so it must be created with the owning
 * list view model and a model, which together become a WrappingTypeAddViewModel.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.WrappingTypes;
using Infralution.Localization.Wpf;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ERP.Core.UserControls.WrappingTypes
{
    /// <summary>
    /// Lógica de interacción para WrappingTypeAdd.xaml
    /// </summary>
    public partial class WrappingTypeAdd : UserControl
    {
        public WrappingTypeAdd(WrappingTypesEditableListViewModel editableListViewModel, WrappingTypeModel model)
        {
            // Set before InitializeComponent so bindings see the view model on load.
            DataContext = new WrappingTypeAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
