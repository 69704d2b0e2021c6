/*
 * WPF code-behind that binds the bag-quality edit form to a BagQualityEditViewModel, which
 * receives the editable quality list and the numeric id of the quality to edit.
 */
using DiffPlex.Wpf.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Qualities.Bag
{
    /// <summary>
    /// Interaction logic for BagQualityEdit.xaml
    /// </summary>
    public partial class BagQualityEdit : UserControl, DynaUserControl
    {
        public BagQualityEdit()
        {
            InitializeComponent();
        }

        public BagQualityEdit(IEditableListViewModel<QualityModel, Quality> editableListViewModel, int qualityId)
        {
            // The view model is given only the id, not a model object.
            DataContext = new BagQualityEditViewModel(editableListViewModel, qualityId);
            InitializeComponent();
        }
    }
}
