using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

using System.Windows.Controls;

namespace ERP.Core.UserControls.InterventionRows
{
    /// <summary>
    /// Interaction logic for InterventionRowEdit.xaml
    /// </summary>
    public partial class InterventionRowEdit : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionRowEdit"/> class.
        /// </summary>
        public InterventionRowEdit()
        {
            // Parameterless form loads only the layout and attaches no row view model.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionRowEdit"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The models editable list view model.</param>
        /// <param name="model">The model.</param>
        public InterventionRowEdit(BaseInnerEditableListViewModel<InterventionRowModel, InterventionRow> editableListViewModel, InterventionRowModel model)
        {
            // The edit view model wraps the given row model together with the parent inner list
            // that owns it.
            DataContext = new InterventionRowEditViewModel(editableListViewModel, model);

            // Kept after the DataContext assignment so bindings resolve against the edit view
            // model on load.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
