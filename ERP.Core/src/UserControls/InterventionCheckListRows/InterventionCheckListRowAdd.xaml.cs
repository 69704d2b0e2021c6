using ERP.Core.Models;
using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.InterventionCheckListRows
{
    /// <summary>
    /// Interaction logic for InterventionCheckListRowAdd.xaml
    /// </summary>
    public partial class InterventionCheckListRowAdd : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionCheckListRowAdd"/> class.
        /// </summary>
        public InterventionCheckListRowAdd()
        {
            // Parameterless form loads only the layout and attaches no checklist row view model.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionCheckListRowAdd"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The models editable list view model.</param>
        /// <param name="model">The model.</param>
        public InterventionCheckListRowAdd(InterventionCheckListRowsInnerEditableListViewModel editableListViewModel, InterventionCheckListRowModel model)
        {
            // Takes the concrete checklist inner list view model, not the generic base, so only
            // that list type can host this add screen.
            DataContext = new InterventionCheckListRowAddViewModel(editableListViewModel, model);

            // Kept after the DataContext assignment so the checklist row fields bind to the add
            // view model on load.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
