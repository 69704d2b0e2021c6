using ERP.Core.ViewModels;

using System.Windows.Controls;

namespace ERP.Core.UserControls.Interventions
{
    /// <summary>
    /// Edit
    /// </summary>
    public partial class InterventionEdit : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionEdit"/> class.
        /// </summary>
        public InterventionEdit()
        {
            // Parameterless form loads only the layout; no view model is attached here, so
            // bindings resolve against whatever DataContext is inherited or set later by the
            // caller.
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionEdit"/> class.
        /// </summary>
        /// <param name="editableListViewModel">The models editable list view model.</param>
        /// <param name="interventionId">The intervention id.</param>
        public InterventionEdit(InterventionsEditableListViewModel editableListViewModel, int interventionId)
        {
            // DataContext is assigned before InitializeComponent so bindings created while the
            // layout loads already see the edit view model for this intervention id.
            DataContext = new InterventionEditViewModel(editableListViewModel, interventionId);

            // Kept after the DataContext assignment; swapping the order would let bindings first
            // evaluate against an inherited or null context.
            InitializeComponent();
        }

        #endregion Constructors
    }
}
