/*
 * WPF code-behind binding the folding-carton quality add form to a
 * FoldingCartonQualityAddViewModel built from the editable quality list and a QualityModel.
 */
using DiffPlex.Wpf.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Qualities.FoldingCarton
{
    /// <summary>
    /// Interaction logic for FoldingCartonQualityAdd.xaml
    /// </summary>
    public partial class FoldingCartonQualityAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Builds the XAML with no view model; DataContext then comes from the parent, if any.
        /// </summary>
        public FoldingCartonQualityAdd()
        {
            InitializeComponent();
        }
        public FoldingCartonQualityAdd(IEditableListViewModel<QualityModel, Quality> editableListViewModel, QualityModel model)
        {
            DataContext = new FoldingCartonQualityAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }

    }
}
