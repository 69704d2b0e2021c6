/*
 * WPF code-behind that binds the bag-quality add form to a BagQualityAddViewModel built from the
 * editable quality list and a BagQualityModel.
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
    /// Interaction logic for BagQualityAdd.xaml
    /// </summary>
    public partial class BagQualityAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Leaves DataContext unset, so bindings use whatever DataContext the control inherits from
        /// its parent.
        /// </summary>
        public BagQualityAdd()
        {
            InitializeComponent();
        }

        public BagQualityAdd(IEditableListViewModel<QualityModel, Quality> editableListViewModel, BagQualityModel model)
        {
            DataContext = new BagQualityAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
