using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

using System.Windows.Controls;

namespace ERP.Core.UserControls.InterventionRows
{
    /// <summary>
    /// Interaction logic for InterventionRowAdd.xaml
    /// </summary>
    public partial class InterventionRowAdd : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionRowAdd"/> class.
        /// </summary>
        public InterventionRowAdd()
        {
            // Parameterless form loads only the layout and attaches no row view model.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionRowAdd"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The models editable list view model.</param>
        /// <param name="model">The model.</param>
        public InterventionRowAdd(BaseInnerEditableListViewModel<InterventionRowModel, InterventionRow> editableListViewModel, InterventionRowModel model)
        {
            // The add view model receives the parent inner list and the row model, so a confirmed
            // row is handled through that same list.
            DataContext = new InterventionRowAddViewModel(editableListViewModel, model);

            // Kept after the DataContext assignment so the row fields bind to the add view model
            // from the first layout pass.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
