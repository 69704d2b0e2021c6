/*
 * Finishing edit view that binds to a FinishingEditViewModel built from the finishing list view
 * model and a finishing id. The parameterless constructor leaves the DataContext to be inherited.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Finishings
{
    /// <summary>
    /// Logica di interazione per FinishingEdit.xaml
    /// </summary>
    public partial class FinishingEdit : UserControl, DynaUserControl
    {
        public FinishingEdit()
        {
            InitializeComponent();
        }

        public FinishingEdit(FinishingsEditableListViewModel editableListViewModel, int finishingId)
        {
            // Only the id is passed here, unlike the add view, which receives a whole model.
            DataContext = new FinishingEditViewModel(editableListViewModel, finishingId);

            InitializeComponent();
        }
    }
}
