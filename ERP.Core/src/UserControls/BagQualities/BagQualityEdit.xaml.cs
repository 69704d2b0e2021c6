/*
 * WPF user control for editing a bag quality; its parameterized constructor binds it to a
 * BagQualityEditViewModel for the given quality id.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.BagQualities
{
    public partial class BagQualityEdit : UserControl, DynaUserControl
    {
        public BagQualityEdit()
        {
            InitializeComponent();
        }

        public BagQualityEdit(QualitiesEditableListViewModel editableListViewModel, int qualityId)
        {
            // Only the id is passed here, and the view model is built from that id; the data
            // context is set before InitializeComponent so bindings see it at load.
            this.DataContext = new BagQualityEditViewModel(editableListViewModel, qualityId);

            InitializeComponent();
        }
    }
}
