/*
 * Code-behind for the control that edits a material. The two-argument constructor builds a
 * MaterialEditViewModel from the parent list view model and the material id and assigns it before
 * InitializeComponent runs.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Materials
{
    /// <summary>
    /// Logica di interazione per MaterialEdit.xaml
    /// </summary>
    public partial class MaterialEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without arguments no view model is created, so DataContext comes from the parent
        /// element.
        /// </summary>
        public MaterialEdit()
        {
            this.InitializeComponent();
        }

        public MaterialEdit(MaterialsEditableListViewModel editableListViewModel, int materialId)
        {
            this.DataContext = new MaterialEditViewModel(editableListViewModel, materialId);
            this.InitializeComponent();
        }
    }
}
