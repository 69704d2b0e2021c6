/*
 * Code-behind for the control that adds a material. The two-argument constructor builds a
 * MaterialAddViewModel from the parent list view model and the model and assigns it before
 * InitializeComponent runs.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Materials
{
    /// <summary>
    /// Logica di interazione per MaterialAdd.xaml
    /// </summary>
    public partial class MaterialAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without arguments no view model is created, so DataContext comes from the parent
        /// element.
        /// </summary>
        public MaterialAdd()
        {
            this.InitializeComponent();
        }

        public MaterialAdd(MaterialsEditableListViewModel editableListViewModel, MaterialModel model)
        {
            this.DataContext = new MaterialAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
