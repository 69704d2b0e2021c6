/*
 * WPF user control for adding a bag quality; its parameterized constructor builds a
 * BagQualityAddViewModel from the source list and model and sets it as the data context.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.BagQualities
{
    public partial class BagQualityAdd : UserControl, DynaUserControl
    {
        public BagQualityAdd()
        {
            InitializeComponent();
        }

        public BagQualityAdd(QualitiesEditableListViewModel editableListViewModel, Models.BagQualityModel model)
        {
            // The view model is assigned before InitializeComponent, so XAML bindings find it as
            // soon as they are created.
            this.DataContext = new BagQualityAddViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
