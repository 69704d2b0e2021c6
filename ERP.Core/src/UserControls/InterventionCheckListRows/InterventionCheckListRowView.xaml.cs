using System;
using System.Windows.Controls;

namespace ERP.Core.UserControls.InterventionCheckListRows
{
    /// <summary>
    /// Interaction logic for InterventionCheckListRowView.xaml
    /// </summary>
    public partial class InterventionCheckListRowView : UserControl, DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InterventionCheckListRowView"/> class.
        /// </summary>
        public InterventionCheckListRowView()
        {
            // No view model is attached here; bindings come from the inherited DataContext.
            InitializeComponent();
        }

        #endregion Constructors

        // To avoid a visual bug when we modify a single, unique comboboxes selection
        // Description : when we change the selection (so the value of the bound property) of a combo box before
        // opening it, it will open and keep registered the mouse click that just worked. Deleting the "click" of the window
        // to make it realise first that you clicked on the comboBox to open it and then
        // in the same time you open it and scroll to the opened item, selecting it as the actual value
        private void ComboBoxDropDownOpened(object sender, EventArgs e)
        {
            // Same handler as in the intervention view; a sender that is not a ComboBox makes item
            // null and the next line throws.
            ComboBox item = sender as ComboBox;
            // Closing the drop-down at once discards the click that opened it, per the note above.
            item.IsDropDownOpen = false;
        }
    }
}
