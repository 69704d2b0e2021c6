using ERP.Core.Models;
using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.InterventionCheckListRows
{
    /// <summary>
    /// Interaction logic for InterventionCheckListRowEdit.xaml
    /// </summary>
    public partial class InterventionCheckListRowEdit : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionCheckListRowEdit"/> class.
        /// </summary>
        public InterventionCheckListRowEdit()
        {
            // Parameterless form loads only the layout and attaches no checklist row view model.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionCheckListRowEdit"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The models editable list view model.</param>
        /// <param name="model">The model.</param>
        public InterventionCheckListRowEdit(InterventionCheckListRowsInnerEditableListViewModel editableListViewModel, InterventionCheckListRowModel model)
        {
            // Takes the concrete checklist inner list view model, so only that list can open this
            // edit screen for the given row.
            DataContext = new InterventionCheckListRowEditViewModel(editableListViewModel, model);

            // Kept after the DataContext assignment so bindings resolve against the edit view
            // model from the start.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
